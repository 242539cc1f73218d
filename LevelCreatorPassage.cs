using UnityEngine;

/// <summary>
/// A room exit. nextRoom is the room prefab to build behind it, or the room it leads back to;
/// once both rooms exist, sisterPassage and nextLevelContainer point at the other side.
/// </summary>
public class LevelCreatorPassage : MonoBehaviour
{
	public LevelCreatorPassageSide side;
	public bool createSisterPassageFromPreviousRoom;
	public bool startLocked;
	public LevelCreatorRoom nextRoom;
	public GameObject nextLevelContainer;
	public LevelCreatorPassage sisterPassage;
	public PassageFadeToBlack fadeToBlack;
	public Vector2 heroSpawnVector;
}
