/*
 * Each frame, shows the decal count of the current level container's LevelCreatorRoom, when a
 * container exists.
 */
using UnityEngine;

public class DecalCounter : MonoBehaviour
{
	public LevelCreator levelCreator;
	
	public void Update()
	{
		if(levelCreator.currentLevelContainer != null)
		{
			GetComponent<GUIText>().text = "Decals: " + levelCreator.currentLevelContainer.GetComponent<LevelCreatorRoom>().decals.Count;
		}
	}
}
