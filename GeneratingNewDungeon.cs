using UnityEngine;

/// <summary>
/// Puts "Generating new dungeon..." on the black screen; the scene load that follows removes it.
/// </summary>
public class GeneratingNewDungeon
{
	public static void ShowText()
	{
		GUIText text = new GameObject("GeneratingNewDungeon").AddComponent<GUIText>();
		text.text = "Generating new dungeon...";
		text.transform.position = new Vector3(0.5f, 0.5f, 0f);
	}
}
