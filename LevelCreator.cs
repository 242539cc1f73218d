/*
 * Holds the grid state for building dungeon rooms: floor, wall and passage tile lists, the rooms
 * created so far, a queue of rooms still to build, and the stats every monster and trap type is
 * given. Awake registers the static Global, links the hero and prefab master, rolls enemy stats
 * once, fills any missing PlayerPrefs defaults, and then schedules CreateNewLevel. CreateNewLevel
 * hands the build to a RoomCreator component. FinishCreatingRoomAndReveal then plays a room's
 * intro speech and calls RevealRoom, which shows the room, starts its music, reports milestones
 * and loads or restores a saved run in the first room. Moving to an existing room goes through
 * SwitchLevel, which swaps currentLevelContainer for containerToEnable and places every hero at
 * the passage or waypoint being entered. Update runs while the component is enabled and steps
 * through the intro clips one by one.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using System.Linq;

public class LevelCreator : MonoBehaviour
{
	/// <summary>
	/// Grid coordinates of the current room's floor tiles; positions in the world are these times
	/// scale.
	/// </summary>
	public List<Vector2> floorVectors = new List<Vector2>();
	/// <summary>
	/// Filled by AddWallVectorIfNeeded, which never adds a floor tile or a duplicate.
	/// </summary>
	public List<Vector2> wallVectors = new List<Vector2>();
	public List<GameObject> monsterPrefabs = new List<GameObject>();
	public List<GameObject> blockTrapPrefabs = new List<GameObject>();
	public List<Vector2> spawnableVectors = new List<Vector2>();
	/// <summary>
	/// Floor tiles that belong to passages; a wall grown from one of these is also listed in
	/// passageWallVectors.
	/// </summary>
	public List<Vector2> passageFloorVectors = new List<Vector2>();
	public List<Vector2> passageWallVectors = new List<Vector2>();
	public List<Vector2> vectorsWithHiddenSprites = new List<Vector2>();
	/// <summary>
	/// Rooms in the order they were created. A room's index plus roomsClearedInPreviousGame gives
	/// its displayed number, and index 0 is the first room.
	/// </summary>
	public List<LevelCreatorRoom> roomsCreated = new List<LevelCreatorRoom>();
	/// <summary>
	/// Columns already crossed by a vertical pinwheel track; InitialisePinwheel destroys a second
	/// pinwheel on the same column.
	/// </summary>
	public List<int> pinwheelXs = new List<int>();
	/// <summary>
	/// Rows already crossed by a horizontal pinwheel track, used the same way as pinwheelXs.
	/// </summary>
	public List<int> pinwheelYs = new List<int>();
	/// <summary>
	/// Queue of rooms still to build, appended to by SetUpcomingRoomsFromRandomSequence.
	/// </summary>
	public List<LevelCreatorRoom> upcomingRoomsToCreate = new List<LevelCreatorRoom>();
	/// <summary>
	/// Pool of room sequences; each one chosen is removed, so the pool only shrinks.
	/// </summary>
	public List<LevelCreatorRoomSequence> roomSequences = new List<LevelCreatorRoomSequence>();
	public List<string> weaponTagsThatTreasureChestsHaveSpawned = new List<string>();
	public List<Sprite> bigGemSpritesAvailable = new List<Sprite>();
	public List<BossBody> bossBodies = new List<BossBody>();
	public List<int> roomNumbersToLevelUpEnemyStats = new List<int>();
	/// <summary>
	/// Seconds Awake waits before it calls CreateNewLevel.
	/// </summary>
	public static float creationDelay = 0.3f;
	/// <summary>
	/// Set in Awake, so it points at the most recently woken instance.
	/// </summary>
	public static LevelCreator Global;
	/// <summary>
	/// DecalLimitNotches times 50, so 6 notches give 300.
	/// </summary>
	public int decalLimit;
	/// <summary>
	/// Offset added to room indices so that numbering and milestones carry on across a resumed run.
	/// </summary>
	public int roomsClearedInPreviousGame;
	public int buildNumber;
	public int numberOfTimesEnemiesHaveLevelledUp;
	public GameObject wallPrefab;
	public GameObject backgroundRoomTilePrefab;
	public GameObject doorPrefab;
	public GameObject fadeToBlackPrefab;
	public GameObject fadeToBlackCornerPrefab;
	public GameObject levelModifierPrefab;
	public GameObject smallKeyPrefab;
	public GameObject lockedBlockPrefab;
	public GameObject rockSkirtingPrefab;
	/// <summary>
	/// World units per grid cell. It converts floor and spawn vectors into positions.
	/// </summary>
	public float scale;
	/// <summary>
	/// The active room. RevealRoom expects it to carry a LevelCreatorRoom and an AudioSource.
	/// </summary>
	public GameObject currentLevelContainer;
	public LevelCreatorState state;
	public LevelCreatorRoom roomToCreate;
	public GameObject passageFadeToBlackPrefab;
	public Vector2 rightMostPassageFloorVector;
	public Vector2 leftMostPassageFloorVector;
	/// <summary>
	/// The room SwitchLevel makes current; SwitchLevel sets it back to null afterwards.
	/// </summary>
	public GameObject containerToEnable;
	/// <summary>
	/// SwitchLevel checks this before waypointHeroIsEntering, so when both are set the passage
	/// wins.
	/// </summary>
	public LevelCreatorPassage passageHeroIsEntering;
	public Waypoint waypointHeroIsEntering;
	public Hero hero;
	public GameObject zaeriePrefab;
	public GameObject oldMan1Prefab;
	public GameObject levelUpVialPrefab;
	public Sprite lockedDoorDesaturatedSprite;
	public PrefabMaster prefabMaster;
	public float chanceToSpawnWaypoint;
	public MonsterStats archerStats;
	public MonsterStats conductorStats;
	public MonsterStats fireMageStats;
	public MonsterStats ogreStats;
	public MonsterStats zaerieStats;
	public MonsterStats leaperStats;
	public MonsterStats flailKnightStats;
	public MonsterStats feelerStats;
	public MonsterStats bloatStats;
	public MonsterStats hydraStats;
	public MonsterStats jazzaStats;
	public MonsterStats biggunsStats;
	public MonsterStats poisonTrapStats;
	public MonsterStats spikeTrapStats;
	public MonsterStats pinwheelStats;
	/// <summary>
	/// Set by LevelUpEnemyStats once more than one room exists over both runs.
	/// </summary>
	public bool needToSayThatEnemiesAreStronger;
	public VersionChecker versionChecker;
	static Dictionary<string, int> gc;

	/// <summary>
	/// Returns null when there is no container. Methods such as GetCurrentRoomNumber read
	/// currentLevelContainer without this check.
	/// </summary>
	public LevelCreatorRoom CurrentRoom {
		get {
			if (currentLevelContainer)
			{
				return currentLevelContainer.GetComponent<LevelCreatorRoom>();
			}
			return null;
		}
	}

	/// <summary>
	/// Returns null when the default branch finds nothing allowed, and logs an error in that case.
	/// </summary>
	public GameObject GetRandomMonsterPrefab()
	{
		GameObject prefabToReturn = null;
		
		// Each listed challenge type forces every spawn to its single monster and skips both the
		// PrefabEnabler flags and the feeler cap.
		switch (ChallengeManager.Get().currentChallenge.type)
		{
			case ChallengeType.ArcherChallenge: 
				prefabToReturn = hero.ui.prefabMaster.archer;
				break;
			case ChallengeType.BloatChallenge: 
				prefabToReturn = hero.ui.prefabMaster.bloat;
				break;
			case ChallengeType.ConductorChallenge: 
				prefabToReturn = hero.ui.prefabMaster.conductor;
				break;
			case ChallengeType.FeelerChallenge: 
				prefabToReturn = hero.ui.prefabMaster.feeler;
				break;
			case ChallengeType.FireMageChallenge: 
				prefabToReturn = hero.ui.prefabMaster.fireMage;
				break;
			case ChallengeType.FlailKnightChallenge: 
				prefabToReturn = hero.ui.prefabMaster.flailKnight;
				break;
			case ChallengeType.LeaperChallenge: 
				prefabToReturn = hero.ui.prefabMaster.leaper;
				break;
			case ChallengeType.OgreChallenge: 
				prefabToReturn = hero.ui.prefabMaster.ogre;
				break;
			case ChallengeType.ZaerieChallenge: 
				prefabToReturn = hero.ui.prefabMaster.zaerie;
				break;
			default:
				// Every listed prefab whose flag allows it has an equal chance. A prefab whose
				// name matches no case below is never chosen.
				List<GameObject> possibleMonsterObjects = new List<GameObject>();
				LevelCreatorRoom room = currentLevelContainer.GetComponent<LevelCreatorRoom>();
				for (int i = 0; i < monsterPrefabs.Count; i++)
				{
					GameObject mp = monsterPrefabs[i];
					switch (mp.name)
					{
						case "Archer":
							if (PrefabEnabler.Get().allowArchers)
							{
								possibleMonsterObjects.Add(mp);
							}
							break;
						case "Bloat":
							if (PrefabEnabler.Get().allowBloats)
							{
								possibleMonsterObjects.Add(mp);
							}
							break;
						case "Conductor":
							if (PrefabEnabler.Get().allowConductors)
							{
								possibleMonsterObjects.Add(mp);
							}
							break;
						case "Feeler":
							// The room's feeler cap is refreshed first. Feelers drop out of the
							// pool once feelerCount reaches maxFeelers.
							room.SetMaxFeelers();
							if (PrefabEnabler.Get().allowFeelers && room.feelerCount < room.maxFeelers)
							{
								possibleMonsterObjects.Add(mp);
							}
							break;
						case "FireMage":
							if (PrefabEnabler.Get().allowFireMages)
							{
								possibleMonsterObjects.Add(mp);
							}
							break;
						case "FlailKnight":
							if (PrefabEnabler.Get().allowFlailKnights)
							{
								possibleMonsterObjects.Add(mp);
							}
							break;
						case "Leaper":
							if (PrefabEnabler.Get().allowLeapers)
							{
								possibleMonsterObjects.Add(mp);
							}
							break;
						case "Pinwheel":
							if (PrefabEnabler.Get().allowPinwheels)
							{
								possibleMonsterObjects.Add(mp);
							}
							break;
						case "Ogre":
							if (PrefabEnabler.Get().allowOgres)
							{
								possibleMonsterObjects.Add(mp);
							}
							break;
						case "Zaerie":
							if (PrefabEnabler.Get().allowZaeries)
							{
								possibleMonsterObjects.Add(mp);
							}
							break;
					}
				}
				if (possibleMonsterObjects.Count == 0)
				{
					Debug.LogError("Error: possibleMonsterObjects.Count is 0.");
				}
				else
				{
					// The integer Random.Range excludes its upper bound, so the index runs from 0
					// to Count - 1.
					prefabToReturn = possibleMonsterObjects[UnityEngine.Random.Range(0, possibleMonsterObjects.Count)];
				}
				break;
		}
		
		return prefabToReturn;
	}

	/// <summary>
	/// The loading text is shown before the named scene is loaded.
	/// </summary>
	public void LoadNewLevel()
	{
		GeneratingNewDungeon.ShowText();
		Application.LoadLevel("Dungeon-Day14");
	}

	/// <summary>
	/// Finds the object by tag. Returns null when no object with the tag exists.
	/// </summary>
	public static LevelCreator GetLevelCreator()
	{
		GameObject levelCreatorObject = GameObject.FindWithTag("LevelCreator");
		if (levelCreatorObject != null)
		{
			return levelCreatorObject.GetComponent<LevelCreator>();
		}
		else
		{
			return null;
		}
	}
	
	/// <summary>
	/// Parenting under the room container means the object hides and shows along with the room.
	/// With no room active it goes to the scene root. A null object is ignored.
	/// </summary>
	public void AddToCurrentLevel(GameObject go)
	{
		if (go != null)
		{
			if (currentLevelContainer != null)
			{
				go.transform.parent = currentLevelContainer.transform;
			}
			else
			{
				go.transform.parent = null;
			}
		}
	}
	
	/// <summary>
	/// For example, with 3 rooms cleared earlier and the current room at index 2, the result is 5.
	/// A room missing from roomsCreated adds -1.
	/// </summary>
	public int GetCurrentRoomNumber()
	{
		return roomsClearedInPreviousGame + roomsCreated.IndexOf(currentLevelContainer.GetComponent<LevelCreatorRoom>());
	}

	/// <summary>
	/// The base starts at 10. Each soul group, held or turned in, adds a roll of 3 to 10. The total
	/// is scaled by a factor from 0.1 to 0.2 and rounded up. Trap damage is then halved and rounded
	/// down, and the result is at least 1. Example: 3 groups with a roll of 5 give 25; a factor of
	/// 0.15 gives 3.75, rounded up to 4; as a trap, that becomes 2.
	/// </summary>
	public int AssignRandomDamage(bool forTrap, ElementType element)
	{
		int damageBase = hero.maxHealth;
		damageBase = 10;
		damageBase += (hero.soulGroups.Count + hero.soulGroupsTurnedIn) * UnityEngine.Random.Range(3, 11);
		int damage = Mathf.CeilToInt(damageBase * UnityEngine.Random.Range(0.1f, 0.2f));
		if (forTrap)
		{
			damage = Mathf.FloorToInt(damage * 0.5f);
		}
		if (damage < 1)
		{
			damage = 1;
		}
		return damage;
	}

	/// <summary>
	/// The base is 1 plus the soul group count times a roll. The roll is 3 to 6 for normal enemies.
	/// For bosses it is always 6, because Range(6, 7) excludes 7. Boss health is the base times 50.
	/// Other health is the base times 2.5 to 5.5, rounded up. The result is at least 3. With no
	/// souls a boss gets 50; with 2 souls it gets 13 × 50 = 650.
	/// </summary>
	public int AssignRandomHealth(bool forBoss)
	{
		int healthBase = 1;
		healthBase += (hero.soulGroups.Count + hero.soulGroupsTurnedIn) * UnityEngine.Random.Range((!forBoss) ? 3 : 6, 7);
		if (healthBase < 1)
		{
			healthBase = 1;
		}
		int health = 0;
		if (forBoss)
		{
			health = healthBase * 50;
		}
		else
		{
			health = (int)Mathf.Ceil(healthBase * UnityEngine.Random.Range(2.5f, 5.5f));
		}
		if (health < 3)
		{
			health = 3;
		}
		return health;
	}
	
	/// <summary>
	/// Each stat becomes the larger of its old value plus a step and a fresh roll, so no stat
	/// falls. Most stats rise by at least 1 per call. Jazza's damage may stay the same. Hydra,
	/// Jazza and Bigguns use the boss health roll. Zaerie uses a third of a normal roll, clamped to
	/// at least 1 damage and 3 health.
	/// </summary>
	public void LevelUpEnemyStats()
	{
		numberOfTimesEnemiesHaveLevelledUp++;
		archerStats.health = Mathf.Max(archerStats.health + 1, AssignRandomHealth(false));
		archerStats.damage = Mathf.Max(archerStats.damage + 1, AssignRandomDamage(false, ElementType.Physical));
		bloatStats.health = Mathf.Max(bloatStats.health + 1, AssignRandomHealth(false));
		bloatStats.damage = Mathf.Max(bloatStats.damage + 1, AssignRandomDamage(false, ElementType.Physical));
		conductorStats.health = Mathf.Max(conductorStats.health + 1, AssignRandomHealth(false));
		conductorStats.damage = Mathf.Max(conductorStats.damage + 1, AssignRandomDamage(false, ElementType.Lightning));
		feelerStats.health = Mathf.Max(feelerStats.health + 1, AssignRandomHealth(false));
		feelerStats.damage = Mathf.Max(feelerStats.damage + 1, AssignRandomDamage(false, ElementType.Physical));
		fireMageStats.health = Mathf.Max(fireMageStats.health + 1, AssignRandomHealth(false));
		fireMageStats.damage = Mathf.Max(fireMageStats.damage + 1, AssignRandomDamage(false, ElementType.Fire));
		leaperStats.health = Mathf.Max(leaperStats.health + 1, AssignRandomHealth(false));
		leaperStats.damage = Mathf.Max(leaperStats.damage + 1, AssignRandomDamage(false, ElementType.Physical));
		flailKnightStats.health = Mathf.Max(flailKnightStats.health + 1, AssignRandomHealth(false));
		flailKnightStats.damage = Mathf.Max(flailKnightStats.damage + 1, AssignRandomDamage(false, ElementType.Physical));
		ogreStats.health = Mathf.Max(ogreStats.health + 1, AssignRandomHealth(false));
		ogreStats.damage = Mathf.Max(ogreStats.damage + 1, AssignRandomDamage(false, ElementType.Acid));
		zaerieStats.health = Mathf.Max(zaerieStats.health + 1, Mathf.FloorToInt(AssignRandomHealth(false) * 0.33f));
		zaerieStats.damage = Mathf.Max(zaerieStats.damage + 1, Mathf.CeilToInt(AssignRandomDamage(false, ElementType.Physical) * 0.33f));
		if (zaerieStats.damage < 1)
		{
			zaerieStats.damage = 1;
		}
		if (zaerieStats.health < 3)
		{
			zaerieStats.health = 3;
		}
		hydraStats.health = Mathf.Max(hydraStats.health + 1, AssignRandomHealth(true));
		hydraStats.damage = Mathf.Max(hydraStats.damage + 1, AssignRandomDamage(false, ElementType.Acid));
		jazzaStats.health = Mathf.Max(jazzaStats.health + 4, AssignRandomHealth(true));
		jazzaStats.damage = Mathf.Max(jazzaStats.damage, AssignRandomDamage(false, ElementType.Lightning));
		biggunsStats.health = Mathf.Max(biggunsStats.health + 3, AssignRandomHealth(true));
		biggunsStats.damage = Mathf.Max(biggunsStats.damage + 1, AssignRandomDamage(false, ElementType.Physical));
		// Trap damage grows by 1 or 2, or jumps to the halved roll when that is higher.
		int poisonTrapDamage = Mathf.Max(poisonTrapStats.damage + UnityEngine.Random.Range(1, 3), AssignRandomDamage(true, ElementType.Acid));
		int spikeTrapDamage = Mathf.Max(spikeTrapStats.damage + UnityEngine.Random.Range(1, 3), AssignRandomDamage(true, ElementType.Physical));
		int pinwheelDamage = Mathf.Max(pinwheelStats.damage + UnityEngine.Random.Range(1, 3), AssignRandomDamage(true, ElementType.Physical));
		// A stored damage below 1 is reset to 1 instead of grown, so a zero value becomes 1 on the
		// first call.
		poisonTrapStats.damage = ((poisonTrapStats.damage >= 1) ? poisonTrapDamage : 1);
		spikeTrapStats.damage = ((spikeTrapStats.damage >= 1) ? spikeTrapDamage : 1);
		pinwheelStats.damage = ((pinwheelStats.damage >= 1) ? pinwheelDamage : 1);
		// In a fresh run with at most one room created, the sum is at most 1 and the flag stays
		// unset.
		if (roomsCreated.Count + roomsClearedInPreviousGame > 1)
		{
			needToSayThatEnemiesAreStronger = true;
		}
	}
	
	public void Awake()
	{
		// Global is assigned first so that other objects can reach this instance during the rest
		// of the startup.
		Global = this;
		hero = Hero.GetHero();
		numberOfTimesEnemiesHaveLevelledUp = 0;
		prefabMaster = PrefabMaster.GetPrefabMaster();
		GameObject versionCheckerObject = GameObject.FindGameObjectWithTag("VersionChecker");
		if (versionCheckerObject != null)
		{
			versionChecker = versionCheckerObject.GetComponent<VersionChecker>();
		}
		else
		{
			// When no checker exists in the scene, one is made from the prefab master. Either way
			// it is parented under this object.
			versionChecker = (UnityEngine.Object.Instantiate(prefabMaster.versionChecker) as GameObject).GetComponent<VersionChecker>();
		}
		versionChecker.transform.parent = transform;

		// The first stat roll happens here, before any room is created.
		LevelUpEnemyStats();

		bool anyPlayerPrefSettingsUpdated = false;
		// GetInt gives 0 for a missing key, so 0 is read as unset and replaced with 1. These two
		// writes do not set anyPlayerPrefSettingsUpdated. A sound setting of -1 mutes the
		// listener.
		if (PlayerPrefs.GetInt("enableMusic") == 0)
		{
			PlayerPrefs.SetInt("enableMusic", 1);
		}
		if (PlayerPrefs.GetInt("enableSoundEffects") == 0)
		{
			PlayerPrefs.SetInt("enableSoundEffects", 1);
		}
		else if (PlayerPrefs.GetInt("enableSoundEffects") == -1)
		{
			AudioListener.volume = 0;
		}
		if (!PlayerPrefs.HasKey("AutoEquipBetterLoot"))
		{
			PlayerPrefs.SetInt("AutoEquipBetterLoot", 1);
			anyPlayerPrefSettingsUpdated = true;
		}
		if (!PlayerPrefs.HasKey("ChosenItemComparisonAttributeType"))
		{
			int attribute0 = 500 + 1;
			PlayerPrefs.SetInt("ChosenItemComparisonAttributeType", attribute0);
			anyPlayerPrefSettingsUpdated = true;
		}
		// A one-time block that picks the decal notches: 2 when an object with that platform tag
		// exists, 6 when the hero has a mobile button area, otherwise 8.
		if (PlayerPrefs.GetInt("Version303_Initialised") == 0)
		{
			PlayerPrefs.SetInt("Version303_Initialised", 1);
			if (GameObject.FindWithTag("IS_AMAZON_FIRE_TV") != null)
			{
				PlayerPrefs.SetInt("DecalLimitNotches", 2);
			}
			else if (hero.mobileButtonArea != null)
			{
				PlayerPrefs.SetInt("DecalLimitNotches", 6);
			}
			else
			{
				PlayerPrefs.SetInt("DecalLimitNotches", 8);
			}
			anyPlayerPrefSettingsUpdated = true;
		}
		if (!PlayerPrefs.HasKey("UpDownNavigatesWeaponWheel"))
		{
			PlayerPrefs.SetInt("UpDownNavigatesWeaponWheel", -1);
			anyPlayerPrefSettingsUpdated = true;
		}
		// The stored anti-aliasing level is applied to QualitySettings on every Awake.
		if (!PlayerPrefs.HasKey("AntiAliasingAmount"))
		{
			PlayerPrefs.SetInt("AntiAliasingAmount", 0);
			QualitySettings.antiAliasing = 0;
			anyPlayerPrefSettingsUpdated = true;
		}
		else
		{
			QualitySettings.antiAliasing = PlayerPrefs.GetInt("AntiAliasingAmount");
		}
		if (!PlayerPrefs.HasKey("Hero0_AllowVibration"))
		{
			PlayerPrefs.SetInt("Hero0_AllowVibration", 1);
			PlayerPrefs.SetInt("Hero1_AllowVibration", 1);
			PlayerPrefs.SetInt("Hero2_AllowVibration", 1);
			PlayerPrefs.SetInt("Hero3_AllowVibration", 1);
			anyPlayerPrefSettingsUpdated = true;
		}
		// Writes the preferences once if any default above set the flag.
		if (anyPlayerPrefSettingsUpdated)
		{
			PlayerPrefsManager.SavePlayerPrefs();
		}
		// If DecalLimitNotches was never written, GetInt gives 0 and the limit is 0.
		decalLimit = PlayerPrefs.GetInt("DecalLimitNotches") * 50;
		state = LevelCreatorState.Idle;
		// Invoke looks the method up by its name string, so renaming CreateNewLevel silently stops
		// room creation.
		Invoke("CreateNewLevel", creationDelay);
	}

	/// <summary>
	/// The found flag makes the first tile the starting best even when coordinates are negative.
	/// An empty list returns Vector2.zero.
	/// </summary>
	public Vector2 GetTopMostFloorVector()
	{
		Vector2 topMost = Vector2.zero;
		bool found = false;
		foreach (Vector2 floorVector in floorVectors)
		{
			// The strict comparison keeps the first of several tiles at the same height.
			if (!found || floorVector.y > topMost.y)
			{
				topMost = floorVector;
				found = true;
			}
		}
		return topMost;
	}

	/// <summary>
	/// An empty list gives Vector2.zero. The first tile always becomes the starting best, and on
	/// ties the earlier tile is kept.
	/// </summary>
	public Vector2 GetLeftMostSpawnableVector()
	{
		Vector2 leftMost = Vector2.zero;
		bool found = false;
		foreach (Vector2 spawnableVector in spawnableVectors)
		{
			if (!found || spawnableVector.x < leftMost.x)
			{
				leftMost = spawnableVector;
				found = true;
			}
		}
		return leftMost;
	}

	/// <summary>
	/// Works the same way as GetLeftMostSpawnableVector, but keeps the greatest x.
	/// </summary>
	public Vector2 GetRightMostSpawnableVector()
	{
		Vector2 rightMost = Vector2.zero;
		bool found = false;
		foreach (Vector2 spawnableVector in spawnableVectors)
		{
			if (!found || spawnableVector.x > rightMost.x)
			{
				rightMost = spawnableVector;
				found = true;
			}
		}
		return rightMost;
	}

	/// <summary>
	/// The hero faces left (scale x = -1) when entering from a right-side passage, and right
	/// otherwise. Example: a spawn of (4, 2) at scale 1.5 gives (6, 2.75), since 0.25 is taken off
	/// y. The camera snaps there, and every other hero is stopped and moved onto the same spot.
	/// </summary>
	public void PositionHeroOnPassage()
	{
		hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		if (passageHeroIsEntering.side == LevelCreatorPassageSide.Right)
		{
			Vector3 localScale = hero.transform.localScale;
			localScale.x = -1;
			hero.transform.localScale = localScale;
		}
		else
		{
			Vector3 localScale2 = hero.transform.localScale;
			localScale2.x = 1;
			hero.transform.localScale = localScale2;
		}
		hero.transform.position = new Vector3(passageHeroIsEntering.heroSpawnVector.x * scale, passageHeroIsEntering.heroSpawnVector.y * scale, 0f) - new Vector3(0, 0.25f, 0f);
		hero.ui.cameraContainer.transform.position = hero.transform.position;
		foreach (Hero current in hero.ui.gameInfo.heroes)
		{
			if (!(current == hero))
			{
				current.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				current.transform.position = hero.transform.position;
			}
		}
	}
	
	/// <summary>
	/// Works like PositionHeroOnPassage, but uses the waypoint's spawn point and leaves the facing
	/// unchanged.
	/// </summary>
	public void PositionHeroOnWaypoint()
	{
		hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		hero.transform.position = new Vector3(waypointHeroIsEntering.heroSpawnVector.x * scale, waypointHeroIsEntering.heroSpawnVector.y * scale, 0f) - new Vector3(0, 0.25f, 0f);
		hero.ui.cameraContainer.transform.position = hero.transform.position;
		foreach (Hero current in hero.ui.gameInfo.heroes)
		{
			if (!(current == hero))
			{
				current.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				current.transform.position = hero.transform.position;
			}
		}
	}
	
	/// <summary>
	/// Every hero is put on layer 22 for the swap and returned to layer 13 at the end.
	/// </summary>
	public void SwitchLevel()
	{
		foreach (Hero current in hero.ui.gameInfo.heroes)
		{
			current.gameObject.layer = 22;
		}

		// The old room is hidden before the swap. containerToEnable must be set by the caller and
		// is used up here.
		currentLevelContainer.SetActive(false);
		currentLevelContainer = containerToEnable;
		containerToEnable = null;

		// The label is updated after currentLevelContainer changes, so it names the new room.
		UpdateRoomNameGUI();
		currentLevelContainer.SetActive(true);

		if (passageHeroIsEntering != null)
		{
			PositionHeroOnPassage();
		}
		else if (waypointHeroIsEntering != null)
		{
			PositionHeroOnWaypoint();
		}
		else
		{
			Debug.LogError("Hero is not set to enter a passage nor waypoint!");
			return;
		}
		
		// A passage re-enables its fade trigger. A waypoint plays its arrival sound and restarts
		// each hero's waypoint arrival, with isDeparting false and a timestamp.
		if (passageHeroIsEntering != null)
		{
			passageHeroIsEntering.fadeToBlack.GetComponent<BoxCollider2D>().enabled = true;
		}
		else if (waypointHeroIsEntering != null)
		{
			hero.ui.vm.PlaySoundEffect(waypointHeroIsEntering.arrivalSound);
			foreach (Hero eachHero in hero.ui.gameInfo.heroes)
			{
				eachHero.GetComponent<HeroIsWaypointing>().isDeparting = false;
				eachHero.GetComponent<HeroIsWaypointing>().enabled = true;
				eachHero.timeFinishedWaypointing = Time.time;
			}
		}

		hero.ui.combatLog.AddEntry(string.Empty);
		// Only a label of exactly "Home" drops the "to". A label that carries a "Room N:" prefix
		// always gets "to".
		string str = (hero.ui.roomName.GetComponent<GUIText>().text == "Home") ? "You returned " : "You returned to ";
		hero.ui.combatLog.AddEntryWithTextures(str + hero.ui.roomName.GetComponent<GUIText>().text + ".", hero.ui.combatLog.wallTexture, null, null);
		RevealRoom();
		foreach (Hero current2 in hero.ui.gameInfo.heroes)
		{
			current2.gameObject.layer = 13;
		}
	}
	
	public void RevealRoomInAMoment()
	{
		// The room is revealed after a delay of 0.25 seconds. The method is found by its name
		// string.
		Invoke("RevealRoom", 0.25f);
	}

	/// <summary>
	/// Only acts in the Encampment room. It calls SetActive on the two characters only when their
	/// state differs from the manager's flags.
	/// </summary>
	public void ApplyHomeTownManagerSettings()
	{
		if (currentLevelContainer.GetComponent<LevelCreatorRoom>().prefab == LevelCreatorRoomPrefab.Encampment)
		{
			HomeTownManager homeTownManager = hero.ui.homeTownManager;
			if (homeTownManager.ladyT != null)
			{
				if (homeTownManager.showLadyT != homeTownManager.ladyT.gameObject.activeSelf) 
				{
					homeTownManager.ladyT.gameObject.SetActive(homeTownManager.showLadyT);
				}
			}
			if (homeTownManager.mrBigguns != null)
			{
				if (homeTownManager.showMrBigguns != homeTownManager.mrBigguns.gameObject.activeSelf)
				{
					homeTownManager.mrBigguns.gameObject.SetActive(homeTownManager.showMrBigguns);
				}
			}
		}
	}

	/// <summary>
	/// Once there are 6 or more rooms, the room at index Count - 5 is emptied: Count 6 empties
	/// index 1, and Count 10 empties index 5. Index 0 is never picked. The room object itself stays
	/// and is marked hasBeenEmptied.
	/// </summary>
	public void EmptyAnOldRoomIfNeeded()
	{
		int minRoomHistoryToMaintain = 6;
		if (roomsCreated.Count >= minRoomHistoryToMaintain)
		{
			Debug.Log("Emptying room...");
			int emptyRoomIndex = roomsCreated.Count - minRoomHistoryToMaintain + 1;
			Debug.Log("Room index to empty: " + emptyRoomIndex);
			LevelCreatorRoom emptyRoom = roomsCreated[emptyRoomIndex];
            Transform[] childTransforms = emptyRoom.transform.GetComponentsInChildren<Transform>(true);
			foreach (Transform childTransform in childTransforms)
			{
				// GetComponentsInChildren includes the root itself, so the root is skipped here to
				// keep the room object.
				if (childTransform.gameObject != emptyRoom.gameObject)
				{
					Destroy(childTransform.gameObject);
				}
			}
			emptyRoom.hasBeenEmptied = true;
			Debug.Log("LevelCreatorRoom " + emptyRoom.roomName + " has been emptied.");
		}
		else
		{
			Debug.Log("Not emptying a room.");
		}
	}

	/// <summary>
	/// While a QUICK_RESTART object exists, the overlay, music and big room text are left alone.
	/// Every call sets the state to Idle, makes the room active, releases a kinematic hero, and
	/// refreshes souls and the merchant.
	/// </summary>
	public void RevealRoom()
	{
		MyUI ui = hero.ui;
		GameObject quickRestartObj = GameObject.FindWithTag("QUICK_RESTART");
		if (quickRestartObj == null)
		{
			ui.bigBlackScreenOverlay.HideOverlay(hero);
		}
		state = LevelCreatorState.Idle;
		if (!currentLevelContainer.activeSelf)
		{
			currentLevelContainer.SetActive(true);
		}
		ApplyHomeTownManagerSettings();
		if (hero.GetComponent<Rigidbody2D>().isKinematic)
		{
			hero.GetComponent<Rigidbody2D>().isKinematic = false;
		}
		if (quickRestartObj == null && !currentLevelContainer.GetComponent<AudioSource>().isPlaying)
		{
			currentLevelContainer.GetComponent<AudioSource>().enabled = true;
			ui.vm.PlayMusic(currentLevelContainer.GetComponent<AudioSource>());
		}
		if (quickRestartObj == null)
		{
			ui.bigRoomText.Show();
		}
		// Milestones fire when the newest room number across both runs is 10, 20 ... 60.
		// speedrunScore[0] is the tier 1 to 6, and speedrunScore[1] is the whole seconds played,
		// including earlier saved time.
		if (hero.CanSubmitAchievements())
		{
			List<int> speedrunScore = new List<int>();
			speedrunScore.Add(1);
			speedrunScore.Add(Mathf.FloorToInt(Time.time - hero.timeSpawned + hero.timeElapsedFromPreviousSavedGame));
			// A fresh run that has created 11 rooms gives 11 + 0 - 1 = 10, which is tier 1.
			if (roomsCreated.Count + roomsClearedInPreviousGame - 1 == 10)
			{
				hero.ui.achievementHelper.SendMessage("Reached10Rooms");
				hero.ui.achievementHelper.SendMessage("Submit10RoomChallenge", speedrunScore[1]);
				speedrunScore[0] = 1;
				hero.ui.achievementHelper.SendMessage("SubmitSpeedrunScore", speedrunScore);
			}
			else if (roomsCreated.Count + roomsClearedInPreviousGame - 1 == 20)
			{
				hero.ui.achievementHelper.SendMessage("Reached20Rooms");
				hero.ui.achievementHelper.SendMessage("Submit20RoomChallenge", speedrunScore[1]);
				speedrunScore[0] = 2;
				hero.ui.achievementHelper.SendMessage("SubmitSpeedrunScore", speedrunScore);
			}
			else if (roomsCreated.Count + roomsClearedInPreviousGame - 1 == 30)
			{
				hero.ui.achievementHelper.SendMessage("Reached30Rooms");
				hero.ui.achievementHelper.SendMessage("Submit30RoomChallenge", speedrunScore[1]);
				speedrunScore[0] = 3;
				hero.ui.achievementHelper.SendMessage("SubmitSpeedrunScore", speedrunScore);
			}
			else if (roomsCreated.Count + roomsClearedInPreviousGame - 1 == 40)
			{
				hero.ui.achievementHelper.SendMessage("Reached40Rooms");
				hero.ui.achievementHelper.SendMessage("Submit40RoomChallenge", speedrunScore[1]);
				speedrunScore[0] = 4;
				hero.ui.achievementHelper.SendMessage("SubmitSpeedrunScore", speedrunScore);
			}
			else if (roomsCreated.Count + roomsClearedInPreviousGame - 1 == 50)
			{
				hero.ui.achievementHelper.SendMessage("Reached50Rooms");
				hero.ui.achievementHelper.SendMessage("Submit50RoomChallenge", speedrunScore[1]);
				speedrunScore[0] = 5;
				hero.ui.achievementHelper.SendMessage("SubmitSpeedrunScore", speedrunScore);
			}
			else if (roomsCreated.Count + roomsClearedInPreviousGame - 1 == 60)
			{
				hero.ui.achievementHelper.SendMessage("Reached60Rooms");
				hero.ui.achievementHelper.SendMessage("Submit60RoomChallenge", speedrunScore[1]);
				speedrunScore[0] = 6;
				hero.ui.achievementHelper.SendMessage("SubmitSpeedrunScore", speedrunScore);
			}
		}
		else if (roomsCreated.Count + roomsClearedInPreviousGame - 1 > 1 && GameObject.FindWithTag("CHALLENGE_MODE_IS_ACTIVE") != null)
		{
			if (GameObject.FindWithTag("IS_STEAM") != null)
			{
				// The list holds the leaderboard index, the highest room reached and the total
				// points, in that order, and is sent as one argument.
				List<int> challengeScore = new List<int>();
				challengeScore.Add(ChallengeManager.Get().currentChallenge.steamLeaderboardIndex);
				challengeScore.Add(ChallengeManager.Get().currentChallenge.highestRoomReached);
				challengeScore.Add(ChallengeManager.Get().GetTotalPoints());
				hero.ui.achievementHelper.SendMessage("SubmitScoreToChallengeLeaderboard", challengeScore);
			}
			else if (GameObject.FindWithTag("GameCenterAuthenticated") != null)
			{
				// The submitter lives on its own object and survives scene loads.
				HighScoreSubmitter highScoreSubmitter = new GameObject().AddComponent<HighScoreSubmitter>();
				highScoreSubmitter.gameObject.name = "HighScoreSubmitter";
				UnityEngine.Object.DontDestroyOnLoad(highScoreSubmitter.gameObject);
				Debug.Log("Telling submitter to submit Challenge score to iOS leaderboard.");
				highScoreSubmitter.SubmitChallengeScoreToIosLeaderboard();
			}
		}
		// In the first room, a quick restart rebuilds parts of the earlier state directly.
		// Otherwise the saved game is loaded.
		if (roomsCreated.Count == 1)
		{
			if (quickRestartObj != null)
			{
				ui.punisher.UpdateConversation();
				UnityEngine.Object.Destroy(GameObject.FindWithTag("SmallKey"));
				GameObject[] lockedBlocks = GameObject.FindGameObjectsWithTag("LockedBlock");
				// Takes the second locked block that the tag search returns, disables its trigger
				// and raises its parent by 2.66 units.
				LockedBlockTrigger lb = lockedBlocks[1].GetComponent<LockedBlockTrigger>();
				lb.GetComponent<BoxCollider2D>().enabled = false;
				Vector3 pos = lb.transform.parent.position;
				pos.y += 2.66f;
				lb.transform.parent.position = pos;
				int priorKittensKilled = quickRestartObj.GetComponent<QuickRestart>().kittensToKill;
				GameObject.FindWithTag("PixelKittenBasket").GetComponent<PixelKittenBasket>().DestroyKittensFromResumingGame(priorKittensKilled);
				foreach (Hero eachHero in ui.gameInfo.heroes)
				{
					eachHero.kittensSacrificed = priorKittensKilled;
					// Each kitten sacrificed before adds 10 maximum health, and health is
					// refilled, so 3 kittens add 30.
					eachHero.maxHealth += priorKittensKilled * 10;
					eachHero.health = eachHero.maxHealth;
				}
				Elevator elev = GameObject.FindWithTag("Elevator").GetComponent<Elevator>();
				// The elevator is put at its target position with the top door closed and the
				// bottom door open, without sounds, and is marked as down.
				elev.transform.position = elev.buttonPanel.elevatorTargetPosition;
				elev.topDoor.playSound = false;
				elev.topDoor.Close();
				elev.bottomDoor.playSound = false;
				elev.bottomDoor.Open();
				elev.isUp = false;
				GameObject[] passageFadeToBlacks = GameObject.FindGameObjectsWithTag("PassageFadeToBlack");
				foreach (GameObject fadeToBlack in passageFadeToBlacks)
				{
					if (fadeToBlack.name == "PassageFadeToBlack Right")
					{
						foreach (Hero eachHero in ui.gameInfo.heroes)
						{
							// Heroes are placed 1.5 units to the right of the right-hand passage
							// fade.
							eachHero.transform.position = fadeToBlack.transform.position + new Vector3(1.5f, 0f);
						}
						break;
					}
				}
			}
			else
			{
				GameSaver.global.LoadGame();
			}
		}
		currentLevelContainer.GetComponent<LevelCreatorRoom>().RepositionActiveSouls();
		hero.homeTownMerchant.needToReinit = true;
		// Turning the merchant off and on again runs its enable-time code, with needToReinit
		// already set.
		hero.homeTownMerchant.gameObject.SetActive(false);
		hero.homeTownMerchant.gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Does nothing when the room has no clips. Otherwise it freezes the hero, lowers the listener
	/// to 0.25, and plays the first clip on this object's source, ignoring the listener volume. The
	/// hero restores the volume 0.15 seconds after the first clip's length. Enabling this component
	/// lets Update play the rest.
	/// </summary>
	public void PlayIntroSpeechClips()
	{
		LevelCreatorRoom room = currentLevelContainer.GetComponent<LevelCreatorRoom>();
		if (room.introSpeechClips.Count != 0)
		{
			hero.GetComponent<Rigidbody2D>().isKinematic = true;
			AudioListener.volume = 0.25f;
			GetComponent<AudioSource>().clip = room.introSpeechClips[0];
			GetComponent<AudioSource>().ignoreListenerVolume = true;
			hero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
			hero.Invoke("RestoreAudioListenerVolume", GetComponent<AudioSource>().clip.length + 0.15f);
			GetComponent<LevelCreator>().enabled = true;
		}
	}
	
	/// <summary>
	/// Acts only once this object's audio has stopped. With no room it disables itself. With an
	/// empty clip list, IndexOf gives -1, which equals Count - 1, so it also disables. Otherwise it
	/// plays the next clip until the last one ends.
	/// </summary>
	public void Update()
	{
		if (!GetComponent<AudioSource>().isPlaying)
		{
			if (currentLevelContainer == null)
			{
				GetComponent<LevelCreator>().enabled = false;
			}
			else
			{
				LevelCreatorRoom room = currentLevelContainer.GetComponent<LevelCreatorRoom>();
				int index = room.introSpeechClips.IndexOf(GetComponent<AudioSource>().clip);
				if (index == room.introSpeechClips.Count - 1)
				{
					GetComponent<LevelCreator>().enabled = false;
				}
				else
				{
					GetComponent<AudioSource>().clip = room.introSpeechClips[index + 1];
					hero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
				}
			}
		}
	}

	/// <summary>
	/// The first room (index 0) shows only its name. Later rooms show "Room N", plus ":  " and the
	/// name when the name is not empty. With 3 earlier rooms, index 2 and the name Crypt, the label
	/// is "Room 5:  Crypt". Concatenating onto null starts from an empty string.
	/// </summary>
	public void UpdateRoomNameGUI()
	{
		if (currentLevelContainer != null)
		{
			LevelCreatorRoom currentRoom = currentLevelContainer.GetComponent<LevelCreatorRoom>();
			int currentRoomNumber = roomsCreated.IndexOf(currentRoom);
			string roomNameGui = null;
			if (currentRoomNumber > 0)
			{
				roomNameGui += "Room " + GetCurrentRoomNumber();
				if (currentRoom.roomName.Length != 0)
				{
					roomNameGui += ":  ";
				}
			}
			roomNameGui += currentRoom.roomName;
			hero.ui.newCanvas.roomCornerInfoText.text = roomNameGui;
			GUIText lblRoomName = hero.ui.roomName.GetComponent<GUIText>();
			RoomNumber roomNum = hero.ui.roomName.GetComponent<RoomNumber>();
			lblRoomName.text = roomNameGui;
			Rect inset = roomNum.GetBackground().pixelInset;
			// The background inset width is set to minus the label width plus 20. A 180 pixel
			// label gives -200.
			inset.width = -(lblRoomName.GetScreenRect().width + 20f);
			roomNum.GetBackground().pixelInset = inset;
		}
	}

	/// <summary>
	/// Reads the waypoint flag of the most recently created room. Returns false when no room
	/// exists.
	/// </summary>
	public bool PreviousRoomHasAWaypoint()
	{
		bool result;
		if (roomsCreated.Count == 0)
		{
			result = false;
		}
		else
		{
			result = roomsCreated[roomsCreated.Count - 1].hasAWaypoint;
		}
		return result;
	}
	
	/// <summary>
	/// A chosen sequence is removed so it is never repeated, and recorded for a resumed run. With no sequences, on the first room,
	/// or in the shield challenge, four forest rooms are queued instead.
	/// </summary>
	public void SetUpcomingRoomsFromRandomSequence()
	{
		if (roomSequences.Count == 0 || roomsCreated.Count == 0 || ChallengeManager.Get().currentChallenge.type == ChallengeType.ShieldChallenge)
		{
			for (int i = 0; i < 4; i++)
			{
				upcomingRoomsToCreate.Add(prefabMaster.forestRoom.GetComponent<LevelCreatorRoom>());
			}
		}
		else
		{
			LevelCreatorRoomSequence sequence = roomSequences[UnityEngine.Random.Range(0, roomSequences.Count)];
			roomSequences.Remove(sequence);
			hero.ui.gameInfo.roomSequencesCompleted.Add(sequence.gameObject.name);
			// The sequence's rooms are appended in order after anything already queued.
			for (int j = 0; j < sequence.rooms.Count; j++)
			{
				LevelCreatorRoom item = sequence.rooms[j];
				upcomingRoomsToCreate.Add(item);
			}
		}
	}
	
	
	/// <summary>
	/// Each call adds a new RoomCreator component and links it to the loading bar. The hero is
	/// moved to layer 22 and back to 13 as soon as CreateRoom returns.
	/// </summary>
	public void CreateNewLevel()
	{
		hero.gameObject.layer = 22;
		RoomCreator myCoroutine = gameObject.AddComponent<RoomCreator>();
		hero.ui.loadingBar.roomCreator = myCoroutine;
		myCoroutine.CreateRoom();
		hero.gameObject.layer = 13;
	}

	public void FinishCreatingRoomAndReveal()
	{
		// PlayIntroSpeechClips plays the clips of the room on currentLevelContainer.
		if (roomToCreate.introSpeechClips.Count > 0)
		{
			PlayIntroSpeechClips();
		}

		RevealRoom();
		// Each new room past the first saves the run, so a resumed run starts at this room.
		if (roomsCreated.Count > 1)
		{
			GameSaver.global.SaveGame();
		}
	}
	
	/// <summary>
	/// Chance is 8 percent in the Zaerie challenge and 4 percent otherwise. The float Range
	/// includes both ends.
	/// </summary>
	public bool WeShouldSpawnAZaerie()
	{
		if (ChallengeManager.Get().currentChallenge.type == ChallengeType.ZaerieChallenge)
		{
			return UnityEngine.Random.Range(0f, 1f) <= 0.08f;
		}
		
		return UnityEngine.Random.Range(0f, 1f) <= 0.04f;
	}
	
	/// <summary>
	/// Picks a random floor tile as a pivot and a random axis direction whose neighbour is floor.
	/// It then walks both ways to the last connected floor tiles, which become the scaled track
	/// ends. This needs a non-empty floorVectors and a pivot with at least one floor neighbour; the
	/// list indexing throws otherwise.
	/// </summary>
	public void InitialisePinwheel(Pinwheel pinwheel)
	{
		pinwheel.Init(hero);
		pinwheel.transform.parent = currentLevelContainer.transform;
		pinwheel.damage = pinwheelStats.damage;
		Vector2 pivotVector = floorVectors[UnityEngine.Random.Range(0, floorVectors.Count)];
		List<Vector2> directions = new List<Vector2>();
		if (floorVectors.Contains(pivotVector + new Vector2(0f, 1f)))
		{
			directions.Add(new Vector2(0f, 1f));
		}
		if (floorVectors.Contains(pivotVector + new Vector2(1f, 0f)))
		{
			directions.Add(new Vector2(1f, 0f));
		}
		if (floorVectors.Contains(pivotVector + new Vector2(0f, -1f)))
		{
			directions.Add(new Vector2(0f, -1f));
		}
		if (floorVectors.Contains(pivotVector + new Vector2(-1f, 0f)))
		{
			directions.Add(new Vector2(-1f, 0f));
		}
		Vector2 dirVector = directions[UnityEngine.Random.Range(0, directions.Count)];
		Vector2 trackEndA = pivotVector;
		bool foundEndA = false;
		while (!foundEndA)
		{
			if (floorVectors.Contains(trackEndA + dirVector))
			{
				trackEndA += dirVector;
			}
			else
			{
				pinwheel.positionA = trackEndA * scale;
				foundEndA = true;
			}
		}
		Vector2 trackEndB = pivotVector;
		bool foundEndB = false;
		while (!foundEndB)
		{
			if (floorVectors.Contains(trackEndB - dirVector))
			{
				trackEndB -= dirVector;
			}
			else
			{
				pinwheel.positionB = trackEndB * scale;
				foundEndB = true;
			}
		}
		// Example: pivot (3, 4), direction (0, 1), floor from (3, 2) to (3, 7) gives A = (3, 7)
		// and B = (3, 2), so column 3 is checked. A vertical track is checked by column and a
		// horizontal one by row, so only one pinwheel uses each line.
		if (trackEndA.x == trackEndB.x)
		{
			if (pinwheelXs.Contains((int)trackEndA.x))
			{
				UnityEngine.Object.Destroy(pinwheel.gameObject);
			}
			else
			{
				pinwheelXs.Add((int)trackEndA.x);
			}
		}
		else if (trackEndA.y == trackEndB.y)
		{
			if (pinwheelYs.Contains((int)trackEndA.y))
			{
				UnityEngine.Object.Destroy(pinwheel.gameObject);
			}
			else
			{
				pinwheelYs.Add((int)trackEndA.y);
			}
		}
	}
	
	public void GiveSmallKeyToMonster(Monster monster)
	{
		// The key is created at the monster's position and given to it as loot.
		GameObject smallKey = UnityEngine.Object.Instantiate(smallKeyPrefab, monster.gameObject.transform.position, Quaternion.identity) as GameObject;
		monster.AddLoot(smallKey);
	}
	
	/// <summary>
	/// The wall cell is the floor tile plus the offset. It is added only if it is neither floor nor
	/// already a wall. It also counts as a passage wall only when it is newly added from a passage
	/// floor tile. A wall first created from a room floor is not added to passageWallVectors later.
	/// </summary>
	public void AddWallVectorIfNeeded(Vector2 baseFloorVector, Vector2 offset)
	{
		Vector2 wallVector = baseFloorVector + offset;
		if (!floorVectors.Contains(wallVector) && !wallVectors.Contains(wallVector))
		{
			wallVectors.Add(wallVector);
			if (passageFloorVectors.Contains(baseFloorVector) && !passageWallVectors.Contains(wallVector))
			{
				passageWallVectors.Add(wallVector);
			}
		}
	}
	
	/// <summary>
	/// A trap is always created in the acid trap and spike challenges. Otherwise the chance is 33
	/// percent.
	/// </summary>
	public bool TrapShouldBeCreated()
	{
		ChallengeType type = ChallengeManager.Get().currentChallenge.type;
		bool shouldBeCreated = false;
		if (type == ChallengeType.AcidTrapChallenge || type == ChallengeType.SpikeChallenge)
		{
			shouldBeCreated = true;
		}
		else
		{
			shouldBeCreated = ((UnityEngine.Random.Range(0f, 1f) <= 0.33f) ? true : false);
		}
		return shouldBeCreated;
	}
	
	/// <summary>
	/// Picks uniformly and needs a non-empty list.
	/// </summary>
	public GameObject GetRandomBlockTrap()
	{
		return blockTrapPrefabs[UnityEngine.Random.Range(0, blockTrapPrefabs.Count)];
	}
	
	/// <summary>
	/// True when the two vectors share a column or a row. Exact equality works here because grid
	/// coordinates are whole numbers.
	/// </summary>
	public bool VectorsIntersect(Vector2 a, Vector2 b)
	{
		return a.x == b.x || a.y == b.y;
	}
}
