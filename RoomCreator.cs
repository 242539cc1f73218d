/*
 * Builds one dungeon room over several frames as a step machine. CreateRoom resets per-room state
 * and enables the component; each Update then runs the case for the current step and advances it,
 * until step 10 registers the room and destroys this component. The room is laid out on an integer
 * cell grid held in lc's shared lists (floor, wall, spawnable, passage and pinwheel cells), and
 * objects are placed at cell × lc.scale (3) in world units. Steps run in a fixed order: floor
 * cells, spawnable cells, hero placement, required objects (which may add or remove floor), walls,
 * wall and tile objects, monsters, fade-to-black edges, traps and zaeries, then finishing. Each
 * step reads what earlier steps wrote into lc, so steps cannot be reordered without checking those
 * dependencies.
 */
using UnityEngine;
using System.Collections.Generic;

public class RoomCreator : MonoBehaviour 
{
	/// <summary>
	/// Level creator that holds the shared grid lists, prefabs and room bookkeeping read and
	/// written by every step; CreateRoom fills it on the first call, preferring hero.levelCreator
	/// over LevelCreator.GetLevelCreator.
	/// </summary>
	public LevelCreator lc;
	/// <summary>
	/// First hero, used as the way into the UI, the full hero list in gameInfo, and the Init calls
	/// of spawned objects.
	/// </summary>
	public Hero hero;
	/// <summary>
	/// Scratch list for the attack-of-the-zaeries room: the three cells stacked above each original
	/// floor cell, merged into lc.floorVectors in step 0.
	/// </summary>
	public List<Vector2> extraFloorVectors = new List<Vector2>();
	/// <summary>
	/// Index of the case Update runs next: -1 right after CreateRoom, then 0 to 10. Each case
	/// increments it once, so one step runs per frame.
	/// </summary>
	public int step;
	/// <summary>
	/// Set to 10, the index of the last step in Update.
	/// </summary>
	public int totalSteps;
	/// <summary>
	/// Cleared by the zaerie-attack room in step 0, by shop, finale and boss layouts in step 3, and
	/// by PrefabEnabler in step 9; step 9 reads it to decide whether ordinary zaeries are
	/// scattered.
	/// </summary>
	public bool spawnZaeries;
	public GameObject roomName;
	public GameObject levelContainer;
	/// <summary>
	/// Monster count derived in step 0 from rooms created plus rooms cleared in the previous game,
	/// copied into both components of roomToCreate.monstersToSpawn.
	/// </summary>
	public int newMonstersToSpawn;
	/// <summary>
	/// True when the room prefab is AttackOfTheZaeries; it skips step 7's monster spawning and
	/// makes step 9 force spike traps and spawn the zaerie swarm that carries the key.
	/// </summary>
	public bool attackOfTheZaeries;
	/// <summary>
	/// Cell picked for the current required object in step 3; some layouts overwrite it with the
	/// rightmost spawnable cell. InitWaypoint removes whatever cell this field holds at the time it
	/// is called.
	/// </summary>
	public Vector2 spawnableVector;
	/// <summary>
	/// Cell the heroes stand on after step 2; it keeps its previous value when there is no
	/// roomToCreate.
	/// </summary>
	public Vector2 heroVector;
	public GameObject lockedBlock;
	/// <summary>
	/// Rows and columns, in cell units, where step 9 places no poison traps: columns block poison
	/// under ceilings, rows block poison on side faces. Filled by the finale and kidnapping boss
	/// layouts, cleared by CreateRoom.
	/// </summary>
	public List<int> poisonlessRows = new List<int>();
	public List<int> poisonlessCols = new List<int>();
	/// <summary>
	/// Bottom exit of an elevator shaft; when hasElevatorPassageVector is set, a right-side passage
	/// starts here instead of at the rightmost floor cell.
	/// </summary>
	public Vector2 elevatorPassageVector;
	public bool hasElevatorPassageVector;
	public GameObject leaperGibs;
	/// <summary>
	/// Cutscene controller of the kidnapping boss room, given the caged quest giver, rhino cat,
	/// cage, gibs and exclamation mark.
	/// </summary>
	public GoGetLaxativeFromTownCC goGetLaxativeFromTownCC;
	public Vector3 keyholePosition;
	/// <summary>
	/// Lair boss built by a JazzaLair required object; cleared in CreateRoom, and step 10 calls
	/// Init on it only when it is set, after its waypoints and chests exist.
	/// </summary>
	public Jazza jazza;
	public GameObject ladyT;
	public GameObject mrBigguns;
	public GameObject humanCage;
	public GameObject requiredObject;
	public Kidnapping kidnapping;
	/// <summary>
	/// Row offset counter for the elevator shaft, running from 0 down to -19.
	/// </summary>
	public int shaftRow;
	public Elevator elevator;
	public ElevatorDoor elevatorDoor;
	/// <summary>
	/// Column and row offsets, in cells, used while carving the Jazza lair.
	/// </summary>
	public int col;
	public int row;
	public GameObject jazzaLairBackground;
	public GameObject jazzaLairLights;
	public TreasureChest treasureChest;
	/// <summary>
	/// Anchor cell of the home layout; every home object is placed relative to it.
	/// </summary>
	public Vector2 topMostFloorVector;
	public OldMan1 oldMan;
	public GameObject keySparks;
	public GameObject soul;
	public SoulDoorSoul soulDoorSoul;
	public Vector2 vPos;
	public CameraPositioner vialsCameraPositioner;
	public int lwX;
	public int lwY;
	public LevelUpVial vial;
	public LilWizard wizard;
	public GameObject ps3Buttons;
	public GameObject ps3Controller;
	public ControllerButtons ps3ButtonsController;
	public ControllerSetup controllerSetup;
	public GameObject xboxButtons;
	public GameObject xboxGamepad;
	public ControllerButtons xboxButtonsController;
	public CatLady catLady;
	public PixelKittenBasket basket;
	public GameObject flag;
	public GameObject smallKey;
	public GameObject npc;
	public Door doorComponent;
	/// <summary>
	/// Loop counter for extending passage floor; Update uses it as this.x because a local x
	/// declared in the FinaleRoom section hides it inside the switch.
	/// </summary>
	public int x;
	public PassageFadeToBlack pftb;
	/// <summary>
	/// Passage object being wired up by the current Passage required object.
	/// </summary>
	public LevelCreatorPassage requiredPassage;
	/// <summary>
	/// Last room in lc.roomsCreated, whose passage on the opposite side becomes the sister of
	/// requiredPassage.
	/// </summary>
	public LevelCreatorRoom previousRoom;
	public LevelCreatorPassageSide previousSideRequired;
	public LevelCreatorPassage previousRoomPassage;
	public Waypoint waypoint;
	public WaypointManager waypointManager;
	public Pinwheel pinwheel;
	public Vector2 wallVector;
	public GameObject wall;
	public GameObject floorTile;
	/// <summary>
	/// Monsters placed so far in step 7; compared against monstersToSpawn.
	/// </summary>
	public int totalMonsters;
	/// <summary>
	/// Ensures only the first monster spawned in step 7 receives the room's small key.
	/// </summary>
	public bool smallKeyHasBeenGivenToAMonster;
	public int monstersToSpawn;
	public GameObject monster;
	/// <summary>
	/// Set when a jailed merchant is built in step 3; step 7 gives a small key to the next monster
	/// it spawns and clears the flag.
	/// </summary>
	public bool needToCreateKeyForJailedMerchant;
	
	/// <summary>
	/// Starts building lc.roomToCreate: resets per-room state and enables this component so Update
	/// begins stepping. roomToCreate must be set before step 0 runs on a later frame, since step 0
	/// reads it.
	/// </summary>
	public void CreateRoom()
	{
		// On the first call lc is still unset, so hero, level creator and room-name object are
		// looked up once and kept.
		if (lc == null) 
		{
			hero = Hero.GetHero();
			lc = (hero.levelCreator != null) ? hero.levelCreator : LevelCreator.GetLevelCreator();
			roomName = hero.ui.roomName;
		}
		
		// Camera following is switched off while the room is built and the heroes are moved; step
		// 10 switches it back on.
		hero.ui.cameraContainer.enabled = false;
		spawnZaeries = true;
		// These lists and flags carry data between steps of a single room; clearing them here
		// keeps the previous room's poison exclusions, jail-key flag or boss references out of the
		// next build.
		poisonlessRows.Clear();
		poisonlessCols.Clear();
		newMonstersToSpawn = 0;
		attackOfTheZaeries = false;
		needToCreateKeyForJailedMerchant = false;
		jazza = null;
		ladyT = null;
		mrBigguns = null;
		elevatorPassageVector = Vector2.zero;
		hasElevatorPassageVector = false;
		// At -1 the first Update only advances to 0, so the actual build starts on the following
		// frame.
		step = -1;
		totalSteps = 10;
		// Unity calls Update only on enabled components, so enabling is what starts the step
		// machine.
		GetComponent<RoomCreator>().enabled = true;
	}
	
	/// <summary>
	/// Registers a freshly instantiated waypoint with the room and the waypoint manager.
	/// spawnVector is stored as the hero's arrival cell; the cell removed from the spawnable list
	/// is the spawnableVector field, not the parameter.
	/// </summary>
	public void InitWaypoint(Waypoint waypoint, Vector2 spawnVector)
	{
		waypoint.transform.parent = lc.currentLevelContainer.transform;
		lc.spawnableVectors.Remove(spawnableVector);
		// The first waypoint of a run becomes waypoint A and remembers its room; later waypoints
		// leave A untouched.
		waypointManager = hero.ui.GetComponent<WaypointManager>();
		if (waypointManager.waypointA == null) 
		{
			waypointManager.waypointA = waypoint;
			waypointManager.roomA = lc.roomToCreate;
		}
		waypoint.heroSpawnVector = spawnVector;
		// Marks the room as holding a waypoint and resets lc's waypoint spawn chance to 0.33.
		lc.currentLevelContainer.GetComponent<LevelCreatorRoom>().hasAWaypoint = true;
		lc.chanceToSpawnWaypoint = 0.33f;
	}

	/// <summary>
	/// Gives an elite monster a treasure chest that stays locked until the monster dies, unless a
	/// final punishment bans chests; non-elite monsters get nothing.
	/// </summary>
	public void CreateEliteChestForMonster(Monster monster, Vector2 spawnableVector)
	{
		if (monster.isElite && (!hero.ui.punisher.finalPunishments.NoTreasureChests()))
		{
			// Lowered by 1.5 units, half of a 3-unit cell, so the chest rests on the cell's floor:
			// cell (4,2) gives (12,6) and then (12,4.5).
			Vector3 chestPosition = (spawnableVector * lc.scale) - new Vector2(0f, 1.5f);
			TreasureChest chest = ((GameObject)Instantiate(lc.prefabMaster.treasureChest, chestPosition, Quaternion.identity)).GetComponent<TreasureChest>();
			chest.transform.parent = lc.currentLevelContainer.transform;
			chest.lockedByElite = true;
			monster.eliteChest = chest;
			chest.Init(hero);
		}
	}

	/// <summary>
	/// Runs one build step per frame, chosen by step; each case ends by incrementing step, except
	/// step 10, which destroys this component.
	/// </summary>
	public void Update()
	{
		// Reset each frame and used only in step 3: right-side passages record their row here, and
		// a jailed merchant later in the same required-object list refuses those rows.
		List<int> rowsAdded = new List<int>();
		ChallengeKeeper challengeKeeper = null;
		Vector2 attackOfTheZaeriesAreaVector = Vector2.zero;
		Spikes spikes = null;
		
		// Refreshes the loading bar on every frame of the build.
		hero.ui.loadingBar.SetBarSize();
		
		switch (step) 
		{
			// Spends one frame without work before the build starts.
			case -1:
				step++;
				break;
				
			case 0:
				// Marks the level creator as busy and clears the previous room's hidden-sprite
				// marks before any cell lists are rebuilt.
				lc.state = LevelCreatorState.CreatingLevel;
				lc.vectorsWithHiddenSprites.Clear();

				// The previous room's container is hidden, not destroyed; step 10 asks lc to empty
				// an old room if needed.
				if (lc.currentLevelContainer != null)
				{
					lc.currentLevelContainer.SetActive(false);
				}
				// Floor and wall lists are replaced with new instances while the others are
				// cleared in place, so anything holding the old floor or wall list keeps the
				// previous room's cells.
				lc.floorVectors = new List<Vector2>();
				lc.wallVectors = new List<Vector2>();
				lc.spawnableVectors.Clear();
				lc.pinwheelXs.Clear();
				lc.pinwheelYs.Clear();
				lc.passageFloorVectors.Clear();
				lc.passageWallVectors.Clear();
				if (lc.roomToCreate != null) 
				{
					// The room object becomes the container for everything this build instantiates
					// and is parented under this creator.
					levelContainer = lc.roomToCreate.gameObject;
					lc.roomToCreate.transform.parent = transform;
				}
				lc.currentLevelContainer = levelContainer;
				// One grid cell spans 3 world units; every placement multiplies cells by this.
				lc.scale = 3f;
				if (lc.roomToCreate != null)
				{
					// Only rooms that already expect monsters are rescaled; rooms with zero stay
					// monster-free. Example: 3 rooms created plus 2 cleared before gives (5,5).
					if (lc.roomToCreate.monstersToSpawn.x > 0) {
						newMonstersToSpawn = 0 + lc.roomsCreated.Count + lc.roomsClearedInPreviousGame;
						// A positive dev-console count replaces the derived count.
						if (hero.ui.devConsole.monstersToSpawn > 0) 
						{
							lc.roomToCreate.monstersToSpawn = new Vector2(hero.ui.devConsole.monstersToSpawn, hero.ui.devConsole.monstersToSpawn);
						}
						else {
							lc.roomToCreate.monstersToSpawn = new Vector2(newMonstersToSpawn, newMonstersToSpawn);
						}
					}
					// The room generates its own floor cells, which are copied into lc's new floor
					// list for the rest of the steps.
					lc.roomToCreate.CreateFloorVectors();
					foreach (Vector2 vector in lc.roomToCreate.floorVectors)
					{
						lc.floorVectors.Add(vector);
					}
					lc.UpdateRoomNameGUI();
				}
				// On the first room of a run the punisher's conversation is refreshed.
				if (lc.roomsCreated.Count == 1) {
					hero.ui.punisher.UpdateConversation();
				}
				// The zaerie-attack room stacks three extra rows above every floor cell and then
				// punches random holes.
				attackOfTheZaeries = lc.currentLevelContainer.GetComponent<LevelCreatorRoom>().prefab == LevelCreatorRoomPrefab.AttackOfTheZaeries;
				if (attackOfTheZaeries)
				{
					spawnZaeries = false;
					extraFloorVectors.Clear();
					// Cells are collected first and merged afterwards, because adding to
					// lc.floorVectors while iterating it would throw; duplicates are skipped on
					// merge.
					foreach (Vector2 vector in lc.floorVectors)
					{
						extraFloorVectors.Add(vector + new Vector2(0f, 1f));
						extraFloorVectors.Add(vector + new Vector2(0f, 2f));
						extraFloorVectors.Add(vector + new Vector2(0f, 3f));
					}
					foreach (Vector2 vector in extraFloorVectors)
					{
						if (!lc.floorVectors.Contains(vector))
						{
							lc.floorVectors.Add(vector);
						}
					}
					// Ten random cells are tried; a cell is removed only when every neighbour
					// offset checked around it is floor, so holes appear only where floor
					// surrounds them.
					for (var i = 0; i < 10; i++) 
					{
						attackOfTheZaeriesAreaVector = lc.floorVectors[Random.Range(0, lc.floorVectors.Count)];
						bool upRight = lc.floorVectors.Contains(attackOfTheZaeriesAreaVector + new Vector2(-1f, 1f));
						bool upCenter = lc.floorVectors.Contains(attackOfTheZaeriesAreaVector + new Vector2(0f, 1f));
						bool upLeft = lc.floorVectors.Contains(attackOfTheZaeriesAreaVector + new Vector2(1f, 1f));
						bool left = lc.floorVectors.Contains(attackOfTheZaeriesAreaVector + new Vector2(-1f, 0f));
						bool right = lc.floorVectors.Contains(attackOfTheZaeriesAreaVector + new Vector2(1f, 0f));
						bool downRight = lc.floorVectors.Contains(attackOfTheZaeriesAreaVector + new Vector2(-1f, -1f));
						bool downCenter = lc.floorVectors.Contains(attackOfTheZaeriesAreaVector + new Vector2(0f, -1f));
						bool downLeft = lc.floorVectors.Contains(attackOfTheZaeriesAreaVector + new Vector2(0f, 1f));
						if (upRight && upCenter && upLeft && left && right && downRight && downCenter && downLeft)
						{
							lc.floorVectors.Remove(attackOfTheZaeriesAreaVector);
						}
					}
				}
				step++;
				break;
			
			case 1:
				// A floor cell is spawnable when the cell directly below it is not floor, i.e. it
				// has ground under it. Example: (3,2) with no floor at (3,1) is spawnable, while
				// (3,3) above it is not.
				foreach (Vector2 vector in lc.floorVectors) 
				{
					if (!lc.floorVectors.Contains(vector + new Vector2(0, -1)))
					{
						lc.spawnableVectors.Add(vector);
					}
				}
				step++;
				break;
			
			case 2:
				if (lc.roomToCreate != null) 
				{
					// Heroes start on the leftmost spawnable cell.
					heroVector = lc.GetLeftMostSpawnableVector();
				}
				// Every hero is frozen (kinematic, zero velocity) at the same spot while the room
				// is built; step 10 makes them dynamic again.
				foreach (Hero eachHero in hero.ui.gameInfo.heroes) 
				{
					eachHero.thisRigidbody2D.isKinematic = true;
					eachHero.thisRigidbody2D.velocity = Vector2.zero;
					// Placed 0.25 units below the cell centre.
					eachHero.transform.position = (heroVector * lc.scale) - (Vector2)(new Vector3(0f, 0.25f));
				}
				hero.ui.cameraContainer.transform.position = hero.transform.position;
				// The hero's cell is taken out of the spawnable list so no required object or
				// monster lands on the heroes.
				lc.spawnableVectors.Remove(heroVector);
				// Cleared here so that only a Passage required object that links to the previous
				// room sets it again; step 10 moves the heroes onto it when set.
				lc.passageHeroIsEntering = null;
				step++;
				break;
			
			case 3:
				// *** REQUIRED OBJECTS ***
				if (lc.roomToCreate != null && lc.roomToCreate.requiredObjects.Count > 0) 
				{
					// Each required object of the room is handled by its tag; the order of the
					// list matters, since objects see the floor and passage cells added by earlier
					// ones.
					foreach (GameObject requiredObject in lc.roomToCreate.requiredObjects) {
						// With no spawnable cell left the object is skipped, even for layouts that
						// do not use the random cell.
						if (lc.spawnableVectors.Count == 0) {
							Debug.LogWarning("Can't spawn " + requiredObject.name);
							continue;
						}
						// A random spawnable cell is picked for every object; layouts that need a
						// fixed anchor replace it with the rightmost spawnable cell.
						spawnableVector = lc.spawnableVectors[Random.Range(0, lc.spawnableVectors.Count)];
						switch (requiredObject.tag) 
						{
							case "Shrine":
								// Shrines sit half a cell lower so they stand on the floor, like
								// chests.
								Shrine shrine = ((GameObject)Instantiate(requiredObject, (spawnableVector * lc.scale) - (Vector2)(new Vector3(0f, 1.5f)), Quaternion.identity)).GetComponent<Shrine>();
								shrine.transform.parent = lc.currentLevelContainer.transform;
								lc.spawnableVectors.Remove(spawnableVector);
								shrine.InitWithRandomStone();
								break;
							case "LevelUpStatue":
								bool statueIsNeeded = false;
								// A statue appears only if some hero has soul groups or at least
								// half of maxSouls; e.g. 5 souls with maxSouls 10 qualifies.
								// Without it the cell stays spawnable.
								foreach (Hero eachHero in hero.ui.gameInfo.heroes)
								{
									if (eachHero.soulGroups.Count > 0 || eachHero.souls >= eachHero.maxSouls * 0.5f)
									{
										statueIsNeeded = true;
										break;
									}
								}
								if (statueIsNeeded) 
								{
									LevelUpStatue levelUpStatue = ((GameObject)Instantiate(requiredObject, (spawnableVector * lc.scale) - (Vector2)(new Vector3(0f, 1.5f)), Quaternion.identity)).GetComponent<LevelUpStatue>();
									levelUpStatue.transform.parent = lc.currentLevelContainer.transform;
									lc.spawnableVectors.Remove(spawnableVector);
								}
								break;

							case "MerchantJailPlaceholder":
								// A jailed merchant needs at least two rooms across both games, at
								// least 100 coins, and no NoMerchants punishment.
								if (lc.roomsCreated.Count + lc.roomsClearedInPreviousGame >= 2 && hero.coins >= 100 && !hero.ui.punisher.finalPunishments.NoMerchants())
								{
									List<Vector2> leftMostVectors = new List<Vector2>();
									List<Vector2> validVectors = new List<Vector2>();
									// Collects floor cells whose right neighbour is not floor, the
									// candidate cells for cutting a two-cell cell into the rock on
									// the right.
									foreach (Vector2 floorVector in lc.floorVectors)
									{
										if (!lc.floorVectors.Contains(floorVector + new Vector2(1f, 0f)))
										{
											leftMostVectors.Add(floorVector);
										}
									}
									List<Vector2> vectorsWeNeedToHave = new List<Vector2>();
									// The seven cells around the cell pocket (columns +1 to +3)
									// must all be non-floor, so the jail is cut into solid rock
									// without breaking into another part of the room.
									foreach (Vector2 leftMostVector in leftMostVectors)
									{
										vectorsWeNeedToHave.Clear();
										vectorsWeNeedToHave.Add(leftMostVector + new Vector2(1f, 0f));
										vectorsWeNeedToHave.Add(leftMostVector + new Vector2(1f, 1f));
										vectorsWeNeedToHave.Add(leftMostVector + new Vector2(1f, -1f));
										vectorsWeNeedToHave.Add(leftMostVector + new Vector2(2f, 0f));
										vectorsWeNeedToHave.Add(leftMostVector + new Vector2(2f, 1f));
										vectorsWeNeedToHave.Add(leftMostVector + new Vector2(2f, -1f));
										vectorsWeNeedToHave.Add(leftMostVector + new Vector2(3f, 0f));
										bool isValid = true;
										foreach (Vector2 vectorWeNeedToHave in vectorsWeNeedToHave)
										{
											if (lc.floorVectors.Contains(vectorWeNeedToHave))
											{
												isValid = false;
												break;
											}
										}
										// Rows already used by an earlier right passage are
										// rejected.
										if (isValid && !rowsAdded.Contains((int)leftMostVector.y))
										{
											foreach (Vector2 passageFVector in lc.passageFloorVectors)
											{
												// Rows within 3 of any passage floor are rejected
												// too; a passage on row 5 blocks rows 2 to 8.
												if (passageFVector.y <= leftMostVector.y + 3f && passageFVector.y >= leftMostVector.y - 3f)
												{
													isValid = false;
													break;
												}
											}
											if (isValid)
											{
												validVectors.Add(leftMostVector);
											}
										}
									}
									if (validVectors.Count > 0)
									{
										Vector2 vector = validVectors[Random.Range(0, validVectors.Count)];
										// The two new cells are listed as passage floor and their
										// five surrounding cells as passage walls, which keeps
										// step 9 from putting traps on the jail's walls or poison
										// on its row.
										lc.floorVectors.Add(vector + new Vector2(1f, 0f));
										lc.floorVectors.Add(vector + new Vector2(2f, 0f));
										lc.passageFloorVectors.Add(vector + new Vector2(1f, 0f));
										lc.passageFloorVectors.Add(vector + new Vector2(2f, 0f));
										lc.passageWallVectors.Add(vector + new Vector2(1f, 1f));
										lc.passageWallVectors.Add(vector + new Vector2(1f, -1f));
										lc.passageWallVectors.Add(vector + new Vector2(2f, 1f));
										lc.passageWallVectors.Add(vector + new Vector2(2f, -1f));
										lc.passageWallVectors.Add(vector + new Vector2(3f, 0f));
										// A locked block on the first cell acts as the jail door,
										// with the merchant on the second cell behind it.
										lockedBlock = (GameObject)Instantiate(lc.lockedBlockPrefab, (vector + new Vector2(1f, 0f)) * lc.scale, Quaternion.identity);
										lockedBlock.name = "JailedMerchantDoor";
										lockedBlock.transform.parent = lc.currentLevelContainer.transform;
										GameObject merchant = (GameObject)Instantiate(lc.prefabMaster.wanderingMerchant, (vector + new Vector2(2f, 0f)) * lc.scale, Quaternion.identity);
										// Negating the x scale mirrors the merchant so it faces
										// left, toward the door and the room.
										Vector3 merchantScale = merchant.transform.localScale;
										merchantScale.x *= -1f;
										merchant.transform.localScale = merchantScale;
										merchant.transform.parent = lc.currentLevelContainer.transform;
										merchant.GetComponent<Merchant>().InitWithType(MerchantType.Jail, hero);
										// Step 7 hands the key for this door to a monster.
										needToCreateKeyForJailedMerchant = true;
										// The jail row is recorded in lc.pinwheelYs, as passages
										// record theirs.
										lc.pinwheelYs.Add((int)vector.y);
									}
								}
								break;
							case "TreasureShopPlaceholder":
								// Only the anchor cell is chosen and zaeries are disabled; nothing
								// is instantiated for this tag here.
								spawnableVector = lc.GetRightMostSpawnableVector();
								spawnZaeries = false;
								break;
							case "FinaleRoom":
								// The finale hall is built right of the rightmost spawnable cell:
								// a 3-cell corridor at row 0, then a 7 x 10 block at columns 4 to
								// 10, rows 0 to 9.
								spawnableVector = lc.GetRightMostSpawnableVector();		
								spawnZaeries = false;
								lc.floorVectors.Add(spawnableVector + new Vector2(1f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(2f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(3f, 0f));

							    // These locals are declared in this switch section, but switch
							    // sections share one scope, so KidnappingBossRoom below reuses
							    // them.
							    int x = 0;
							    int y = 0;

							    x = 4;
							    while (x <= 10)
								{
									y = 0;
									while (y <= 9)
									{
										lc.floorVectors.Add(spawnableVector + new Vector2(x, y));
										y++;
									}
									x++;
								}
								// Removed cells leave non-floor islands inside the hall: a 3-cell
								// platform at row 7 (columns 6 to 8) and single ledges at columns
								// 5 and 9 on rows 5, 3 and 1.
								lc.floorVectors.Remove(spawnableVector + new Vector2(6f, 7f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(7f, 7f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(8f, 7f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(5f, 5f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(9f, 5f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(5f, 3f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(9f, 3f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(5f, 1f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(9f, 1f));

								FinaleManager finaleManager = Instantiate(lc.prefabMaster.finaleManager).GetComponent<FinaleManager>();
								finaleManager.transform.parent = lc.currentLevelContainer.transform;
								finaleManager.hero = hero;
								// Each monster spawn point is the cell just above one of the six
								// single ledges.
								finaleManager.monsterSpawnPoints.Add(spawnableVector + new Vector2(5f, 6f));
								finaleManager.monsterSpawnPoints.Add(spawnableVector + new Vector2(9f, 6f));
								finaleManager.monsterSpawnPoints.Add(spawnableVector + new Vector2(5f, 4f));
								finaleManager.monsterSpawnPoints.Add(spawnableVector + new Vector2(9f, 4f));
								finaleManager.monsterSpawnPoints.Add(spawnableVector + new Vector2(5f, 2f));
								finaleManager.monsterSpawnPoints.Add(spawnableVector + new Vector2(9f, 2f));
								// Locks the corridor's last cell, between the room and the hall.
								GameObject doorBlock = (GameObject)Instantiate(lc.prefabMaster.lockedBlock, (spawnableVector + new Vector2(3f, 0f)) * lc.scale, Quaternion.identity);
								doorBlock.transform.parent = lc.currentLevelContainer.transform;
								
								// Row 10, just above the hall's top row, and the columns of the
								// corridor end and the central platform are kept free of poison
								// traps.
								poisonlessRows.Add((int)(spawnableVector.y + 10f));
								poisonlessCols.Add((int)(spawnableVector.x + 3f));
								poisonlessCols.Add((int)(spawnableVector.x + 3f + 3f));
								poisonlessCols.Add((int)(spawnableVector.x + 3f + 4f));
								poisonlessCols.Add((int)(spawnableVector.x + 3f + 5f));

								// The corridor columns, the platform columns and rows 0 and 10 are
								// recorded in lc's pinwheel lists.
								lc.pinwheelXs.Add((int)spawnableVector.x);
								lc.pinwheelXs.Add((int)(spawnableVector.x + 1f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 2f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 3f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 3f + 3f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 3f + 4f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 3f + 5f));
								lc.pinwheelYs.Add((int)spawnableVector.y);
								lc.pinwheelYs.Add((int)(spawnableVector.y + 10f));

								FinaleCC finaleCutsceneController = Instantiate(lc.prefabMaster.finaleCutsceneController).GetComponent<FinaleCC>();
								finaleCutsceneController.transform.parent = lc.currentLevelContainer.transform;

								// The quest giver stands at (7,8) on the central platform with its
								// conversation hidden; the finale trigger is switched on and the x
								// scale set to -1 so it faces left.
								QuestGiver finaleLadyT = ((GameObject)Instantiate(lc.prefabMaster.questGiver, (spawnableVector + new Vector2(7f, 8f)) * lc.scale, Quaternion.identity)).GetComponent<QuestGiver>();
								finaleLadyT.conversation.gameObject.SetActive(false);
								finaleLadyT.transform.parent = lc.currentLevelContainer.transform;
								finaleLadyT.finaleTrigger.SetActive(true);
								finaleLadyT.GetComponent<ObjectAlwaysFacesHero>().enabled = false;
								Vector3 finaleLadyTScale = finaleLadyT.transform.localScale;
								finaleLadyTScale.x = -1f;
								finaleLadyT.transform.localScale = finaleLadyTScale;
								finaleLadyT.Init(hero);

								// The old man stands beside her at (6,8); both are handed to the
								// finale cutscene controller.
								OldMan1 oldManSwayze = ((GameObject)Instantiate(lc.oldMan1Prefab, (spawnableVector + new Vector2(6f, 8f)) * lc.scale, Quaternion.identity)).GetComponent<OldMan1>();
								oldManSwayze.conversation.gameObject.SetActive(false);
								finaleCutsceneController.oldMan = oldManSwayze;
								oldManSwayze.transform.parent = lc.currentLevelContainer.transform;
								oldManSwayze.GetComponent<ObjectAlwaysFacesHero>().enabled = false;
								oldManSwayze.Init(hero);
								finaleCutsceneController.ladyT = finaleLadyT;
								break;
							
							case "KidnappingBossRoom":
								// Builds the boss arena right of the rightmost spawnable cell: a 7
								// x 2 corridor (columns 1 to 7, rows 0 and 1), a 2-wide shaft up
								// (columns 4 and 5, rows 2 to 4), and a 10 x 7 chamber (columns 4
								// to 13, rows 5 to 11).
								spawnableVector = lc.GetRightMostSpawnableVector();		
								spawnZaeries = false;
								x = 1;
								while (x <= 7)
								{
									y = 0;
									while (y <= 1)
									{
										lc.floorVectors.Add(spawnableVector + new Vector2(x, y));
										y++;
									}
									x++;
								}
								x = 4;
								while (x <= 5)
								{
									y = 2;
									while (y <= 4)
									{
										lc.floorVectors.Add(spawnableVector + new Vector2(x, y));
										y++;
									}
									x++;
								}
								x = 4;
								while (x <= 13)
								{
									y = 5;
									while (y <= 11)
									{
										lc.floorVectors.Add(spawnableVector + new Vector2(x, y));
										y++;
									}
									x++;
								}
								// Two 2-cell platforms are cut into row 7 of the chamber at
								// columns 6 and 7 and columns 10 and 11.
								lc.floorVectors.Remove(spawnableVector + new Vector2(6f, 7f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(7f, 7f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(10f, 7f));
								lc.floorVectors.Remove(spawnableVector + new Vector2(11f, 7f));

							    // Row 8, above the platforms, and the platform columns are kept
							    // free of poison; the six columns from 6 to 11 and row 8 go into
							    // the pinwheel lists.
							    poisonlessRows.Add((int)(spawnableVector.y + 8f));
								poisonlessCols.Add((int)(spawnableVector.x + 6f));
								poisonlessCols.Add((int)(spawnableVector.x + 7f));
								poisonlessCols.Add((int)(spawnableVector.x + 10f));
								poisonlessCols.Add((int)(spawnableVector.x + 11f));

								lc.pinwheelXs.Add((int)(spawnableVector.x + 6f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 7f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 8f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 9f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 10f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 11f));
								lc.pinwheelYs.Add((int)(spawnableVector.y + 8f));

								// The cage hangs near the chamber ceiling, centred at (8.5, 11.5)
								// and nudged slightly down.
								humanCage = (GameObject)Instantiate(lc.prefabMaster.humanCage, ((spawnableVector + new Vector2(8.5f, 11.5f)) * lc.scale) - (Vector2)(new Vector3(0f, 0.16137f)), Quaternion.identity);
								humanCage.transform.parent = lc.currentLevelContainer.transform;
								// The rhino cat stands on the right platform, mirrored to face
								// left, with its facing logic and conversation collider off.
								mrBigguns = (GameObject)Instantiate(lc.prefabMaster.rhinoCat, (spawnableVector + new Vector2(10.75f, 8f)) * lc.scale, Quaternion.identity);
								mrBigguns.transform.parent = lc.currentLevelContainer.transform;
								Vector3 mrBigScale = mrBigguns.transform.localScale;
								mrBigScale.x *= -1f; 
								mrBigguns.transform.localScale = mrBigScale;
								mrBigguns.GetComponent<ObjectAlwaysFacesHero>().enabled = false;
								mrBigguns.GetComponent<RhinoCat>().conversation.GetComponent<CircleCollider2D>().enabled = false;
								mrBigguns.GetComponent<RhinoCat>().Init(hero);
								// The exclamation mark is attached to the rhino cat and given its
								// TalkingPoint child; switching it off and on again re-runs its
								// enable logic with that reference set.
								ExclamationMark exclamationMark = Instantiate(lc.prefabMaster.exclamationMark).GetComponent<ExclamationMark>();
								exclamationMark.transform.parent = mrBigguns.transform;
								exclamationMark.talkingPoint = mrBigguns.transform.Find("TalkingPoint").GetComponent<TalkingPoint>();
								exclamationMark.gameObject.SetActive(false);
								exclamationMark.gameObject.SetActive(true);

								// A leaper's gibs lie on the right platform; they are shown only
								// when blood is allowed.
								leaperGibs = (GameObject)Instantiate(lc.prefabMaster.leaper.GetComponent<Monster>().gibs, (spawnableVector + new Vector2(10f, 7.8f)) * lc.scale, Quaternion.identity);
								leaperGibs.GetComponent<GibContainer>().hero = hero;
								if (SettingsManager.Global.savedSettings.allowBlood) leaperGibs.gameObject.SetActive(true);
								// Removing GibContainer keeps the pieces as scenery; Unity
								// destroys it at the end of the frame, after the assignments
								// above.
								Destroy(leaperGibs.GetComponent<GibContainer>());
								leaperGibs.transform.parent = lc.currentLevelContainer.transform;
								// One splat at the gibs and four scattered within a few units
								// around them.
								hero.ui.prefabMaster.CreateBloodSplat(leaperGibs.transform.position);
								hero.ui.prefabMaster.CreateBloodSplat(leaperGibs.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-2f, 0f)));
								hero.ui.prefabMaster.CreateBloodSplat(leaperGibs.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-2f, 0f)));
								hero.ui.prefabMaster.CreateBloodSplat(leaperGibs.transform.position + new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f)));
								hero.ui.prefabMaster.CreateBloodSplat(leaperGibs.transform.position + new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f)));
								// The quest giver is placed inside the cage's TheCage child at a
								// fixed local offset; its rigidbody, body collider and
								// conversation collider are removed or disabled so she stays
								// inside the cage.
								ladyT = (GameObject)Instantiate(lc.prefabMaster.questGiver);
								ladyT.GetComponent<QuestGiver>().Init(hero);
								Destroy(ladyT.GetComponent<Rigidbody2D>());
								ladyT.GetComponent<BoxCollider2D>().enabled = false;
								ladyT.GetComponent<ObjectAlwaysFacesHero>().requireLineOfSight = false;
								ladyT.transform.parent = humanCage.transform.Find("TheCage");
								ladyT.transform.localPosition = new Vector3(0f, -0.22f, 0f);
								ladyT.transform.localRotation = Quaternion.identity;
								ladyT.GetComponent<QuestGiver>().conversation.GetComponent<CircleCollider2D>().enabled = false;
								// Where she lands on leaving the cage: above the left platform at
								// (6.5, 8).
								ladyT.GetComponent<QuestGiver>().cageEscapeLandingPosition = (spawnableVector + new Vector2(6.5f, 8f)) * lc.scale;
								// The cutscene controller gets every object built above; its
								// trigger sits at (10.5, 7.5), by the rhino cat.
								goGetLaxativeFromTownCC = Instantiate(lc.prefabMaster.goGetLaxativeFromTownCC.gameObject).GetComponent<GoGetLaxativeFromTownCC>();
								goGetLaxativeFromTownCC.transform.parent = lc.currentLevelContainer.transform;
								goGetLaxativeFromTownCC.ladyT = ladyT.GetComponent<QuestGiver>();
								goGetLaxativeFromTownCC.mrBigguns = mrBigguns.GetComponent<RhinoCat>();
								goGetLaxativeFromTownCC.humanCage = humanCage;
								goGetLaxativeFromTownCC.leaperGibs = leaperGibs;
								goGetLaxativeFromTownCC.exclamationMark = exclamationMark;
								goGetLaxativeFromTownCC.trigger.transform.position = (spawnableVector + new Vector2(10.5f, 7.5f)) * lc.scale;

								// One boss-locked chest per hero, lined up leftward from column 12
								// of the chamber.
								if (!hero.ui.punisher.finalPunishments.NoTreasureChests()) 
								{
									TreasureChest treasureChest = null;
									Vector2 chestPosition = Vector2.zero;
									int i = 0;
									for (i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
									{
										// The 1.5 is subtracted before scaling, so it is 1.5
										// cells: for i = 0, (12, 4.5) × 3 gives y 13.5, the bottom
										// edge of row 5, the chamber floor.
										chestPosition = ((spawnableVector + new Vector2(12 - i, 6f)) - new Vector2(0f, 1.5f)) * lc.scale;
										treasureChest = ((GameObject)Instantiate(lc.prefabMaster.treasureChest, chestPosition, Quaternion.identity)).GetComponent<TreasureChest>();
										treasureChest.transform.parent = lc.currentLevelContainer.transform;
										treasureChest.lockedByBoss = true;
										treasureChest.Init(hero);
									}
								}
								// Only the anchor cell is taken from the spawnable list; the new
								// arena cells were never in it.
								lc.spawnableVectors.Remove(spawnableVector);
								break;

							case "KidnappingScene":
								// A 3-cell ledge right of the rightmost spawnable cell holds the
								// quest giver at +2, turned toward a point 10 units left, with the
								// rhino cat 1.5 units right of +1.
								spawnableVector = lc.GetRightMostSpawnableVector();
								lc.floorVectors.Add(spawnableVector + new Vector2(1f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(2f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(3f, 0f));
								ladyT = (GameObject)Instantiate(lc.prefabMaster.questGiver, (spawnableVector + new Vector2(2f, 0f)) * lc.scale, Quaternion.identity);
								ladyT.transform.parent = lc.currentLevelContainer.transform;
								ladyT.GetComponent<ObjectIsFlipping>().FlipTowardsX(ladyT.transform.position.x - 10f);
								ladyT.GetComponent<QuestGiver>().Init(hero);
								mrBigguns = (GameObject)Instantiate(lc.prefabMaster.rhinoCat, ((spawnableVector + new Vector2(1f, 0f)) * lc.scale) + (Vector2)(new Vector3(1.5f, 0f)), Quaternion.identity);
								mrBigguns.transform.parent = lc.currentLevelContainer.transform;
								mrBigguns.GetComponent<RhinoCat>().Init(hero);

								kidnapping = Instantiate(lc.prefabMaster.kidnappingCutsceneController).GetComponent<Kidnapping>();
								kidnapping.transform.parent = lc.currentLevelContainer.transform;
								// The kidnapping trigger is moved onto the quest giver, so it
								// follows her.
								kidnapping.trigger.transform.parent = ladyT.transform;
								kidnapping.trigger.transform.localPosition = Vector3.zero;
								kidnapping.ladyT = ladyT.GetComponent<NPC>();
								kidnapping.mrBigguns = mrBigguns.GetComponent<RhinoCat>();
								// The home town stops showing these two characters once the
								// kidnapping scene is built.
								hero.ui.homeTownManager.showLadyT = false;
								hero.ui.homeTownManager.showMrBigguns = false;
								
								lc.spawnableVectors.Remove(spawnableVector);
								break;

							case "ElevatorShaft":
								// The shaft hangs right of the rightmost spawnable cell: an entry
								// cell at (1,0), a top row at (2..4, 1), and three columns (2 to
								// 4) from row 0 down to row -19.
								spawnableVector = lc.GetRightMostSpawnableVector();
								lc.floorVectors.Add(spawnableVector + new Vector2(2f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(3f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(4f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(1f, 0f));
								shaftRow = 0;
								while (shaftRow > -20)
								{
									lc.floorVectors.Add(spawnableVector + new Vector2(2f, shaftRow));
									lc.floorVectors.Add(spawnableVector + new Vector2(3f, shaftRow));
									lc.floorVectors.Add(spawnableVector + new Vector2(4f, shaftRow));
									shaftRow--;
								}
								
								// The elevator car starts at (3,-1) raised by 1 unit, inside the
								// shaft near the top.
								elevator = ((GameObject)Instantiate(lc.prefabMaster.elevator, (spawnableVector + new Vector2(3f, -1f)) * lc.scale + (Vector2)(new Vector3(0f, 1f)), Quaternion.identity)).GetComponent<Elevator>();
								elevator.transform.parent = lc.currentLevelContainer.transform;
								
								// The top door sits at the entry cell, offset 1.222 units right
								// and rotated 270 degrees, and starts open.
								elevatorDoor = ((GameObject)Instantiate(lc.prefabMaster.elevatorDoor, (spawnableVector + new Vector2(1f, 0f)) * lc.scale + (Vector2)(new Vector3(1.222f, 0f)), Quaternion.identity)).GetComponent<ElevatorDoor>();
								Vector3 elevatorRotation = elevatorDoor.transform.localEulerAngles;
								elevatorRotation.z = 270f;
								elevatorDoor.transform.localEulerAngles = elevatorRotation;
								elevatorDoor.transform.parent = lc.currentLevelContainer.transform;
								elevatorDoor.InitOpen();
								elevator.topDoor = elevatorDoor;
								
								// The bottom door at (5,-18) mirrors the top offset with -1.222
								// and starts closed.
								elevatorDoor = ((GameObject)Instantiate(lc.prefabMaster.elevatorDoor, (spawnableVector + new Vector2(5f, -18f)) * lc.scale + (Vector2)(new Vector3(-1.222f, 0f)), Quaternion.identity)).GetComponent<ElevatorDoor>();
								Vector3 elevatorRotation2 = elevatorDoor.transform.localEulerAngles;
								elevatorRotation2.z = 270f;
								elevatorDoor.transform.localEulerAngles = elevatorRotation2;
								elevatorDoor.transform.parent = lc.currentLevelContainer.transform;
								elevatorDoor.InitClosed();
								elevator.bottomDoor = elevatorDoor;

								// The bottom exit becomes a floor cell and the anchor for a right
								// passage; a Passage processed after this object builds there
								// instead of at the rightmost floor.
								elevatorPassageVector = spawnableVector + new Vector2(5f, -18f);
								lc.floorVectors.Add(elevatorPassageVector);

								hasElevatorPassageVector = true;

								lc.spawnableVectors.Remove(spawnableVector);
								break;

							case "JazzaLair":
								// The boss is created at the randomly picked cell + 5 with its
								// stats; its position is replaced by a random waypoint once the
								// lair exists.
								jazza = ((GameObject)Instantiate(lc.prefabMaster.jazza, (spawnableVector + new Vector2(5f, 0f)) * lc.scale, Quaternion.identity)).GetComponent<Jazza>();
								jazza.hero = hero;
								jazza.transform.parent = lc.currentLevelContainer.transform;
								jazza.baseDamage = lc.jazzaStats.damage;
								// Health scales with the number of heroes: a stat of 100 with two
								// heroes gives 200.
								jazza.maxHealth = lc.jazzaStats.health * hero.ui.gameInfo.heroes.Count;
								jazza.health = jazza.maxHealth;

								// The lair is built right of the rightmost spawnable cell; column
								// 1, row 0 touches that cell and joins the lair to the room.
								spawnableVector = lc.GetRightMostSpawnableVector();
								// The lair is a rounded blob ten rows high: row 5 and row -4 span
								// columns 4 to 7, rows 3–4 and -2 to -3 span 2 to 9, and rows -1
								// to 2 span 1 to 10.
								col = 4;
								while (col < 8)
								{
									lc.floorVectors.Add(spawnableVector + new Vector2(col, 5f));
									col++;
								}
								col = 2;
								while (col < 10)
								{
									row = 3;
									while (row < 5)
									{
										lc.floorVectors.Add(spawnableVector + new Vector2(col, row));
										// Jazza waypoints are added in the inner cells: columns 4
										// to 7 on the narrow rows, columns 2 to 9 in the middle
										// band, plus columns 3 and 8 on the first row of each
										// narrow band.
										if (col >= 4 && col <= 7)
										{
											jazza.CreateWaypointAtPosition((spawnableVector + new Vector2(col, row)) * lc.scale);
											if (row == 3 && col == 4)
											{
												jazza.CreateWaypointAtPosition((spawnableVector + new Vector2(col - 1, row)) * lc.scale);
											}
											else if (row == 3 && col == 7)
											{
												jazza.CreateWaypointAtPosition((spawnableVector + new Vector2(col + 1, row)) * lc.scale);
											}
										}
										row++;
									}
									col++;
								}
								col = 1;
								while (col < 11)
								{
									row = -1;
									while (row < 3)
									{
										lc.floorVectors.Add(spawnableVector + new Vector2(col, row));
										if (col >= 2 && col <= 9)
										{
											jazza.CreateWaypointAtPosition((spawnableVector + new Vector2(col, row)) * lc.scale);	
										}
										row++;
									}
									col++;
								}
								col = 2;
								while (col < 10)
								{
									row = -2;
									while (row > -4)
									{
										lc.floorVectors.Add(spawnableVector + new Vector2(col, row));
										if (col >= 4 && col <= 7)
										{
											jazza.CreateWaypointAtPosition((spawnableVector + new Vector2(col, row)) * lc.scale);
											if (row == -2 && col == 4)
											{
												jazza.CreateWaypointAtPosition((spawnableVector + new Vector2(col - 1, row)) * lc.scale);
											}
											else if (row == -2 && col == 7)
											{
												jazza.CreateWaypointAtPosition((spawnableVector + new Vector2(col + 1, row)) * lc.scale);
											}
										}
										row--;
									}
									col++;
								}
								col = 4;
								while (col < 8)
								{
									lc.floorVectors.Add(spawnableVector + new Vector2(col, -4f));
									col++;
								}

								// Chests are centred on x 5.5, the lair's middle column; hero
								// counts outside 1 to 4 match no case here and get no chests.
								if (!hero.ui.punisher.finalPunishments.NoTreasureChests()) 
								{
									TreasureChest treasureChest = null;
									Vector2 chestPosition = Vector2.zero;
									switch (hero.ui.gameInfo.heroes.Count) 
									{
										case 1:
											// (-3 - 1.5) × 3 gives y -13.5, the bottom edge of row
											// -4, the lair floor.
											chestPosition = ((spawnableVector + new Vector2(5.5f, -3f)) - new Vector2(0f, 1.5f)) * lc.scale;
											treasureChest = ((GameObject)Instantiate(lc.prefabMaster.treasureChest, chestPosition, Quaternion.identity)).GetComponent<TreasureChest>();
											treasureChest.transform.parent = lc.currentLevelContainer.transform;
											treasureChest.lockedByBoss = true;
											jazza.treasureChests.Add(treasureChest);
											treasureChest.Init(hero);
											break;
										case 2:
											for (int i = 0; i < 2; i++)
											{
												chestPosition = ((spawnableVector + new Vector2(5 + i, -3f)) - new Vector2(0f, 1.5f)) * lc.scale;
												treasureChest = ((GameObject)Instantiate(lc.prefabMaster.treasureChest, chestPosition, Quaternion.identity)).GetComponent<TreasureChest>();
												treasureChest.transform.parent = lc.currentLevelContainer.transform;
												treasureChest.lockedByBoss = true;
												jazza.treasureChests.Add(treasureChest);
												treasureChest.Init(hero);
											}
											break;
										case 3:
											for (int i = 0; i < 3; i++)
											{
												chestPosition = ((spawnableVector + new Vector2(4.5f + i, -3f)) - new Vector2(0f, 1.5f)) * lc.scale;
												treasureChest = ((GameObject)Instantiate(lc.prefabMaster.treasureChest, chestPosition, Quaternion.identity)).GetComponent<TreasureChest>();
												treasureChest.transform.parent = lc.currentLevelContainer.transform;
												treasureChest.lockedByBoss = true;
												jazza.treasureChests.Add(treasureChest);
												treasureChest.Init(hero);
											}
											break;
										case 4:
											for (int i = 0; i < 4; i++)
											{
												chestPosition = ((spawnableVector + new Vector2(4 + i, -3f)) - new Vector2(0f, 1.5f)) * lc.scale;
												treasureChest = ((GameObject)Instantiate(lc.prefabMaster.treasureChest, chestPosition, Quaternion.identity)).GetComponent<TreasureChest>();
												treasureChest.transform.parent = lc.currentLevelContainer.transform;
												treasureChest.lockedByBoss = true;
												jazza.treasureChests.Add(treasureChest);
												treasureChest.Init(hero);
											}
											break;
									}
								}

								// Background and lights sit at (5.5, 0.5), the centre of the
								// lair's columns 1–10 and rows -4 to 5; the background gets a
								// random spin.
								jazzaLairBackground = (GameObject)Instantiate(lc.prefabMaster.jazzaLairBackground, (spawnableVector + new Vector2(5.5f, 0.5f)) * lc.scale, Quaternion.identity);
								Vector3 bgRotation = jazzaLairBackground.transform.localEulerAngles;
								bgRotation.z = Random.Range(0f, 360f);
								jazzaLairBackground.transform.localEulerAngles = bgRotation;
								jazzaLairBackground.transform.parent = lc.currentLevelContainer.transform;
								jazzaLairLights = (GameObject)Instantiate(lc.prefabMaster.jazzaLairLights, (spawnableVector + new Vector2(5.5f, 0.5f)) * lc.scale, Quaternion.identity);
								jazzaLairLights.transform.parent = lc.currentLevelContainer.transform;
								// The boss starts on a random waypoint, and SetNewTargetPosition
								// picks its first destination.
								jazza.transform.position = jazza.waypoints[Random.Range(0, jazza.waypoints.Count)].transform.position;
								jazza.SetNewTargetPosition();
								lc.spawnableVectors.Remove(spawnableVector);
								break;	

							case "TreasureChest":
								if (!hero.ui.punisher.finalPunishments.NoTreasureChests()) 
								{
									// A chest appears if at least 3 rooms have been played across
									// both games and the previous room had none, or at least 2 and
									// a 66.6% roll passes.
									if ((lc.roomsCreated.Count + lc.roomsClearedInPreviousGame >= 3 && !lc.roomsCreated[lc.roomsCreated.Count - 1].containsATreasureChest) || (lc.roomsCreated.Count + lc.roomsClearedInPreviousGame >= 2 && Random.Range(0f, 1f) <= 0.666f))
									{
										treasureChest = ((GameObject)Instantiate(requiredObject, (spawnableVector * lc.scale) - (Vector2)(new Vector3(0f, 1.5f)), Quaternion.identity)).GetComponent<TreasureChest>();
										treasureChest.Init(hero);
										treasureChest.transform.parent = lc.currentLevelContainer.transform;
										lc.spawnableVectors.Remove(spawnableVector);
										// When the left cell is open and the right is floor, the
										// chest sprites are mirrored to face the room's open side.
										if (!lc.floorVectors.Contains(spawnableVector - new Vector2(1f, 0f)) && lc.floorVectors.Contains(spawnableVector + new Vector2(1f, 0f)))
										{
											Vector3 treasureChestScale = treasureChest.sprites.transform.localScale;
											treasureChestScale.x *= -1f;
											treasureChest.sprites.transform.localScale = treasureChestScale;
										}
									}
								}
								break;
							
							case "VialsArea":
								// Builds the home area around the topmost floor cell; every offset
								// below is relative to it.
								topMostFloorVector = lc.GetTopMostFloorVector();
								// A column of three cells rises from the top cell, turning right
								// along row 3 to hold the old man at (2,3) facing left.
								lc.floorVectors.Add(topMostFloorVector + new Vector2(0f, 1f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(0f, 2f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(0f, 3f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(1f, 3f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(2f, 3f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(3f, 3f));
								oldMan = ((GameObject)Instantiate(lc.oldMan1Prefab, (topMostFloorVector + new Vector2(2f, 3f)) * lc.scale, Quaternion.identity)).GetComponent<OldMan1>();
								oldMan.Init(hero);
								oldMan.transform.parent = lc.currentLevelContainer.transform;
								Vector3 oldManScale = oldMan.transform.localScale;
								oldManScale.x = -1f;
								oldMan.transform.localScale = oldManScale;

								// A locked Soul Door at (3,3) with its interaction trigger off and
								// a desaturated sprite, raised 2.66 units.
								lockedBlock = (GameObject)Instantiate(lc.lockedBlockPrefab, (topMostFloorVector + new Vector2(3f, 3f)) * lc.scale, Quaternion.identity);
								lockedBlock.name = "Soul Door";
								lockedBlock.transform.parent = lc.currentLevelContainer.transform;
								lockedBlock.transform.Find("InteractionTrigger").gameObject.GetComponent<BoxCollider2D>().enabled = false;
								Vector3 lockedBlockScale = lockedBlock.transform.localScale;
								lockedBlockScale.x *= 1f;
								lockedBlock.transform.localScale = lockedBlockScale;
								lockedBlock.GetComponent<SpriteRenderer>().sprite = lc.lockedDoorDesaturatedSprite;
								Vector3 lockedBlockPosition = lockedBlock.transform.position;
								lockedBlockPosition.y += 2.66f;
								lockedBlock.transform.position = lockedBlockPosition;

								// Row 3 extends right to (4,3) for the level-up statue and left to
								// (-2,3) for the challenge keeper.
								lc.floorVectors.Add(topMostFloorVector + new Vector2(4f, 3f));
								LevelUpStatue homeLevelUpStatue = ((GameObject)Instantiate(hero.ui.prefabMaster.levelUpStatue, (topMostFloorVector + new Vector2(4f, 3f)) * lc.scale - new Vector2(0f, 1.5f), Quaternion.identity)).GetComponent<LevelUpStatue>();
								homeLevelUpStatue.transform.parent = lc.currentLevelContainer.transform;
								
								lc.floorVectors.Add(topMostFloorVector + new Vector2(-1f, 3f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(-2f, 3f));
								challengeKeeper = ((GameObject)Instantiate(hero.ui.prefabMaster.challengeKeeper, (topMostFloorVector + new Vector2(-2f, 3f)) * lc.scale - new Vector2(0f, 1.5f), Quaternion.identity)).GetComponent<ChallengeKeeper>();
								challengeKeeper.transform.parent = lc.currentLevelContainer.transform;

								// The column continues up to row 5, whose row holds the cat lady
								// at (2,5) and her kitten basket at (3,5).
								lc.floorVectors.Add(topMostFloorVector + new Vector2(0f, 4f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(0f, 5f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(1f, 5f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(2f, 5f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(3f, 5f));
								catLady = ((GameObject)Instantiate(lc.prefabMaster.catLady, (topMostFloorVector + new Vector2(2f, 5f)) * lc.scale + new Vector2(0f, 0f), Quaternion.identity)).GetComponent<CatLady>();
								catLady.hero = hero;
								catLady.transform.parent = lc.currentLevelContainer.transform;
								basket = ((GameObject)Instantiate(lc.prefabMaster.pixelKittenBasket, (topMostFloorVector + new Vector2(3f, 5f)) * lc.scale - new Vector2(0f, 1.5f), Quaternion.identity)).GetComponent<PixelKittenBasket>();
								basket.transform.parent = lc.currentLevelContainer.transform;
								basket.Init(hero);
								catLady.basket = basket;
								// A 7 x 3 block of cells (columns -3 to 3, rows -1 to 1) surrounds
								// the top cell.
								for (int i = -3; i <= 3; i++)
								{
									for (int j = -1; j <= 1; j++)
									{
										lc.floorVectors.Add(topMostFloorVector + new Vector2(i, j));
									}
								}
								// Two bottom corners and three middle cells of row 0 are removed
								// again.
								lc.floorVectors.Remove(topMostFloorVector + new Vector2(-3f, -1f));
								lc.floorVectors.Remove(topMostFloorVector + new Vector2(3f, -1f));
								lc.floorVectors.Remove(topMostFloorVector + new Vector2(-1f, 0f));
								// (0,0) is both the original top cell and a cell the loop just
								// added; List.Remove drops one entry per call, so it is removed
								// twice.
								lc.floorVectors.Remove(topMostFloorVector + new Vector2(-0f, 0f));
								lc.floorVectors.Remove(topMostFloorVector + new Vector2(-0f, 0f));
								lc.floorVectors.Remove(topMostFloorVector + new Vector2(1f, 0f));
								// Cells (2..4, 0) are made spawnable directly, because step 1
								// already ran before this layout added them.
								lc.spawnableVectors.Add(topMostFloorVector + new Vector2(2f, 0f));
								lc.spawnableVectors.Add(topMostFloorVector + new Vector2(3f, 0f));
								lc.spawnableVectors.Add(topMostFloorVector + new Vector2(4f, 0f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(4f, 0f));

								// The home waypoint sits at (0,1), above the removed middle cells.
								Vector2 waypointVector = topMostFloorVector + new Vector2(0f, 1f);
								Waypoint homeWaypoint = ((GameObject)Instantiate(lc.prefabMaster.waypoint, (waypointVector) * lc.scale, Quaternion.identity)).GetComponent<Waypoint>();
								InitWaypoint(homeWaypoint, waypointVector);
								
								// A small key sits at (-1,1) with rotation frozen, kept flat and
								// silenced.
								GameObject homeSmallKey = (GameObject)Instantiate(lc.prefabMaster.smallKey, ((topMostFloorVector + new Vector2(-1f, 1f)) * lc.scale) - new Vector2(0f, 1.1225f), Quaternion.identity);
								homeSmallKey.GetComponent<SmallKey>().Init(hero);
								homeSmallKey.transform.parent = lc.currentLevelContainer.transform;
								homeSmallKey.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
								Vector3 smallKeyRotation = homeSmallKey.transform.localEulerAngles;
								smallKeyRotation.z = 0f;
								homeSmallKey.transform.localEulerAngles = smallKeyRotation;
								homeSmallKey.GetComponent<AudioSource>().volume = 0f;

								// The home quest giver at (1,1) faces right and is registered with
								// the home town manager.
								QuestGiver homeLadyT = ((GameObject)Instantiate(lc.prefabMaster.questGiver, (topMostFloorVector + new Vector2(1f, 1f)) * lc.scale, Quaternion.identity)).GetComponent<QuestGiver>();
								homeLadyT.Init(hero);
								homeLadyT.transform.parent = lc.currentLevelContainer.transform;
								Vector3 ladyTScale = homeLadyT.transform.localScale;
								ladyTScale.x = 1f;
								homeLadyT.transform.localScale = ladyTScale;
								hero.ui.homeTownManager.ladyT = homeLadyT;
																
								GameObject vsyncTerminal = null;
								// Desktop builds get a vsync terminal at (0,-1), and the punisher
								// then moves one cell right to (1,-1).
								if (GameObject.FindWithTag("IS_DESKTOP"))
								{
									vsyncTerminal = (GameObject)Instantiate(lc.prefabMaster.vsyncTerminal, (topMostFloorVector + new Vector2(0f, -1f)) * lc.scale, Quaternion.identity);
									vsyncTerminal.transform.parent = lc.currentLevelContainer.transform;
								}

								Punisher punisher = ((GameObject)Instantiate(lc.prefabMaster.punisher, (topMostFloorVector + new Vector2(vsyncTerminal ? 1f : 0f, -1f)) * lc.scale, Quaternion.identity)).GetComponent<Punisher>();
								punisher.transform.parent = lc.currentLevelContainer.transform;
								// The punisher instance replaces hero.ui.punisher, which other
								// required objects consult for final punishments.
								hero.ui.punisher = punisher;
								punisher.Init(hero);
								if (GameObject.FindWithTag("SHOW_VERSIONIA") && !GameObject.FindWithTag("IS_STEAM"))
								{
									GameObject versionia = (GameObject)Instantiate(lc.prefabMaster.versionia, (topMostFloorVector + new Vector2(-1f, -1f)) * lc.scale, Quaternion.identity);
									versionia.transform.parent = lc.currentLevelContainer.transform;
								}

								// The rhino cat is skipped only during the shield challenge.
								if (ChallengeManager.Get().currentChallenge.type != ChallengeType.ShieldChallenge)
								{
									RhinoCat homeMrBigguns = ((GameObject)Instantiate(lc.prefabMaster.mrBigguns, (topMostFloorVector + new Vector2(-2f, -1f)) * lc.scale, Quaternion.identity)).GetComponent<RhinoCat>();
									homeMrBigguns.transform.parent = lc.currentLevelContainer.transform;
									Vector3 homeMrBigScale = homeMrBigguns.transform.localScale;
									homeMrBigScale.x *= -1f;
									homeMrBigguns.transform.localScale = homeMrBigScale;
									hero.ui.homeTownManager.mrBigguns = homeMrBigguns;
									homeMrBigguns.Init(hero);
								}
								
								// The home merchant at (2,-1) faces left and is stored as the
								// hero's home town merchant.
								GameObject homesteadMerchant = (GameObject)Instantiate(lc.prefabMaster.wanderingMerchant, (topMostFloorVector + new Vector2(2f, -1f)) * lc.scale, Quaternion.identity);
								homesteadMerchant.transform.parent = lc.currentLevelContainer.transform;
								Vector3 homesteadMerchantScale = homesteadMerchant.transform.localScale;
								homesteadMerchantScale.x = -1f;
								homesteadMerchant.transform.localScale = homesteadMerchantScale;
								homesteadMerchant.GetComponent<Merchant>().InitWithType(MerchantType.Home, hero);
								hero.homeTownMerchant = homesteadMerchant.GetComponent<Merchant>();

								// A locked block at (4,0) and cells (4,0) and (5,0) open the home
								// area toward the right.
								GameObject homeDoorBlock = (GameObject)Instantiate(lc.prefabMaster.lockedBlock, (topMostFloorVector + new Vector2(4f, 0f)) * lc.scale, Quaternion.identity);
								homeDoorBlock.transform.parent = lc.currentLevelContainer.transform;
								lc.floorVectors.Add(topMostFloorVector + new Vector2(4f, 0f));
								lc.floorVectors.Add(topMostFloorVector + new Vector2(5f, 0f));

								// The guard stands far below at (9,-18); when blood is allowed, a
								// random soldier's gibs lie beside it at (9.75,-18) and the guard
								// faces them.
								GameObject guard = (GameObject)Instantiate(lc.prefabMaster.guard, (topMostFloorVector + new Vector2(9f, -18f)) * lc.scale, Quaternion.identity);
								guard.transform.parent = lc.currentLevelContainer.transform;

								if (SettingsManager.Global.savedSettings.allowBlood) 
								{
									GibContainer bloodySoldier = lc.prefabMaster.commonGibContainers[Random.Range(0, lc.prefabMaster.commonGibContainers.Count)];
									bloodySoldier = ((GameObject)Instantiate(bloodySoldier.gameObject, (topMostFloorVector + new Vector2(9.75f, -18f)) * lc.scale, Quaternion.identity)).GetComponent<GibContainer>();
									bloodySoldier.transform.parent = lc.currentLevelContainer.transform;
									bloodySoldier.hero = hero;
									GameObject bloodySoldierObject = bloodySoldier.gameObject;
									bloodySoldierObject.GetComponent<AudioSource>().volume = 0f;
									bloodySoldierObject.SetActive(true);
									// The GibContainer is removed so the pieces stay as scenery,
									// and their particle systems are destroyed.
									Destroy(bloodySoldierObject.GetComponent<GibContainer>());
									hero.ui.prefabMaster.CreateBloodSplat(bloodySoldier.transform.position);
									hero.ui.prefabMaster.CreateBloodSplat(bloodySoldier.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-2f, 0f)));
									hero.ui.prefabMaster.CreateBloodSplat(bloodySoldier.transform.position + new Vector3(Random.Range(-1f, 1f), Random.Range(-2f, 0f)));
									hero.ui.prefabMaster.CreateBloodSplat(bloodySoldier.transform.position + new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f)));
									hero.ui.prefabMaster.CreateBloodSplat(bloodySoldier.transform.position + new Vector3(Random.Range(-3f, 3f), Random.Range(-3f, 3f)));
									guard.GetComponent<ObjectAlwaysFacesObject>().targetObject = bloodySoldierObject;
									foreach (Gib gib in bloodySoldierObject.GetComponentsInChildren<Gib>(true))
									{
										gib.GetComponent<Gib>().DestroyParticleSystems();
									}
								}
								// The queue of upcoming rooms is refilled from a random sequence
								// while the home is built.
								lc.SetUpcomingRoomsFromRandomSequence();
								break;
							
							case "FlagBanner":
								// Banners, keys, NPCs and doors use the random cell directly and
								// take it off the spawnable list.
								flag = (GameObject)Instantiate(requiredObject, (spawnableVector * lc.scale), Quaternion.identity);
								flag.transform.parent = lc.currentLevelContainer.transform;
								flag.GetComponent<FlagBanner>().Init(hero);
								lc.spawnableVectors.Remove(spawnableVector);
								break;
							
							case "SmallKey":
								// The key sits about 1.11 units low, with rotation frozen, kept
								// flat and silenced.
								smallKey = (GameObject)Instantiate(requiredObject, ((spawnableVector * lc.scale)) + (Vector2)(new Vector3(0f, -1.114462f)), Quaternion.identity);
								smallKey.GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
								Vector3 stayFlatVector = smallKey.transform.localEulerAngles;
								stayFlatVector.z = 0f;
								smallKey.transform.localEulerAngles = stayFlatVector;
								smallKey.GetComponent<AudioSource>().volume = 0f;
								smallKey.transform.parent = lc.currentLevelContainer.transform;
								lc.spawnableVectors.Remove(spawnableVector);
								break;
							
							case "NPC":
								// NPCs are mirrored to face left.
								npc = (GameObject)Instantiate(requiredObject, (spawnableVector * lc.scale), Quaternion.identity);
								npc.transform.parent = lc.currentLevelContainer.transform;
								Vector3 npcScale = npc.transform.localScale;
								npcScale.x *= -1f;
								npc.transform.localScale = npcScale;
								lc.spawnableVectors.Remove(spawnableVector);

								// In the encampment, a quest giver or rhino cat NPC becomes the
								// home town manager's reference.
								if (lc.roomToCreate.prefab == LevelCreatorRoomPrefab.Encampment)
								{
									if (npc.GetComponent<QuestGiver>() != null)
									{
										hero.ui.homeTownManager.ladyT = npc.GetComponent<QuestGiver>();
									}	
									else if (npc.GetComponent<RhinoCat>() != null)
									{
										hero.ui.homeTownManager.mrBigguns = npc.GetComponent<RhinoCat>();	
									}
								}

								QuestGiverApparition questGiverApparition = npc.GetComponent<QuestGiverApparition>();
								if (questGiverApparition != null)
								{
									// A quest-giver apparition is destroyed when hearts from slain
									// enemies are banned or the 100-health challenge is active.
									if (hero.ui.punisher.finalPunishments.NoHeartsFromSlainEnemies() || ChallengeManager.Get().currentChallenge.type == ChallengeType.OneHundredHealthChallenge)
									{
										Destroy(npc);
									}
									else
									{
										questGiverApparition.Init(hero);
									}
								}
								break;
							
							case "Door":
								doorComponent = ((GameObject)Instantiate(requiredObject, (spawnableVector * lc.scale), Quaternion.identity)).GetComponent<Door>();
								doorComponent.transform.parent = lc.currentLevelContainer.transform;
								Vector3 doorComponentPosition = doorComponent.transform.position;
								// Doors sit about 0.11 units below the cell centre.
								doorComponentPosition.y -= 0.1121213f;
								doorComponent.transform.position = doorComponentPosition;
								lc.spawnableVectors.Remove(spawnableVector);
								break;
							
							case "Passage":
								// A passage object joins the room's passages; it then gets three
								// floor cells outside the room on its side.
								requiredPassage = Instantiate(requiredObject).GetComponent<LevelCreatorPassage>();
								requiredPassage.transform.parent = lc.currentLevelContainer.transform;
								lc.currentLevelContainer.GetComponent<LevelCreatorRoom>().passages.Add(requiredPassage);
								
								// A passage marked this way is linked both ways to the previous
								// room's passage on the opposite side, and the heroes will arrive
								// on it.
								if (requiredPassage.createSisterPassageFromPreviousRoom) 
								{
									previousRoom = lc.roomsCreated[lc.roomsCreated.Count - 1];
									requiredPassage.nextRoom = previousRoom;
									// Example: a new Left passage looks for a Right passage in the
									// previous room; the first match wins.
									previousSideRequired = (requiredPassage.side == LevelCreatorPassageSide.Left) ? LevelCreatorPassageSide.Right : LevelCreatorPassageSide.Left;
									foreach (LevelCreatorPassage passage in previousRoom.passages)
									{
										if (passage.side == previousSideRequired)
										{
											requiredPassage.sisterPassage = passage;
											requiredPassage.nextLevelContainer = requiredPassage.nextRoom.gameObject;
											requiredPassage.sisterPassage.GetComponent<LevelCreatorPassage>().sisterPassage = requiredPassage;
											requiredPassage.sisterPassage.GetComponent<LevelCreatorPassage>().nextLevelContainer = lc.currentLevelContainer;
											break;
										}
									}
									lc.passageHeroIsEntering = requiredPassage;
								}
								
								switch (requiredPassage.side) 
								{
									case LevelCreatorPassageSide.Right:												
										// Finds the floor cell with the largest x; among ties the
										// first in the list is kept.
										Vector2 rightMostVector = Vector2.zero;
										bool hasFoundAFirstVector = false;
										foreach (Vector2 vector in lc.floorVectors) 
										{
											if (!hasFoundAFirstVector || vector.x > rightMostVector.x) 
											{
												rightMostVector = vector;
												hasFoundAFirstVector = true;
											}
										}
										// In a hydra lair the passage starts two rows higher.
										if (lc.roomToCreate.prefab == LevelCreatorRoomPrefab.HydraLair)
										{
											rightMostVector = rightMostVector + new Vector2(0f, 2f);
										}
										// An elevator exit replaces the rightmost cell as the
										// passage start.
										if (hasElevatorPassageVector)
										{
											rightMostVector = elevatorPassageVector;
										}
										lc.passageFloorVectors.Add(rightMostVector);
										lc.pinwheelYs.Add((int)rightMostVector.y);
										// Three new floor cells at x+1 to x+3, all marked as
										// passage floor.
										for (this.x = 0; this.x < 3; this.x++) 
										{
											lc.floorVectors.Add(rightMostVector + new Vector2(1f + this.x, 0f));
											lc.passageFloorVectors.Add(rightMostVector + new Vector2(1f + this.x, 0f));
										}
										lc.rightMostPassageFloorVector = rightMostVector + new Vector2(3f, 0f);
										LevelCreatorRoom nextRoom = null;
										// The next room comes off the front of the upcoming queue,
										// which is refilled first if empty.
										if (lc.upcomingRoomsToCreate.Count == 0) 
										{
											lc.SetUpcomingRoomsFromRandomSequence();
										}
										nextRoom = lc.upcomingRoomsToCreate[0];
										lc.upcomingRoomsToCreate.RemoveAt(0);
										requiredPassage.nextRoom = nextRoom;
										// The fade sits on the middle passage cell, rotated 270
										// degrees.
										pftb = ((GameObject)Instantiate(lc.passageFadeToBlackPrefab, (rightMostVector + new Vector2(2f, 0f)) * lc.scale, Quaternion.identity)).GetComponent<PassageFadeToBlack>();
										pftb.gameObject.name = "PassageFadeToBlack Right";
										pftb.transform.parent = lc.currentLevelContainer.transform;
										Vector3 pftbScale = pftb.transform.localEulerAngles;
										pftbScale.z = 270f; 
										pftb.transform.localEulerAngles = pftbScale;
										pftb.passage = requiredPassage;
										// The three wall cells just past the passage end, in the
										// column after x+3, are marked so step 5 hides their
										// sprites.
										lc.vectorsWithHiddenSprites.Add(lc.rightMostPassageFloorVector + new Vector2(1f, 1f));
										lc.vectorsWithHiddenSprites.Add(lc.rightMostPassageFloorVector + new Vector2(1f, 0f));
										lc.vectorsWithHiddenSprites.Add(lc.rightMostPassageFloorVector + new Vector2(1f, -1f));
										// Heroes arriving through this passage land on its first
										// cell.
										requiredPassage.heroSpawnVector = rightMostVector + new Vector2(1f, 0f);
										requiredPassage.fadeToBlack = pftb;
										// A locked passage gets a locked block on its first cell,
										// the same cell as the coin wall.
										if (requiredPassage.startLocked) 
										{
											lockedBlock = (GameObject)Instantiate(lc.lockedBlockPrefab, ((rightMostVector + new Vector2(1f, 0f)) * lc.scale), Quaternion.identity);
											lockedBlock.transform.parent = lc.currentLevelContainer.transform;
										}
										InvisibleCoinWall invisibleCoinWall = ((GameObject)Instantiate(lc.prefabMaster.invisibleCoinWall, (rightMostVector + new Vector2(1f, 0f)) * lc.scale, Quaternion.identity)).GetComponent<InvisibleCoinWall>();
										invisibleCoinWall.sideOfRoom = "right";
										invisibleCoinWall.transform.parent = lc.currentLevelContainer.transform;
										// The row is remembered for later merchant jails in this
										// step.
										rowsAdded.Add((int)rightMostVector.y);
										break;
									
									case LevelCreatorPassageSide.Left:
										// Mirror of the right side: leftmost floor, three cells to
										// its left, fade rotated 90 degrees.
										Vector2 leftMostVector = Vector2.zero;
										bool hasFoundAFirstVector2 = false;
										foreach (Vector2 vector in lc.floorVectors) 
										{
											if (!hasFoundAFirstVector2 || vector.x < leftMostVector.x) 
											{
												leftMostVector = vector;
												hasFoundAFirstVector2 = true;
											}
										}
										lc.passageFloorVectors.Add(leftMostVector);
										for (this.x = 0; this.x < 3; this.x++) 
										{
											lc.floorVectors.Add(leftMostVector - new Vector2(1f + this.x, 0f));
											lc.passageFloorVectors.Add(leftMostVector - new Vector2(1f + this.x, 0f));
										}
										// Unlike the right side, the pinwheel row is taken from
										// the passage end cell, and no next room or lock is
										// assigned.
										lc.leftMostPassageFloorVector = leftMostVector - new Vector2(3f, 0f);
										lc.pinwheelYs.Add((int)lc.leftMostPassageFloorVector.y);
										pftb = ((GameObject)Instantiate(lc.passageFadeToBlackPrefab, (leftMostVector - new Vector2(2f, 0f)) * lc.scale, Quaternion.identity)).GetComponent<PassageFadeToBlack>();
										pftb.transform.parent = lc.currentLevelContainer.transform;
										Vector3 pftb2Scale = pftb.transform.localEulerAngles;
										pftb2Scale.z = 90f; 
										pftb.transform.localEulerAngles = pftb2Scale;
										// Every hero's soul passage point becomes this fade's soul
										// point.
										foreach (Hero eachHero in hero.ui.gameInfo.heroes)
										{
											eachHero.soulPassagePoint = pftb.soulPoint;
										}
										pftb.passage = requiredPassage;
										lc.vectorsWithHiddenSprites.Add(lc.leftMostPassageFloorVector + new Vector2(-1f, 1f));
										lc.vectorsWithHiddenSprites.Add(lc.leftMostPassageFloorVector + new Vector2(-1f, 0f));
										lc.vectorsWithHiddenSprites.Add(lc.leftMostPassageFloorVector + new Vector2(-1f, -1f));									
										requiredPassage.heroSpawnVector = leftMostVector - new Vector2(1f, 0f);
										requiredPassage.fadeToBlack = pftb;
										// The left coin wall is mirrored to face into the room.
										InvisibleCoinWall leftInvisibleCoinWall = ((GameObject)Instantiate(lc.prefabMaster.invisibleCoinWall, (leftMostVector - new Vector2(1f, 0f)) * lc.scale, Quaternion.identity)).GetComponent<InvisibleCoinWall>();
										leftInvisibleCoinWall.sideOfRoom = "left";
										Vector3 iCWScale= leftInvisibleCoinWall.transform.localScale;
										iCWScale.x *= -1f;
										leftInvisibleCoinWall.transform.localScale = iCWScale;
										leftInvisibleCoinWall.transform.parent = lc.currentLevelContainer.transform;
										break;
								}
								break;
							
							case "Waypoint":
								// No waypoint in the first room of a fresh game.
								if (lc.roomsCreated.Count == 1 && lc.roomsClearedInPreviousGame == 0) 
								{
									// Do nothing, the game has just started.
								}
								else 
								{
									waypoint = ((GameObject)Instantiate(requiredObject, (spawnableVector * lc.scale), Quaternion.identity)).GetComponent<Waypoint>();
									InitWaypoint(waypoint, spawnableVector);
								}
								break;
							
							case "Pinwheel":
								// Pinwheels are handed to lc and do not use or consume the picked
								// cell.
								pinwheel = Instantiate(requiredObject).GetComponent<Pinwheel>();
								lc.InitialisePinwheel(pinwheel);
								break;
							
							case "HydraLair":
								spawnZaeries = false;
								spawnableVector = lc.GetRightMostSpawnableVector();
								// The lair is a 4 x 3 ledge (columns 1 to 4, rows 0 to 2) beside a
								// 4 x 4 pool one row deeper (columns 5 to 8, rows -1 to 2).
								lc.floorVectors.Add(spawnableVector + new Vector2(1f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(1f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(1f, 2f));
								lc.floorVectors.Add(spawnableVector + new Vector2(2f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(2f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(2f, 2f));
								lc.floorVectors.Add(spawnableVector + new Vector2(3f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(3f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(3f, 2f));
								lc.floorVectors.Add(spawnableVector + new Vector2(4f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(4f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(4f, 2f));
								lc.floorVectors.Add(spawnableVector + new Vector2(5f, -1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(5f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(5f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(5f, 2f));
								lc.floorVectors.Add(spawnableVector + new Vector2(6f, -1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(6f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(6f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(6f, 2f));
								lc.floorVectors.Add(spawnableVector + new Vector2(7f, -1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(7f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(7f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(7f, 2f));
								lc.floorVectors.Add(spawnableVector + new Vector2(8f, -1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(8f, 0f));
								lc.floorVectors.Add(spawnableVector + new Vector2(8f, 1f));
								lc.floorVectors.Add(spawnableVector + new Vector2(8f, 2f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 3f));
								lc.pinwheelXs.Add((int)(spawnableVector.x + 4f));

								List<TreasureChest> hydraLairTreasureChests = new List<TreasureChest>();
								TreasureChest chest = null;
								// One boss-locked chest per hero on the ledge, from column 3
								// leftward; 1.5 cells below row 1 lands on the floor of row 0.
								if (!hero.ui.punisher.finalPunishments.NoTreasureChests()) 
								{
									for (int i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
									{
										Vector2 chestPosition = ((spawnableVector + new Vector2(3 - i, 1f)) - new Vector2(0f, 1.5f)) * lc.scale;
										chest = ((GameObject)Instantiate(lc.prefabMaster.treasureChest, chestPosition, Quaternion.identity)).GetComponent<TreasureChest>();
										chest.transform.parent = lc.currentLevelContainer.transform;
										chest.lockedByBoss = true;
										chest.Init(hero);
										hydraLairTreasureChests.Add(chest);
									}
								}
								HydraLairRoom hydraLairRoom = lc.roomToCreate.GetComponent<HydraLairRoom>();
								// An invisible wall block 5.25 wide caps the lair at row 3.
								GameObject hydraCeilingBlock = (GameObject)Instantiate(hydraLairRoom.wallBlockPrefab, (spawnableVector + new Vector2(5f, 3f)) * lc.scale, Quaternion.identity);
								hydraCeilingBlock.name = "HydraCeilingBlock";
								Vector3 hydraCeilingScale = hydraCeilingBlock.transform.localScale;
								hydraCeilingScale.x = 5.25f;
								hydraCeilingBlock.transform.localScale = hydraCeilingScale;
								hydraCeilingBlock.GetComponent<SpriteRenderer>().enabled = false;
								hydraCeilingBlock.transform.parent = lc.currentLevelContainer.transform;
								GameObject instantiatedPrefab = null;
								// Grime, water, splash and glow effects line the pool's sides and
								// bottom.
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.grimeContainerPrefab, (spawnableVector + new Vector2(4f, -1f)) * lc.scale, Quaternion.identity);
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.grimeOnBlocksPrefab, (spawnableVector + new Vector2(4f, -1f)) * lc.scale + new Vector2(0.75f, 0f), Quaternion.identity);
								Vector3 grimeLeftRotation = instantiatedPrefab.transform.localEulerAngles;
								grimeLeftRotation.z = 270f;
								instantiatedPrefab.transform.localEulerAngles = grimeLeftRotation;
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.grimeOnBlocksPrefab, (spawnableVector + new Vector2(9f, -1f)) * lc.scale - new Vector2(0.75f, 0f), Quaternion.identity);
								Vector3 grimeRightRotation = instantiatedPrefab.transform.localEulerAngles;
								grimeRightRotation.z = 90f;
								instantiatedPrefab.transform.localEulerAngles = grimeRightRotation;
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.grimeOnBlocksPrefab, (spawnableVector + new Vector2(6f, -2f)) * lc.scale + new Vector2(1.5f, 0.75f), Quaternion.identity);
								Vector3 grimeBottomScale = instantiatedPrefab.transform.localScale;
								grimeBottomScale.x = 12f;
								instantiatedPrefab.transform.localScale = grimeBottomScale;
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.splashCreatorPrefab, (spawnableVector + new Vector2(4f, 0f)) * lc.scale, Quaternion.identity);
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.waterBubblesPrefab, (spawnableVector + new Vector2(4f, 0f)) * lc.scale + new Vector2(7.018991f, -4.224271f), Quaternion.identity);
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.waterContainerPrefab, (spawnableVector + new Vector2(4f, 0f)) * lc.scale, Quaternion.identity);
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.waterSurfacePoppingPrefab, (spawnableVector + new Vector2(6f, 0f)) * lc.scale + new Vector2(1.5f, -1.5f), Quaternion.identity);
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								// Fades on the pool's left and right walls and along its top,
								// widened to 12.
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.fadeToBlackPrefab, (spawnableVector + new Vector2(5f, -1f)) * lc.scale, Quaternion.identity);
								Vector3 ftbLeftRotation = instantiatedPrefab.transform.localEulerAngles;
								ftbLeftRotation.z = -270f;
								instantiatedPrefab.transform.localEulerAngles = ftbLeftRotation;
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.fadeToBlackPrefab, (spawnableVector + new Vector2(8f, -1f)) * lc.scale, Quaternion.identity);
								Vector3 ftbRightRotation = instantiatedPrefab.transform.localEulerAngles;
								ftbRightRotation.z = 270f;
								instantiatedPrefab.transform.localEulerAngles = ftbRightRotation;
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.fadeToBlackPrefab, (spawnableVector + new Vector2(6f, -1f)) * lc.scale + new Vector2(1.5f, 0f), Quaternion.identity);
								Vector3 ftbTopRotation = instantiatedPrefab.transform.localEulerAngles;
								ftbTopRotation.z = 180f;
								instantiatedPrefab.transform.localEulerAngles = ftbTopRotation;
								Vector3 ftbTopScale = instantiatedPrefab.transform.localScale;
								ftbTopScale.x = 12f;
								instantiatedPrefab.transform.localScale = ftbTopScale;
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								// The water's damage trigger uses the hydra damage stat.
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.waterDamageTriggerPrefab, (spawnableVector + new Vector2(6f, -1f)) * lc.scale + new Vector2(1.5f, 0f), Quaternion.identity);
								Vector3 wdtRotation = instantiatedPrefab.transform.localEulerAngles;
								wdtRotation.z = -180f;
								instantiatedPrefab.transform.localEulerAngles = wdtRotation;
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								instantiatedPrefab.GetComponent<HydraWaterDamageTrigger>().damage = lc.hydraStats.damage;
								instantiatedPrefab = (GameObject)Instantiate(hydraLairRoom.waterGlowPrefab, (spawnableVector + new Vector2(6f, 0f)) * lc.scale + new Vector2(1.5f, -1.432495f), Quaternion.identity);
								instantiatedPrefab.transform.parent = lc.currentLevelContainer.transform;
								HydraManager hydraManager = ((GameObject)Instantiate(hydraLairRoom.managerPrefab, (spawnableVector + new Vector2(4f, 0f)) * lc.scale, Quaternion.identity)).GetComponent<HydraManager>();
								hydraManager.transform.parent = lc.currentLevelContainer.transform;
								float damageDivider = 0.666f;
								Hydra hydra = null;
								hydra = ((GameObject)Instantiate(hydraLairRoom.hydraPrefab, (spawnableVector + new Vector2(6f, -2f)) * lc.scale + new Vector2(-0.87f, 0.8f), Quaternion.identity)).GetComponent<Hydra>();
								hydra.hero = hero;
								hydra.number = 1;
								hydra.head.hydra = hydra;
								hydra.baseDamage = lc.hydraStats.damage;
								// Each of the three hydras gets a third less than the scaled
								// health: a stat of 300 with two heroes gives 399.6, truncated to
								// 399.
								hydra.maxHealth = (int)(lc.hydraStats.health * hero.ui.gameInfo.heroes.Count * damageDivider);
								hydra.health = hydra.maxHealth;
								hydra.transform.parent = lc.currentLevelContainer.transform;
								// The first head rests 2 units lower and the third 2 units higher,
								// staggering the three heads.
								Vector3 headPosition = hydra.head.headSpot.transform.localPosition;
								headPosition.y -= 2f;
								hydra.head.headSpot.transform.localPosition = headPosition;
								// All three hydras share the same chest list.
								foreach (TreasureChest chestInLair in hydraLairTreasureChests)
								{
									hydra.treasureChests.Add(chestInLair);
								} 
								// hydras is indexed 0 to 2, so it must hold at least three slots.
								hydraManager.hydras[0] = hydra;
								hydra = ((GameObject)Instantiate(hydraLairRoom.hydraPrefab, (spawnableVector + new Vector2(6f, -2f)) * lc.scale + new Vector2(1.5f, 0.8f), Quaternion.identity)).GetComponent<Hydra>();
								hydra.hero = hero;
								hydra.number = 2;
								hydra.head.hydra = hydra;
								hydra.baseDamage = lc.hydraStats.damage;
								hydra.maxHealth = (int)(lc.hydraStats.health * hero.ui.gameInfo.heroes.Count * damageDivider);
								hydra.health = hydra.maxHealth;
								hydra.transform.parent = lc.currentLevelContainer.transform;
								foreach (TreasureChest chestInLair in hydraLairTreasureChests)
								{
									hydra.treasureChests.Add(chestInLair);
								} 
								hydraManager.hydras[1] = hydra;
								hydra = ((GameObject)Instantiate(hydraLairRoom.hydraPrefab, (spawnableVector + new Vector2(7f, -2f)) * lc.scale + new Vector2(0.8f, 0.8f), Quaternion.identity)).GetComponent<Hydra>();
								hydra.hero = hero;
								hydra.number = 3;
								hydra.head.hydra = hydra;
								hydra.baseDamage = lc.hydraStats.damage;
								hydra.maxHealth = (int)(lc.hydraStats.health * hero.ui.gameInfo.heroes.Count * damageDivider);
								hydra.health = hydra.maxHealth;
								hydra.transform.parent = lc.currentLevelContainer.transform;
								Vector3 head3Position = hydra.head.headSpot.transform.localPosition;
								head3Position.y += 2f;
								hydra.head.headSpot.transform.localPosition = head3Position;
								foreach (TreasureChest chestInLair in hydraLairTreasureChests)
								{
									hydra.treasureChests.Add(chestInLair);
								} 
								hydraManager.hydras[2] = hydra;
								hydraManager.Init(hero);
								lc.spawnableVectors.Remove(spawnableVector);
								break;
							
							default:
								// Any other tag is instantiated as is; if it carries a Monster it
								// is initialised and may get an elite chest.
								GameObject monster = ((GameObject)Instantiate(requiredObject, (spawnableVector * lc.scale), Quaternion.identity));
								Monster scrM = monster.GetComponent<Monster>();
								if (scrM != null) 
								{
									Monster.InitMonster(scrM, hero, true);
									CreateEliteChestForMonster(scrM, spawnableVector);
									// In the ScreenShotSaturday room a second copy spawns on the
									// same cell, the two pushed 0.75 units apart, and the copy is
									// initialised with false.
									if (lc.roomToCreate != null && lc.roomToCreate.prefab == LevelCreatorRoomPrefab.ScreenShotSaturday)
									{
										Vector3 firstSatSundayMonsterPosition = scrM.transform.position;
										firstSatSundayMonsterPosition.x -= 0.75f;
										scrM.transform.position = firstSatSundayMonsterPosition;
										Monster scrM2 = ((GameObject)Instantiate(requiredObject, (spawnableVector * lc.scale), Quaternion.identity)).GetComponent<Monster>();
										Monster.InitMonster(scrM2, hero, false);
										Vector3 secondSatSundayMonsterPosition = scrM2.transform.position;
										secondSatSundayMonsterPosition.x += 0.75f;
										scrM2.transform.position = secondSatSundayMonsterPosition;
									}
								}
								// Non-monster objects are still parented and take the cell.
								monster.transform.parent = lc.currentLevelContainer.transform;
								lc.spawnableVectors.Remove(spawnableVector);
								break;
						}
					}
				}
				step++;
				break;
				
			case 4:
				// *** CREATE WALLS ***
				foreach (Vector2 floorVector in lc.floorVectors) 
				{
					// Every floor cell passes all eight neighbour offsets to lc, which builds the
					// wall list used by steps 5, 8 and 9.
					lc.AddWallVectorIfNeeded(floorVector, new Vector2(0f, 1f));
					lc.AddWallVectorIfNeeded(floorVector, new Vector2(1f, 1f));
					lc.AddWallVectorIfNeeded(floorVector, new Vector2(1f, 0f));
					lc.AddWallVectorIfNeeded(floorVector, new Vector2(1f, -1f));
					lc.AddWallVectorIfNeeded(floorVector, new Vector2(0f, -1f));
					lc.AddWallVectorIfNeeded(floorVector, new Vector2(-1f, -1f));
					lc.AddWallVectorIfNeeded(floorVector, new Vector2(-1f, 0f));
					lc.AddWallVectorIfNeeded(floorVector, new Vector2(-1f, 1f));
				}
				step++;
				break;
				
			case 5:
				// One wall object per wall cell at cell × 3.
				foreach (Vector2 spawnVector in lc.wallVectors) 
				{
					wall = (GameObject)Instantiate(lc.wallPrefab, new Vector3(spawnVector.x * lc.scale, spawnVector.y * lc.scale, 0f), Quaternion.identity);
					wall.transform.parent = lc.currentLevelContainer.transform;
					// Walls just past a passage end stay invisible.
					if (lc.vectorsWithHiddenSprites.Contains(spawnVector)) 
					{
						wall.GetComponent<SpriteRenderer>().enabled = false;
					}
					WallBlock wallBlock = wall.GetComponent<WallBlock>();
					// Colliders 1 to 4 are switched on toward neighbouring walls above, right,
					// below and left.
					if (lc.wallVectors.Contains(spawnVector + new Vector2(0f, 1f))) 
					{
						wallBlock.boxColliders[1].enabled = true;
					}
					if (lc.wallVectors.Contains(spawnVector + new Vector2(1f, 0f))) 
					{
						wallBlock.boxColliders[2].enabled = true;
					}
					if (lc.wallVectors.Contains(spawnVector + new Vector2(0f, -1f))) 
					{
						wallBlock.boxColliders[3].enabled = true;
					}
					if (lc.wallVectors.Contains(spawnVector + new Vector2(-1f, 0f))) 
					{
						wallBlock.boxColliders[4].enabled = true;
					}
				}
				step++;
				break;
			
			case 6:
				// One background tile per floor cell, including cells added by required objects.
				foreach (Vector2 floorVector in lc.floorVectors) 
				{
					floorTile = (GameObject)Instantiate(lc.backgroundRoomTilePrefab, new Vector3(floorVector.x * lc.scale, floorVector.y * lc.scale, 0f), Quaternion.identity);
					floorTile.transform.parent = lc.currentLevelContainer.transform;
				}
				step++;
				break;
			
			case 7:
				// Rooms without a monster count or in a zaerie attack get no regular monsters.
				if (lc.roomToCreate != null && lc.roomToCreate.monstersToSpawn != Vector2.zero && !attackOfTheZaeries) 
				{
					totalMonsters = 0;
					smallKeyHasBeenGivenToAMonster = false;
					if (hero.ui.devConsole.monstersToSpawn > 0) 
					{
						monstersToSpawn = hero.ui.devConsole.monstersToSpawn;
					}
					else if (lc.roomToCreate != null && lc.roomToCreate.monstersToSpawn != Vector2.zero) 
					{
						// Count is rooms created plus rooms cleared before, doubled under the
						// double-enemies punishment: 4 + 1 gives 5, or 10.
						monstersToSpawn = lc.roomsCreated.Count + lc.roomsClearedInPreviousGame;
						if (hero.ui.punisher.finalPunishments.RoomsContainDoubleEnemies())
                        {
							monstersToSpawn *= 2;
						}
					}
					else
					{
						monstersToSpawn = Mathf.RoundToInt(lc.spawnableVectors.Count * Random.Range(0.5f, 0.666f));
					}
					// Stops when the count is reached or spawnable cells run out; pinwheel picks
					// neither count nor consume a cell.
					while (totalMonsters < monstersToSpawn && lc.spawnableVectors.Count != 0) 
					{
						monster = lc.GetRandomMonsterPrefab();
						if (monster.CompareTag("Pinwheel")) 
						{
							lc.InitialisePinwheel(Instantiate(monster).GetComponent<Pinwheel>());
						}
						else 
						{
							Vector2 spawnableVector = lc.spawnableVectors[Random.Range(0, lc.spawnableVectors.Count)];
							// Placed 0.25 units below the cell centre, then shifted up to half a
							// unit sideways.
							Monster monsterSwayze = ((GameObject)Instantiate(monster, (spawnableVector * lc.scale) - (Vector2)(new Vector3(0f, 0.25f)), Quaternion.identity)).GetComponent<Monster>();
							Monster.InitMonster(monsterSwayze, hero, true);
							monsterSwayze.transform.parent = lc.currentLevelContainer.transform;
							CreateEliteChestForMonster(monsterSwayze, spawnableVector);
							lc.spawnableVectors.Remove(spawnableVector);
							totalMonsters++;
							Vector3 spawnPosition = monsterSwayze.transform.position;
							spawnPosition.x += Random.Range(-0.5f, 0.5f);
							monsterSwayze.transform.position = spawnPosition;
							// The first monster gets the room's small key when the room asks for
							// it; otherwise a pending jail key goes to this monster.
							if (!smallKeyHasBeenGivenToAMonster && lc.roomToCreate.giveSmallKeyToRandomMonster)
							{
								lc.GiveSmallKeyToMonster(monsterSwayze);
								smallKeyHasBeenGivenToAMonster = true;
							}
							else if (needToCreateKeyForJailedMerchant)
							{
								lc.GiveSmallKeyToMonster(monsterSwayze);
								needToCreateKeyForJailedMerchant = false;
							}
						}
					}
				}
				step++;
				break;
			
			case 8:
				// *** FADE TO BLACKS ***
				foreach (Vector2 wallVector in lc.wallVectors) 
				{
					// Fade overlays go on each wall face that borders floor: sides where the
					// neighbour is floor and not wall, corners where the diagonal is floor and
					// both adjacent sides are open.
					GameObject fadeToBlack = null;
					GameObject fadeToBlackCorner = null;
					// Overlays sit 2 units from the wall centre, half a unit past the shared edge
					// at 1.5; rotations are 180 up, 90 right, 0 down, 270 left.
					if (!lc.wallVectors.Contains(wallVector + new Vector2(0f, 1f)) && lc.floorVectors.Contains(wallVector + new Vector2(0f, 1f))) 
					{
						fadeToBlack = (GameObject)Instantiate(lc.fadeToBlackPrefab, (wallVector * lc.scale) + new Vector2(0f, 2f), Quaternion.identity);
						Vector3 fadeToBlackScale = fadeToBlack.transform.localEulerAngles;
						fadeToBlackScale.z = 180f;
						fadeToBlack.transform.localEulerAngles = fadeToBlackScale;
						fadeToBlack.transform.parent = lc.currentLevelContainer.transform;
					}
					if (!lc.wallVectors.Contains(wallVector + new Vector2(1f, 1f)) && !lc.wallVectors.Contains(wallVector + new Vector2(0f, 1f)) && !lc.wallVectors.Contains(wallVector + new Vector2(1f, 0f)) && lc.floorVectors.Contains(wallVector + new Vector2(1f, 1f))) 
					{
						fadeToBlackCorner = (GameObject)Instantiate(lc.fadeToBlackCornerPrefab, (wallVector * lc.scale) + new Vector2(2f, 2f), Quaternion.identity);
						Vector3 fadeToBlackCornerScale = fadeToBlackCorner.transform.localEulerAngles;
						fadeToBlackCornerScale.z = 270f;
						fadeToBlackCorner.transform.localEulerAngles = fadeToBlackCornerScale;
						fadeToBlackCorner.transform.parent = lc.currentLevelContainer.transform;
					}
					if (!lc.wallVectors.Contains(wallVector + new Vector2(1f, 0f)) && lc.floorVectors.Contains(wallVector + new Vector2(1f, 0f))) 
					{
						fadeToBlack = (GameObject)Instantiate(lc.fadeToBlackPrefab, (wallVector * lc.scale) + new Vector2(2f, 0f), Quaternion.identity);
						Vector3 fadeToBlackScale = fadeToBlack.transform.localEulerAngles;
						fadeToBlackScale.z = 90f;
						fadeToBlack.transform.localEulerAngles = fadeToBlackScale;
						fadeToBlack.transform.parent = lc.currentLevelContainer.transform;
					}
					if (!lc.wallVectors.Contains(wallVector + new Vector2(1f, -1f)) && !lc.wallVectors.Contains(wallVector + new Vector2(1f, 0f)) && !lc.wallVectors.Contains (wallVector + new Vector2(0f, -1f)) && lc.floorVectors.Contains(wallVector + new Vector2(1f, -1f))) 
					{
						fadeToBlackCorner = (GameObject)Instantiate(lc.fadeToBlackCornerPrefab, (wallVector * lc.scale) + new Vector2(2f, -2f), Quaternion.identity);
						Vector3 fadeToBlackCornerScale = fadeToBlackCorner.transform.localEulerAngles;
						fadeToBlackCornerScale.z = 180f;
						fadeToBlackCorner.transform.localEulerAngles = fadeToBlackCornerScale;
						fadeToBlackCorner.transform.parent = lc.currentLevelContainer.transform;
					}
					if (!lc.wallVectors.Contains(wallVector + new Vector2(0f, -1f)) && lc.floorVectors.Contains(wallVector + new Vector2(0f, -1f))) 
					{
						fadeToBlack = (GameObject)Instantiate(lc.fadeToBlackPrefab, (wallVector * lc.scale) + new Vector2(0f, -2f), Quaternion.identity);
						Vector3 fadeToBlackScale = fadeToBlack.transform.localEulerAngles;
						fadeToBlackScale.z = 0f;
						fadeToBlack.transform.localEulerAngles = fadeToBlackScale;
						fadeToBlack.transform.parent = lc.currentLevelContainer.transform;
					}
					if (!lc.wallVectors.Contains(wallVector + new Vector2(-1f, -1f)) && !lc.wallVectors.Contains(wallVector + new Vector2(0f, -1f)) && !lc.wallVectors.Contains(wallVector + new Vector2(-1f, 0f)) && lc.floorVectors.Contains(wallVector + new Vector2(-1f, -1f))) 
					{
						fadeToBlackCorner = (GameObject)Instantiate(lc.fadeToBlackCornerPrefab, (wallVector * lc.scale) + new Vector2(-2f, -2f), Quaternion.identity);
						Vector3 fadeToBlackCornerScale = fadeToBlackCorner.transform.localEulerAngles;
						fadeToBlackCornerScale.z = 90f;
						fadeToBlackCorner.transform.localEulerAngles = fadeToBlackCornerScale;
						fadeToBlackCorner.transform.parent = lc.currentLevelContainer.transform;
					}
					if (!lc.wallVectors.Contains(wallVector + new Vector2(-1f, 0f)) && lc.floorVectors.Contains(wallVector + new Vector2(-1f, 0f))) 
					{
						fadeToBlack = (GameObject)Instantiate(lc.fadeToBlackPrefab, (wallVector * lc.scale) + new Vector2(-2f, 0f), Quaternion.identity);
						Vector3 fadeToBlackScale = fadeToBlack.transform.localEulerAngles;
						fadeToBlackScale.z = 270f;
						fadeToBlack.transform.localEulerAngles = fadeToBlackScale;
						fadeToBlack.transform.parent = lc.currentLevelContainer.transform;
					}
					if (!lc.wallVectors.Contains(wallVector + new Vector2(-1f, 1f)) && !lc.wallVectors.Contains(wallVector + new Vector2(-1f, 0f)) && !lc.wallVectors.Contains(wallVector + new Vector2(0f, 1f)) && lc.floorVectors.Contains(wallVector + new Vector2(-1f, 1f))) 
					{
						fadeToBlackCorner = (GameObject)Instantiate(lc.fadeToBlackCornerPrefab, (wallVector * lc.scale) + new Vector2(-2f, 2f), Quaternion.identity);
						Vector3 fadeToBlackCornerScale = fadeToBlackCorner.transform.localEulerAngles;
						fadeToBlackCornerScale.z = 0f;
						fadeToBlackCorner.transform.localEulerAngles = fadeToBlackCornerScale;
						fadeToBlackCorner.transform.parent = lc.currentLevelContainer.transform;
					}
				}
				step++;
				break;
				
			case 9:
				// *** TRAPS AND ZAERIES ***
				ChallengeManager cMan = ChallengeManager.Get();
				// Traps and zaeries are created only in rooms that spawn traps.
				if (lc.roomToCreate != null && lc.roomToCreate.spawnTraps) 
				{
					GameObject blockTrapToSpawn = null;
					GameObject trap = null;
					// Distinct rows of passage floor; side-facing poison traps skip these rows.
					List<int> existingPassageFloorVectorY = new List<int>();
					foreach (Vector2 passageFloorVector in lc.passageFloorVectors)
					{
						if (!existingPassageFloorVectorY.Contains((int)passageFloorVector.y))
						{
							existingPassageFloorVectorY.Add((int)passageFloorVector.y);
						}
					}
					bool trapShouldBeCreated = false;
					foreach (Vector2 wallVector in lc.wallVectors) 
					{
						// Passage walls, including jail walls, never get traps.
						if (!lc.passageWallVectors.Contains(wallVector))
						{
							trap = null;
							// The trap roll is made separately for each of the wall's faces.
							trapShouldBeCreated = lc.TrapShouldBeCreated();
							// Floor below means the wall is a ceiling, so the trap hangs down.
							if (lc.floorVectors.Contains(wallVector + new Vector2(0f, -1f)))
							{
								if (trapShouldBeCreated || attackOfTheZaeries) 
								{
									// Zaerie attacks and the spike challenge force
									// blockTrapPrefabs[0]; the acid challenge forces [2];
									// otherwise lc picks at random.
									if (attackOfTheZaeries || cMan.currentChallenge.type == ChallengeType.SpikeChallenge)
									{
										blockTrapToSpawn = lc.blockTrapPrefabs[0];
									}
									else if (cMan.currentChallenge.type == ChallengeType.AcidTrapChallenge)
									{
										blockTrapToSpawn = lc.blockTrapPrefabs[2];
									}
									else if (trapShouldBeCreated)
									{
										blockTrapToSpawn = lc.GetRandomBlockTrap();
									}
									switch (blockTrapToSpawn.tag) 
									{
										case "Spikes":
											// Spikes hang 1.5 units below, at the wall's lower
											// edge, turned 180 degrees and mirrored.
											trap = (GameObject)Instantiate(blockTrapToSpawn, (wallVector * lc.scale) + new Vector2(0f, -1.5f), Quaternion.identity);
											Vector3 spikeRotation = trap.transform.localEulerAngles;
											spikeRotation.z = 180f;
											trap.transform.localEulerAngles = spikeRotation;
											Vector3 newScale = trap.transform.localScale;
											newScale.x *= -1f;
											trap.transform.localScale = newScale;
											trap.GetComponent<Spikes>().damage = lc.spikeTrapStats.damage;
											break;
										
										case "PoisonTrap":
											// Ceiling poison is skipped in protected columns and
											// sits just short of the edge.
											if (!poisonlessCols.Contains((int)wallVector.x))
											{
												trap = (GameObject)Instantiate(blockTrapToSpawn, (wallVector * lc.scale) + new Vector2(0f, -1.312637f), Quaternion.identity);
												trap.GetComponent<PoisonTrap>().damage = lc.poisonTrapStats.damage;
												trap.GetComponent<PoisonTrap>().Init(hero);
											}
											break;
									}
									if (trap != null) 
									{
										trap.transform.parent = lc.currentLevelContainer.transform;
									}
								}
							}
							trapShouldBeCreated = lc.TrapShouldBeCreated();
							// Floor to the left means the trap faces west from the wall's left
							// face.
							if (lc.floorVectors.Contains(wallVector + new Vector2(-1f, 0f)))
							{
								if (trapShouldBeCreated || attackOfTheZaeries) 
								{
									if (attackOfTheZaeries || cMan.currentChallenge.type == ChallengeType.SpikeChallenge)
									{
										blockTrapToSpawn = lc.blockTrapPrefabs[0];
									}
									else if (cMan.currentChallenge.type == ChallengeType.AcidTrapChallenge)
									{
										blockTrapToSpawn = lc.blockTrapPrefabs[2];
									}
									else if (trapShouldBeCreated)
									{
										blockTrapToSpawn = lc.GetRandomBlockTrap();
									}
									switch (blockTrapToSpawn.tag) 
									{
										case "Spikes":
											trap = (GameObject)Instantiate(blockTrapToSpawn, (wallVector * lc.scale) + new Vector2(-1.5f, 0f), Quaternion.identity);
											Vector3 spikeRotation = trap.transform.localEulerAngles;
											spikeRotation.z = 90f;
											trap.transform.localEulerAngles = spikeRotation;
											Vector3 newScale = trap.transform.localScale;
											newScale.x *= -1f;
											trap.transform.localScale = newScale;
											spikes = trap.GetComponent<Spikes>();
											spikes.damage = lc.spikeTrapStats.damage;
											spikes.facingWest = true;
											break;
										
										case "PoisonTrap":
											// Exclude passageways by looking for all of the y entries in the passage floor vectors list
											if (!existingPassageFloorVectorY.Contains((int)wallVector.y) && !poisonlessRows.Contains((int)wallVector.y))
											{
												trap = (GameObject)Instantiate(blockTrapToSpawn, (wallVector * lc.scale) + new Vector2(-1.312637f, 0f), Quaternion.identity);
												Vector3 poisonRotation = trap.transform.localEulerAngles;
												poisonRotation.z = 270f;
												trap.transform.localEulerAngles = poisonRotation;
												trap.GetComponent<PoisonTrap>().damage = lc.poisonTrapStats.damage;
												trap.GetComponent<PoisonTrap>().Init(hero);
											}
											break;
									}
									if (trap != null) 
									{
										trap.transform.parent = lc.currentLevelContainer.transform;
									}
								}
							}
							trapShouldBeCreated = lc.TrapShouldBeCreated();
							// Floor to the right means the trap faces east.
							if (lc.floorVectors.Contains(wallVector + new Vector2(1f, 0f)))
							{
								if (trapShouldBeCreated || attackOfTheZaeries) 
								{
									if (attackOfTheZaeries || cMan.currentChallenge.type == ChallengeType.SpikeChallenge)
									{
										blockTrapToSpawn = lc.blockTrapPrefabs[0];
									}
									else if (cMan.currentChallenge.type == ChallengeType.AcidTrapChallenge)
									{
										blockTrapToSpawn = lc.blockTrapPrefabs[2];
									}
									else if (trapShouldBeCreated)
									{
										blockTrapToSpawn = lc.GetRandomBlockTrap();
									}
									switch (blockTrapToSpawn.tag) 
									{
										case "Spikes":
											trap = (GameObject)Instantiate(blockTrapToSpawn, (wallVector * lc.scale) + new Vector2(1.5f, 0f), Quaternion.identity);
											Vector3 spikeRotation = trap.transform.localEulerAngles;
											spikeRotation.z = 270f;
											trap.transform.localEulerAngles = spikeRotation;
											spikes = trap.GetComponent<Spikes>();
											spikes.damage = lc.spikeTrapStats.damage;
											spikes.facingEast = true;
											break;
										
										case "PoisonTrap":
											// Exclude passageways by looking for all of the y entries in the passage floor vectors list
											if (!existingPassageFloorVectorY.Contains((int)wallVector.y) && !poisonlessRows.Contains((int)wallVector.y))
											{
												trap = (GameObject)Instantiate(blockTrapToSpawn, (wallVector * lc.scale) + new Vector2(1.312637f, 0f), Quaternion.identity);
												Vector3 poisonRotation = trap.transform.localEulerAngles;
												poisonRotation.z = 90f;
												trap.transform.localEulerAngles = poisonRotation;
												trap.GetComponent<PoisonTrap>().damage = lc.poisonTrapStats.damage;
												trap.GetComponent<PoisonTrap>().Init(hero);
											}
											break;
									}
									if (trap != null) 
									{
										trap.transform.parent = lc.currentLevelContainer.transform;
									}
								}
							}
							// In a zaerie attack every wall with floor above also gets upward
							// spikes.
							if (attackOfTheZaeries && lc.floorVectors.Contains(wallVector + new Vector2(0f, 1f)))
							{
								blockTrapToSpawn = lc.blockTrapPrefabs[0];
								trap = (GameObject)Instantiate(blockTrapToSpawn, (wallVector * lc.scale) + new Vector2(0f, 1.5f), Quaternion.identity);
								Vector3 spikeRotation = trap.transform.localEulerAngles;
								spikeRotation.z = 0f;
								trap.transform.localEulerAngles = spikeRotation;
								Vector3 newScale = trap.transform.localScale;
								newScale.x *= 1f;
								trap.transform.localScale = newScale;
								trap.GetComponent<Spikes>().damage = lc.spikeTrapStats.damage;
								trap.transform.parent = lc.currentLevelContainer.transform;
							}
						}
					}
					Monster monsterZaerie = null;
					// Zaeries can be disabled globally.
					if (!PrefabEnabler.Get().allowZaeries)
					{
						spawnZaeries = false;
					}
					if (spawnZaeries) 
					{
						foreach (Vector2 floorVector in lc.floorVectors) 
						{
							// Zaeries spawn on floor cells whose cell below is not wall, each by
							// lc's roll.
							if (!lc.wallVectors.Contains(floorVector - new Vector2(0f, 1f))) 
							{
								if (lc.WeShouldSpawnAZaerie()) 
								{
									monsterZaerie = ((GameObject)Instantiate(lc.zaeriePrefab, (floorVector * lc.scale), Quaternion.identity)).GetComponent<Monster>();
									monsterZaerie.transform.parent = lc.currentLevelContainer.transform;
									Monster.InitMonster(monsterZaerie.GetComponent<Monster>(), hero, true);
								}
							}
						}
					}
					if (attackOfTheZaeries) 
					{
						List<Monster> monstersThatCanHaveAKey = new List<Monster>();
						foreach (Vector2 floorVector in lc.floorVectors) 
						{
							if (!lc.wallVectors.Contains(floorVector - new Vector2(0f, 1f))) 
							{
								// In a zaerie attack each such cell has a 30% chance of a zaerie,
								// and one of them gets the room's small key.
								if (Random.Range(0f, 1f) <= 0.3f) 
								{
									monsterZaerie = ((GameObject)Instantiate(lc.zaeriePrefab, (floorVector * lc.scale), Quaternion.identity)).GetComponent<Monster>();
									monstersThatCanHaveAKey.Add(monsterZaerie);
									monsterZaerie.transform.parent = lc.currentLevelContainer.transform;
									Monster.InitMonster(monsterZaerie.GetComponent<Monster>(), hero, true);
								}
							}
						}
						lc.GiveSmallKeyToMonster(monstersThatCanHaveAKey[Random.Range(0, monstersThatCanHaveAKey.Count)]);
					}
				}
				// Forces a garbage collection while the loading bar still shows.
				System.GC.Collect();
				step++;
				break;
				
			case 10:
				// *** FINISH UP ***
				lc.roomsCreated.Add(lc.currentLevelContainer.GetComponent<LevelCreatorRoom>());
				// The finished room is registered and kept under this creator before an old room
				// may be emptied.
				lc.roomToCreate.transform.parent = transform;
				lc.EmptyAnOldRoomIfNeeded();
				// Heroes are moved onto the entered passage when one was linked in step 3.
				if (lc.passageHeroIsEntering != null) 
				{
					lc.PositionHeroOnPassage();
				}
				if (jazza != null)
				{
					jazza.Init(hero);
				}
				// The room-name GUI is refreshed; entering any room not named Home adds a blank
				// line and an entry to the combat log.
				lc.UpdateRoomNameGUI();
				if (hero.ui.roomName.GetComponent<GUIText>().text != "Home")
				{
					CombatLog combatLog = hero.ui.combatLog;
					combatLog.AddEntry(string.Empty);
					combatLog.AddEntryWithTextures("You entered " + hero.ui.roomName.GetComponent<GUIText>().text + ".", combatLog.wallTexture, combatLog.heroTexture, combatLog.wallTexture);
				}
				Debug.Log("Entered " + hero.ui.roomName.GetComponent<GUIText>().text + ".");
				// Heroes become dynamic again and the camera resumes following; the loading bar
				// hides after 0.1 s.
				foreach (Hero eachHero in hero.ui.gameInfo.heroes) 
				{
					eachHero.GetComponent<Rigidbody2D>().isKinematic = false;
				}
				hero.ui.loadingBar.Invoke("Hide", 0.1f);
				hero.ui.cameraContainer.enabled = true;
				if (challengeKeeper != null)
				{
					Vector3 keeperScale = challengeKeeper.transform.localScale;
					keeperScale.x = 1f;
					challengeKeeper.transform.localScale = keeperScale;
				}
				Challenge currentChallenge = ChallengeManager.Get().currentChallenge;
				if (currentChallenge.type == ChallengeType.DoubleSpeedChallenge)
				{
					TimeScaleHelper.SetTimeScale(1f);
				}
				// Challenge progress: the stored room is created + cleared - 1, so 21 gives 20.
				if (currentChallenge.type != ChallengeType.None)
				{
					int roomReached = (hero.levelCreator.roomsClearedInPreviousGame + hero.levelCreator.roomsCreated.Count) - 2;
					bool shouldSave = false;
					if (roomReached + 1 > currentChallenge.highestRoomReached)
					{
						shouldSave = true;
					}
					if (currentChallenge.highestRoomReached < roomReached + 1)
					{
						currentChallenge.highestRoomReached = roomReached + 1;
					}
					// The first time room 20 is reached, the current Unix time is recorded.
					if (currentChallenge.timeAchieved < 1 && currentChallenge.highestRoomReached == 20)
					{
						ChallengeManager.Get().currentChallenge.timeAchieved = LocalAchievementManager.GetUnixTimestampFromDateTime(System.DateTime.Now);
						shouldSave = true;
					}
					// Saved only for a new best room or a first completion time.
					if (shouldSave)
					{
						ChallengeManager.Get().SaveToDisk(hero);
					}	
				}
				UpdateChallengeInfo(hero);
				// A finished challenge shows Complete! and the banner is resized to the text.
				if (currentChallenge.highestRoomReached >= 20)
				{
					GUIText challengeInfoText = hero.ui.challengeInfo.GetComponent<GUIText>();
					challengeInfoText.text = currentChallenge.title + ": <color=" + Coin.fontColor + ">Complete!</color>";
					GUITexture challengeInfoBody = hero.ui.challengeInfo.GetComponent<RoomNumber>().GetBackground();
					Rect challengeInfoBodyRect = challengeInfoBody.pixelInset;
					challengeInfoBodyRect.width = -(challengeInfoText.GetScreenRect().width + 20f);
					challengeInfoBody.pixelInset = challengeInfoBodyRect;
				}
				TimeScaleHelper.SetTimeScale(1f);
				// lc reveals the room; removing this component ends the build.
				lc.FinishCreatingRoomAndReveal();
				Destroy(GetComponent<RoomCreator>());
				break;
		}
	}

	/// <summary>
	/// Shows the active challenge title in a banner and moves the room name below it; does nothing
	/// without an active challenge.
	/// </summary>
	public static void UpdateChallengeInfo(Hero hero)
	{
		if (ChallengeManager.Get().currentChallenge.type != ChallengeType.None)
		{
			ChallengeManager.CreateChallengeModeIsActiveObjectIfNotExists();
			RoomNumber challengeInfo = hero.ui.challengeInfo.GetComponent<RoomNumber>();
			GUIText challengeInfoText = hero.ui.challengeInfo.GetComponent<GUIText>();
			challengeInfoText.text = ChallengeManager.Get().currentChallenge.title;
			// The banner width is set to the negative text width plus 20: text 180 wide gives
			// -200.
			Rect challengeInfoBodyRect = challengeInfo.GetBackground().pixelInset;
			challengeInfoBodyRect.width = -(challengeInfoText.GetScreenRect().width + 20f);
			challengeInfo.GetBackground().pixelInset = challengeInfoBodyRect;
			// Challenge text sits at -19 with its background at -10; room name at -52, background
			// at -43.
			Vector2 challengeInfoPosition = challengeInfoText.pixelOffset;
			challengeInfoPosition.y = -19f;
			challengeInfoText.pixelOffset = challengeInfoPosition;
			Rect challengeInfoBackground = challengeInfo.GetBackground().pixelInset;
			challengeInfoBackground.y = -10f;
			challengeInfo.GetBackground().pixelInset = challengeInfoBackground;
			GUIText roomNameText = hero.ui.roomName.GetComponent<GUIText>();
			Vector2 roomNamePosition = roomNameText.pixelOffset;
			roomNamePosition.y = -52f;
			roomNameText.pixelOffset = roomNamePosition;
			RoomNumber roomName = hero.ui.roomName.GetComponent<RoomNumber>();
			Rect roomNameBackground = roomName.GetBackground().pixelInset;
			roomNameBackground.y = -43f;
			roomName.GetBackground().pixelInset = roomNameBackground;
			// The banner is switched on only if it is inactive.
			if (!hero.ui.challengeInfo.gameObject.activeSelf)
			{
				hero.ui.challengeInfo.gameObject.SetActive(true);
			}
		}
	}
}
