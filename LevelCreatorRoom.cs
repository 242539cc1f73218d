using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The room prefab: what RoomCreator builds (floor, required objects, monsters, traps) and the
/// state the built room keeps while it exists.
/// </summary>
public class LevelCreatorRoom : MonoBehaviour
{
	public string roomName = "";
	public LevelCreatorRoomPrefab prefab;
	public Color subtitleTextColor = Color.white;
	public Color subtitleBackgroundColor = Color.black;
	public Vector2 size = new Vector2(16f, 4f);
	public Vector2 monstersToSpawn;
	public bool spawnTraps;
	public bool giveSmallKeyToRandomMonster;
	public List<GameObject> requiredObjects = new List<GameObject>();
	public List<AudioClip> introSpeechClips = new List<AudioClip>();
	public List<Vector2> floorVectors = new List<Vector2>();
	public List<LevelCreatorPassage> passages = new List<LevelCreatorPassage>();
	public List<Decal> decals = new List<Decal>();
	public List<Archer> hiddenArchers = new List<Archer>();
	public bool hasAWaypoint;
	public bool containsATreasureChest;
	public bool hasBeenEmptied;
	public int feelerCount;
	public int maxFeelers;

	/// <summary>
	/// size.x columns of floor, size.y tiles high; every 4 columns the ground steps a tile up or
	/// down, so each room gets its own shape. A room of no size keeps the floor its prefab holds.
	/// </summary>
	public void CreateFloorVectors()
	{
		if (size == Vector2.zero)
		{
			return;
		}
		floorVectors.Clear();
		int ground = 0;
		for (int x = 0; x < (int)size.x; x++)
		{
			if (x > 0 && x % 4 == 0)
			{
				ground += Random.Range(-1, 2);
			}
			for (int y = ground; y < ground + (int)size.y; y++)
			{
				floorVectors.Add(new Vector2(x, y));
			}
		}
	}

	/// <summary>
	/// One feeler, plus one more for every 5 rooms reached.
	/// </summary>
	public void SetMaxFeelers()
	{
		LevelCreator lc = LevelCreator.Global;
		maxFeelers = 1 + (lc.roomsCreated.Count + lc.roomsClearedInPreviousGame) / 5;
	}

	public void AddArcherToHiddenArchersList(Archer archer)
	{
		if (!hiddenArchers.Contains(archer))
		{
			hiddenArchers.Add(archer);
		}
	}

	/// <summary>
	/// Souls still flying after a room change start again from their hero's passage point.
	/// </summary>
	public void RepositionActiveSouls()
	{
		foreach (Soul soul in FindObjectsOfType<Soul>())
		{
			if (soul.hero.soulPassagePoint != null)
			{
				soul.transform.position = soul.hero.soulPassagePoint.transform.position;
			}
		}
	}

	/// <summary>
	/// Over the decal limit, the oldest visible decal fades out.
	/// </summary>
	public void Update()
	{
		if (decals.Count > LevelCreator.Global.decalLimit)
		{
			decals[0].FadeOut();
			decals.RemoveAt(0);
		}
	}
}
