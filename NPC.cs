using UnityEngine;

/// <summary>
/// Names a townsperson for talk prompts, merchant menus and the combat log.
/// </summary>
public class NPC : MonoBehaviour
{
	public string npcName;
}
