/*
 * Turns the running game's heroes, their inventory, gear and stats, room progress, enemy stat
 * tables and active challenge into a SavedGame written through SaveLoad, and rebuilds that state
 * on freshly spawned heroes when loading. Awake publishes the component through the static global,
 * and Start fetches the hero whose ui, levelCreator and weaponWheel both SaveGame and LoadGame
 * walk, so neither may run before Start. Saving turns each live item into a type string or textID
 * plus its name, rarity and attributes. Loading maps those strings back to prefabs on
 * prefabMaster, instantiates them and hands them to TreasureChest helpers. The file name depends
 * on the hero count, and GetSavePath picks the folder for the save, load and delete paths.
 */
using UnityEngine;

public class GameSaver : MonoBehaviour
{
	/// <summary>
	/// Resolved in Start; SaveGame and LoadGame reach every other hero, the UI and the level
	/// creator through this one hero.
	/// </summary>
	public Hero hero;
	/// <summary>
	/// Set in Awake; static so other code can reach the single saver without a scene lookup.
	/// </summary>
	public static GameSaver global;
	
	/// <summary>
	/// Holds the SavedGame that LoadGame accepted; it is assigned only when the loaded data passed
	/// the validity check.
	/// </summary>
	public SavedGame loadedSavedGame;
	/// <summary>
	/// Assigned only after SaveLoad.SaveFile reports success, so a failed write leaves the previous
	/// value in place.
	/// </summary>
	public SavedGame savedSavedGame;
	
	
	
	/// <summary>
	/// Awake runs before Start on objects in a loaded scene, so global is already set when other
	/// components reach it from their own Start.
	/// </summary>
	public void Awake()
	{
		global = GetComponent<GameSaver>();
	}
	
	public void Start()
	{
		hero = Hero.GetHero();
	}
	
	
	/// <summary>
	/// Removes the save for a given hero count under two names: one without and one with
	/// SaveLoad.FileExtension before the fixed suffix. SaveGame writes only the second form. For
	/// heroCount 2 both names start "SavedGame_2Players", and for 1 the singular
	/// "SavedGame_1Player". A name is logged only when SaveLoad.DeleteFile returns true, so a
	/// missing file passes silently.
	/// </summary>
	public static void DeleteSavedGameFile(int heroCount)
	{
		string path = GetSavePath() + "/SavedGame_" + heroCount + (heroCount == 1 ? "Player" : "Players") + ".tallowmere";
		bool success = SaveLoad.DeleteFile(path);
		if (success)
		{
			Debug.Log("Deleted file " + path);
		}
		path = GetSavePath() + "/SavedGame_" + heroCount + (heroCount == 1 ? "Player" : "Players") + "." + SaveLoad.FileExtension + ".tallowmere";
		success = SaveLoad.DeleteFile(path);
		if (success)
		{
			Debug.Log("Deleted file " + path);
		}
	}
	
	
	/// <summary>
	/// Builds one SavedGame from all heroes and the level creator, then writes it under a name
	/// chosen by the saved hero count. Heroes are stored in gameInfo order, which LoadGame relies
	/// on when it pairs savedHeroes with live heroes by index.
	/// </summary>
	public void SaveGame()
	{
		// When the dev console's cheat lines are visible, nothing is written and savedSavedGame
		// keeps its old value.
		if (hero.ui.devConsole.cheatLines.gameObject.activeSelf)
		{
			Debug.Log("Not saving game because cheats have been used.");
			return;
		}
		
		SavedGame savedGame = new SavedGame();
		savedGame.savedGameVersion = 1;
		// Play time carries across sessions: with Time.time 500, timeSpawned 100 and 300 seconds
		// from an earlier save, 700 is stored. LoadGame puts this total back into
		// timeElapsedFromPreviousSavedGame.
		savedGame.timeElapsed = Time.time - hero.timeSpawned + hero.timeElapsedFromPreviousSavedGame;
		// The current room is treated as not yet cleared: in room 5, roomsCleared is 4.
		savedGame.roomsCleared = hero.levelCreator.GetCurrentRoomNumber() - 1;
		
		foreach (Hero hero in hero.ui.gameInfo.heroes)
		{
			SavedHero savedHero = new SavedHero();
			savedHero.baseDamage = hero.baseDamage;
			savedHero.smallKeys = hero.smallKeys;
			savedHero.health = hero.health;
			// The gear bonus is taken off so the stored value is the hero's own maximum. For
			// example, maxHealth 12 with gear_maxHealth 2 stores 10.
			savedHero.maxHealth = hero.maxHealth - hero.passives.gear_maxHealth;
			savedHero.kittensSacrificed = hero.kittensSacrificed;
			savedHero.eventsCompleted = hero.eventsCompleted;
			savedHero.coins = hero.coins;
			savedHero.souls = hero.souls;
			savedHero.maxSouls = hero.maxSouls;
			savedHero.jumps = hero.stats.jumps;
			savedHero.coinsEarned = hero.stats.coinsEarned;
			savedHero.coinsSpent = hero.stats.coinsSpent;
			savedHero.enemiesSlain = hero.stats.enemiesSlain;
			savedHero.treasureChestsOpened = hero.stats.treasureChestsOpened;
			savedHero.damageTaken = hero.stats.damageTaken;
			savedHero.damageDealt = hero.stats.damageDealt;
			savedHero.attacksPerformed = hero.stats.attacksPerformed;
			savedHero.healthRecovered = hero.stats.healthRecovered;
			savedHero.shieldBlocks = hero.stats.shieldBlocks;
			savedHero.itemsGainedFromChests = hero.stats.itemsGainedFromChests;
			savedHero.itemsPurchased = hero.stats.itemsPurchased;
			savedHero.itemsSold = hero.stats.itemsSold;
			savedHero.soulsEarned = hero.stats.soulsEarned;
			// Only the count of soul groups is kept. LoadGame creates that many new groups at the
			// hero's position.
			savedHero.soulGroups = hero.soulGroups.Count;
			savedHero.soulGroupsTurnedIn = hero.soulGroupsTurnedIn;
			savedHero.savedPassives.critChance = hero.passives.critChance;
			savedHero.savedPassives.extraCoins = hero.passives.extraCoins;
			savedHero.savedPassives.extraHealthDropChance = hero.passives.extraHealthDropChance;
			savedHero.savedPassives.extraSouls = hero.passives.extraSouls;
			savedHero.savedPassives.reducedStunDuration = hero.passives.reducedStunDuration;
			savedHero.savedPassives.healthOnKill = hero.passives.healthOnKill;
			savedHero.savedPassives.acidResistance = hero.passives.acidResistance;
			savedHero.savedPassives.fireResistance = hero.passives.fireResistance;
			savedHero.savedPassives.lightningResistance = hero.passives.lightningResistance;
			savedHero.savedPassives.physicalResistance = hero.passives.physicalResistance;
			savedHero.savedPassives.resistAll = hero.passives.resistAll;
			savedHero.savedPassives.healthRegen = hero.passives.healthRegen;
			
			
			// Reused by the weapon, shield, hat and outfit sections; each one reassigns it before
			// reading it.
			EquipmentAttributes equipmentAttributes = null;
			// Weapon2 is tested before Consumable, so an item carrying both components is saved
			// only as a weapon. Items with neither component are not saved.
			foreach (InventoryItem inventoryItem in hero.inventory.items)
			{
				Weapon2 weapon2 = inventoryItem.GetComponent<Weapon2>();
				Consumable consumable = inventoryItem.GetComponent<Consumable>();
				
				if (weapon2 != null)
				{
					SavedWeapon savedWeapon = new SavedWeapon();
					
					if (weapon2.gameObject.GetComponent<FlagBanner>() != null)
					{
						// A flag banner is not saved; the scan moves on to the next item, so
						// weapons and potions listed after it are still saved.
						continue;
					}
					
					// The first matching component decides the type string. A weapon that matches
					// none keeps SavedWeapon's default weaponType, and LoadGame's switch then
					// finds no prefab for it and drops it without a warning.
					if (weapon2.gameObject.GetComponent<Axe>() != null)
					{
						savedWeapon.weaponType = "Axe";
					}
					else if (weapon2.gameObject.GetComponent<RocketLauncher>() != null)
					{
						savedWeapon.weaponType = "RocketLauncher";
					}
					else if (weapon2.gameObject.GetComponent<IceWand>() != null)
					{
						savedWeapon.weaponType = "IceWand";
					}
					else if (weapon2.gameObject.GetComponent<EmeraldDagger>() != null)
					{
						savedWeapon.weaponType = "EmeraldDagger";
					}
					else if (weapon2.gameObject.GetComponent<BaseballGrenade>() != null)
					{
						savedWeapon.weaponType = "BaseballGrenade";
					}
					else if (weapon2.gameObject.GetComponent<Katana>() != null)
					{
						savedWeapon.weaponType = "Katana";
					}
					else if (weapon2.gameObject.GetComponent<Flamethrower>() != null)
					{
						savedWeapon.weaponType = "Flamethrower";
					}
					else if (weapon2.gameObject.GetComponent<SpikedClub>() != null)
					{
						savedWeapon.weaponType = "SpikedClub";
					}
					else if (weapon2.gameObject.GetComponent<MrBiggunsWeapon>() != null)
					{
						savedWeapon.weaponType = "MrBiggunsWeapon";
					}
					
					// Every saved weapon must carry an EquipmentAttributes component, because its
					// name and rarity are read without a null check. Each attribute is passed
					// through CreateCopy before being stored.
					equipmentAttributes = weapon2.GetComponent<EquipmentAttributes>();
					savedWeapon.equipmentName = equipmentAttributes.equipmentName;
					savedWeapon.rarity = equipmentAttributes.rarity;
					foreach (EquipmentAttribute attrib in equipmentAttributes.attributes)
					{
						savedWeapon.attributes.Add(attrib.CreateCopy());
					}
					
					// Reference comparison with the inventory's equipped item, which LoadGame uses
					// to equip the rebuilt weapon again.
					savedWeapon.isEquipped = hero.inventory.equippedItem == weapon2;
					
					// Wheel positions are recorded only in single-hero games, and always from the
					// main hero's wheel. IndexOf gives the slot's position; an item in the third
					// slot stores 2. Items on no slot, and every item in multiplayer, keep the
					// default index.
					if (this.hero.ui.gameInfo.heroes.Count == 1)
					{
						foreach (WeaponWheelSlot slot in this.hero.ui.weaponWheel.slots)
						{
							if (slot.correspondingInventoryItem != null)
							{
								if (slot.correspondingInventoryItem == inventoryItem)
								{
									int slotIndex = this.hero.ui.weaponWheel.slots.IndexOf(slot);
									savedWeapon.weaponWheelSlotIndex = slotIndex;
									break;
								}
							}
						}
					}
					
					savedHero.savedWeapons.Add(savedWeapon);
				}
				else if (consumable != null)
				{
					SavedConsumable savedConsumable = new SavedConsumable();
					
					// Only the two potion kinds get a type string. Any other consumable takes the
					// warning branch below and is left out of the save.
					if (consumable.GetComponent<HealthPotion>() != null)
					{
						savedConsumable.consumableType = "HealthPotion";
					}
					else if (consumable.GetComponent<AntiStunPotion>() != null)
					{
						savedConsumable.consumableType = "AntiStunPotion";
					}
					
					// The type string must be non-empty for the potion to be stored with its
					// quantity, equipped flag and wheel slot.
					if (savedConsumable.consumableType.Length > 0)
					{
						savedConsumable.quantity = consumable.quantity;
						
						savedConsumable.isEquipped = hero.inventory.equippedItem == consumable;
						
						if (this.hero.ui.gameInfo.heroes.Count == 1)
						{
							foreach (WeaponWheelSlot slot in this.hero.ui.weaponWheel.slots)
							{
								if (slot.correspondingInventoryItem != null)
								{
									if (slot.correspondingInventoryItem == inventoryItem)
									{
										int slotIndex = this.hero.ui.weaponWheel.slots.IndexOf(slot);
										savedConsumable.weaponWheelSlotIndex = slotIndex;
										break;
									}
								}
							}
						}
						
						savedHero.savedConsumables.Add(savedConsumable);
					}
					else
					{
						Debug.LogWarning("Warning: savedConsumable.consumableType is null");
					}
				}
			}
			
			// Shields, hats and outfits come from the hero's em lists rather than the inventory.
			// Their textID is what LoadGame's prefab switches match on, and isEquipped marks the
			// one currently worn.
			foreach (Shield shield in hero.em.shields)
			{
				SavedShield savedShield = new SavedShield();
				savedShield.textID = shield.textID;
				equipmentAttributes = shield.GetComponent<EquipmentAttributes>();
				savedShield.equipmentName = equipmentAttributes.equipmentName;
				savedShield.rarity = equipmentAttributes.rarity;
				foreach (EquipmentAttribute attrib in equipmentAttributes.attributes)
				{
					savedShield.attributes.Add(attrib.CreateCopy());
				}
				savedShield.isEquipped = hero.shield == shield;
				savedHero.savedShields.Add(savedShield);
			}
			
			// Same layout as the shield section, keyed by textID and compared with hero.hat.
			foreach (Hat hat in hero.em.hats)
			{
				SavedHat savedHat = new SavedHat();
				savedHat.textID = hat.textID;
				equipmentAttributes = hat.GetComponent<EquipmentAttributes>();
				savedHat.equipmentName = equipmentAttributes.equipmentName;
				savedHat.rarity = equipmentAttributes.rarity;
				foreach (EquipmentAttribute attrib in equipmentAttributes.attributes)
				{
					savedHat.attributes.Add(attrib.CreateCopy());
				}
				savedHat.isEquipped = hero.hat == hat;
				savedHero.savedHats.Add(savedHat);
			}
			
			// Same layout again, compared with hero.outfit.
			foreach (Outfit outfit in hero.em.outfits)
			{
				SavedOutfit savedOutfit = new SavedOutfit();
				savedOutfit.textID = outfit.textID;
				equipmentAttributes = outfit.GetComponent<EquipmentAttributes>();
				savedOutfit.equipmentName = equipmentAttributes.equipmentName;
				savedOutfit.rarity = equipmentAttributes.rarity;
				foreach (EquipmentAttribute attrib in equipmentAttributes.attributes)
				{
					savedOutfit.attributes.Add(attrib.CreateCopy());
				}
				savedOutfit.isEquipped = hero.outfit == outfit;
				savedHero.savedOutfits.Add(savedOutfit);
			}
			
			savedGame.savedHeroes.Add(savedHero);
		}
		
		// Completed room sequence names come from GameInfo.global, not from the hero. LoadGame
		// matches these names against room sequence GameObject names.
		foreach (string completedSequence in GameInfo.global.roomSequencesCompleted)
		{
			savedGame.roomSequencesCompleted.Add(completedSequence);
		}
		
		// Room numbers are copied one by one into the save's own list, so later changes to the
		// level creator's list do not alter the SavedGame.
		foreach (int roomNumber in hero.levelCreator.roomNumbersToLevelUpEnemyStats)
		{
			savedGame.roomNumbersToLevelUpEnemyStats.Add(roomNumber);
		}
		
		// Each enemy and trap stat table is passed through CreateCopy before storing. LoadGame
		// reverses this with another CreateCopy.
		savedGame.archerStats = hero.levelCreator.archerStats.CreateCopy();
		savedGame.bloatStats = hero.levelCreator.bloatStats.CreateCopy();
		savedGame.conductorStats = hero.levelCreator.conductorStats.CreateCopy();
		savedGame.fireMageStats = hero.levelCreator.fireMageStats.CreateCopy();
		savedGame.ogreStats = hero.levelCreator.ogreStats.CreateCopy();
		savedGame.zaerieStats = hero.levelCreator.zaerieStats.CreateCopy();
		savedGame.leaperStats = hero.levelCreator.leaperStats.CreateCopy();
		savedGame.flailKnightStats = hero.levelCreator.flailKnightStats.CreateCopy();
		savedGame.feelerStats = hero.levelCreator.feelerStats.CreateCopy();
		savedGame.bloatStats = hero.levelCreator.bloatStats.CreateCopy();
		savedGame.hydraStats = hero.levelCreator.hydraStats.CreateCopy();
		savedGame.jazzaStats = hero.levelCreator.jazzaStats.CreateCopy();
		savedGame.biggunsStats = hero.levelCreator.biggunsStats.CreateCopy();
		savedGame.poisonTrapStats = hero.levelCreator.poisonTrapStats.CreateCopy();
		savedGame.spikeTrapStats = hero.levelCreator.spikeTrapStats.CreateCopy();
		savedGame.pinwheelStats = hero.levelCreator.pinwheelStats.CreateCopy();
		
		savedGame.challengeType = ChallengeManager.Get().currentChallenge.type;
		
		// The name uses the saved hero count. One hero gives "SavedGame_1Player", then ".",
		// SaveLoad.FileExtension and the fixed suffix, which is the second name
		// DeleteSavedGameFile removes.
		string path = GetSavePath() + "/SavedGame_" + savedGame.savedHeroes.Count + (savedGame.savedHeroes.Count == 1 ? "Player" : "Players") + "." + SaveLoad.FileExtension + ".tallowmere";
		bool success = SaveLoad.SaveFile(path, savedGame);
		if (success)
		{
			Debug.Log("SavedGame written to: " + path);
			savedSavedGame = savedGame;
		}
		else
		{
			Debug.LogWarning("Failed to write SavedGame");
		}
	}


	/// <summary>
	/// Returns the folder used by all the save paths. It defaults to Application.persistentDataPath
	/// and changes only when a GameObject tagged IS_STEAM exists in the scene.
	/// </summary>
	public static string GetSavePath()
	{
		string path = Application.persistentDataPath;
		if (GameObject.FindWithTag("IS_STEAM") != null)
		{
			// Windows and Linux players use the parent of the data folder, "/..", while macOS goes
			// two levels up with "/../..". Any other platform keeps persistentDataPath even when
			// the tag is present.
			if (Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.LinuxPlayer)
			{
				path = Application.dataPath + "/..";
			}
			else if (Application.platform == RuntimePlatform.OSXPlayer)
			{
				path = Application.dataPath + "/../..";
			}
		}
		return path;
	}
	
	
	/// <summary>
	/// Reads the save for the current hero count and, if it passes the check, restores the
	/// challenge, room progress, every hero's stats, soul groups and gear, and the enemy stat
	/// tables. Each hero's starting items are destroyed before the saved gear is instantiated.
	/// </summary>
	public void LoadGame()
	{
		// Looked up by the live hero count, so a two-player session only ever reads the two-player
		// file.
		SavedGame savedGame = FileLoader.GetSavedGame(hero.ui.gameInfo.heroes.Count);
		// A save counts as valid only if it has at least one hero and the first hero has at least
		// one weapon. Anything else, including null, only logs a warning and changes nothing.
		if (savedGame != null && savedGame.savedHeroes.Count > 0 && savedGame.savedHeroes[0].savedWeapons.Count > 0)
		{
			Debug.Log("SavedGame loaded okay.");
			hero.ui.savedGameLoadedOkay.SetActive(true);
			
			loadedSavedGame = savedGame;
			
			// The first challenge whose type matches becomes current, and RoomCreator is told so
			// the room's challenge info follows. None leaves the current challenge as it is.
			if (savedGame.challengeType != ChallengeType.None)
			{
				foreach (Challenge challenge in ChallengeManager.Get().challenges)
				{
					if (challenge.type == savedGame.challengeType)
					{
						ChallengeManager.Get().SetCurrentChallenge(challenge);
						RoomCreator.UpdateChallengeInfo(hero);
						break;
					}
				}
			}
			
			hero.levelCreator.roomsClearedInPreviousGame = savedGame.roomsCleared;
			 
			// Each completed name is added to gameInfo, and the first room sequence whose
			// GameObject name matches is removed from the level creator. The break means a name
			// listed twice removes two sequences, one per listing.
			foreach (string completedSequence in savedGame.roomSequencesCompleted)
			{
				hero.ui.gameInfo.roomSequencesCompleted.Add(completedSequence);
				
				for (int i = 0; i < hero.levelCreator.roomSequences.Count; i ++)
				{
					if (hero.levelCreator.roomSequences[i].gameObject.name == completedSequence)
					{
						hero.levelCreator.roomSequences.RemoveAt(i);
						break;
					}
				}
			}
			
			// Heroes are paired with savedHeroes by position, so the save must hold at least as
			// many heroes as are playing. The hero-count file name normally guarantees this.
			for (int heroCount = 0; heroCount < hero.ui.gameInfo.heroes.Count; heroCount++)
			{
				Hero h = hero.ui.gameInfo.heroes[heroCount];
				h.wasLoadedFromSave = true;
				
				// Each loaded hero is moved 18 units along x, and its camera container jumps to
				// the new position with it.
				Vector3 spawnPosition = h.transform.position;
				spawnPosition.x += 18;
				h.transform.position = spawnPosition;
				h.ui.cameraContainer.transform.position = h.transform.position;
				
				h.timeElapsedFromPreviousSavedGame = savedGame.timeElapsed;
				
				SavedHero savedHero = savedGame.savedHeroes[heroCount];
				h.baseDamage = savedHero.baseDamage;
				h.maxHealth = savedHero.maxHealth;
				// Health is only a placeholder here. The saved value is applied at the end of the
				// loop, after gear has been equipped.
				h.health = h.maxHealth;
				h.smallKeys = savedHero.smallKeys;
				h.kittensSacrificed = savedHero.kittensSacrificed;
				h.eventsCompleted = savedHero.eventsCompleted;
				h.coins = savedHero.coins;
				h.maxSouls = savedHero.maxSouls;
				h.stats.jumps = savedHero.jumps;
				h.stats.coinsEarned = savedHero.coinsEarned;
				h.stats.coinsSpent = savedHero.coinsSpent;
				h.stats.enemiesSlain = savedHero.enemiesSlain;
				h.stats.treasureChestsOpened = savedHero.treasureChestsOpened;
				h.stats.damageTaken = savedHero.damageTaken;
				h.stats.damageDealt = savedHero.damageDealt;
				h.stats.attacksPerformed = savedHero.attacksPerformed;
				h.stats.healthRecovered = savedHero.healthRecovered;
				h.stats.shieldBlocks = savedHero.shieldBlocks;
				h.stats.itemsGainedFromChests = savedHero.itemsGainedFromChests;
				h.stats.itemsPurchased = savedHero.itemsPurchased;
				h.stats.itemsSold = savedHero.itemsSold;
				h.stats.soulsEarned = savedHero.soulsEarned;
				h.souls = savedHero.souls;
				h.soulGroupsTurnedIn = savedHero.soulGroupsTurnedIn;
				
				// Soul groups are rebuilt by count at the hero's position. A disabled group is
				// still added to soulGroups, so the next save writes the same count.
				for (int soulGroup = 0; soulGroup < savedHero.soulGroups; soulGroup ++)
				{
					SoulGroup newGroup = ((GameObject)Instantiate(hero.ui.prefabMaster.soulGroup, h.transform.position, Quaternion.identity)).GetComponent<SoulGroup>();
					
					Punishments punishments = hero.ui.punisher.finalPunishments;
					// The group is deactivated only when all three punishment checks, red, green
					// and purple vials, are true at once; otherwise it is initialised for this
					// hero.
					bool allRedAndPurpleDisabled = punishments.NoRedLevelUpVials() && punishments.NoGreenLevelUpVials() && punishments.NoPurpleLevelUpVials();
					if (allRedAndPurpleDisabled)
					{
						newGroup.gameObject.SetActive(false);
					}
					else
					{
						newGroup.Init(h);
					}
					
					h.soulGroups.Add(newGroup);
				}
				
				h.passives.critChance = savedHero.savedPassives.critChance;
				h.passives.extraCoins = savedHero.savedPassives.extraCoins;
				h.passives.extraHealthDropChance = savedHero.savedPassives.extraHealthDropChance;
				h.passives.extraSouls = savedHero.savedPassives.extraSouls;
				h.passives.reducedStunDuration = savedHero.savedPassives.reducedStunDuration;
				h.passives.healthOnKill = savedHero.savedPassives.healthOnKill;
				h.passives.acidResistance = savedHero.savedPassives.acidResistance;
				h.passives.fireResistance = savedHero.savedPassives.fireResistance;
				h.passives.lightningResistance = savedHero.savedPassives.lightningResistance;
				h.passives.physicalResistance = savedHero.savedPassives.physicalResistance;
				h.passives.resistAll = savedHero.savedPassives.resistAll;
				h.passives.healthRegen = savedHero.savedPassives.healthRegen;
				
				// Each hero must start with at least two inventory items, one shield and one
				// outfit, which are replaced by the saved gear. The items are taken off the weapon
				// wheel first so no slot keeps a reference to them.
				h.ui.weaponWheel.RemoveInventoryItemFromWheel(h.inventory.items[0]);
				h.ui.weaponWheel.RemoveInventoryItemFromWheel(h.inventory.items[1]);
				Destroy(h.inventory.items[0].gameObject);
				Destroy(h.inventory.items[1].gameObject);
				// RemoveAt(0) runs twice because after the first removal the former second item
				// moves to index 0.
				h.inventory.items.RemoveAt(0);
				h.inventory.items.RemoveAt(0);
				
				Destroy(h.em.shields[0].gameObject);
				h.em.shields.RemoveAt(0);
				
				Destroy(h.em.outfits[0].gameObject);
				h.em.outfits.RemoveAt(0);
				
				// The references are cleared so only the restored gear ends up equipped. No
				// starting hat is removed.
				h.inventory.equippedItem = null;
				h.outfit = null;
				h.shield = null;
				
				// Acquisition speech is muted while saved gear is handed over and switched back on
				// after the weapons.
				h.inventory.playAcquiredSpeech = false;

				foreach (SavedShield savedShield in savedHero.savedShields)
				{
					GameObject sheildPrefab = null;
					// An unknown textID leaves the prefab null, and that shield is skipped with a
					// warning.
					switch (savedShield.textID)
					{
						case "DefaultShield":
							sheildPrefab = h.ui.prefabMaster.defaultShield;
							break;
						case "DarsonsShield":
							sheildPrefab = h.ui.prefabMaster.darsonsShield;
							break;
						case "GhoulhideShield":
							sheildPrefab = h.ui.prefabMaster.ghoulhideShield;
							break;
					}
					
					if (sheildPrefab != null)
					{
						GameObject shieldObject = (GameObject)Instantiate(sheildPrefab, h.transform.position, Quaternion.identity);
						// The attribute component is added fresh and filled from the saved
						// attributes, copying type and amount into new EquipmentAttribute objects.
						// SetText is then called once the list is complete.
						TreasureChest.InitShieldVars(shieldObject.GetComponent<Shield>());
						
						EquipmentAttributes equipmentAttributes = shieldObject.AddComponent<EquipmentAttributes>();
						equipmentAttributes.equipmentName = savedShield.equipmentName;
						equipmentAttributes.rarity = savedShield.rarity;
						foreach (EquipmentAttribute savedAttribute in savedShield.attributes)
						{
							EquipmentAttribute equipmentAttribute = new EquipmentAttribute();
							equipmentAttribute.attributeType = savedAttribute.attributeType;
							equipmentAttribute.amount = savedAttribute.amount;
							equipmentAttributes.attributes.Add(equipmentAttribute);
						}
						equipmentAttributes.SetText();

						// The saved flag goes to InitLootForHero, and only equipped pieces then
						// get Equip(h). Hats and outfits below follow the same steps.
						TreasureChest.InitLootForHero(null, shieldObject, h, savedShield.isEquipped);
						if (savedShield.isEquipped)
						{
							shieldObject.GetComponent<Shield>().Equip(h);
						}
					}
					else
					{
						Debug.LogWarning("savedShield.textID of " + savedShield.textID + " is invalid");
					}
				}
				
				// Hats restore exactly the saved list, since the hero had no starting hat removed.
				foreach (SavedHat savedHat in savedHero.savedHats)
				{
					GameObject hatPrefab = null;
					switch (savedHat.textID)
					{
						case "GhoulhideMask":
							hatPrefab = h.ui.prefabMaster.ghoulhideHelm;
							break;
						case "AdventurerHat":
							hatPrefab = h.ui.prefabMaster.adventureHat;
							break;
						case "DarsonsHelm":
							hatPrefab = h.ui.prefabMaster.darsonsHelm;
							break;
						case "MercenaryHelm":
							hatPrefab = h.ui.prefabMaster.mercenaryHelm;
							break;
					}
					
					if (hatPrefab != null)
					{
						GameObject hatObject = (GameObject)Instantiate(hatPrefab, h.transform.position, Quaternion.identity);
						TreasureChest.InitHeadgearVars(hatObject.GetComponent<Hat>());
						
						EquipmentAttributes equipmentAttributes = hatObject.AddComponent<EquipmentAttributes>();
						equipmentAttributes.equipmentName = savedHat.equipmentName;
						equipmentAttributes.rarity = savedHat.rarity;
						foreach (EquipmentAttribute savedAttribute in savedHat.attributes)
						{
							EquipmentAttribute equipmentAttribute = new EquipmentAttribute();
							equipmentAttribute.attributeType = savedAttribute.attributeType;
							equipmentAttribute.amount = savedAttribute.amount;
							equipmentAttributes.attributes.Add(equipmentAttribute);
						}
						equipmentAttributes.SetText();
						
						TreasureChest.InitLootForHero(null, hatObject, h, savedHat.isEquipped);
						if (savedHat.isEquipped)
						{
							hatObject.GetComponent<Hat>().Equip(h);
						}
					}
					else
					{
						Debug.LogWarning("Warning: hatPrefab is null for " + savedHat.textID);
					}
				}
				
				// Unknown outfit textIDs are skipped with a warning, like shields and hats.
				foreach (SavedOutfit savedOutfit in savedHero.savedOutfits)
				{
					GameObject outfitPrefab = null;
					switch (savedOutfit.textID)
					{
						case "TreasureHunterOutfit":
							outfitPrefab = h.ui.prefabMaster.treasureHunterOutfit;
							break;
						case "AdventurerOutfit":
							outfitPrefab = h.ui.prefabMaster.adventurerOutfit;
							break;
						case "DarsonsArmour":
							outfitPrefab = h.ui.prefabMaster.darsonsArmour;
							break;
						case "Ghoulhide":
							outfitPrefab = h.ui.prefabMaster.ghoulhideArmour;
							break;
						case "MercenarySuit":
							outfitPrefab = h.ui.prefabMaster.mercenarySuit;
							break;
					}
					
					if (outfitPrefab != null)
					{
						GameObject outfitObject = (GameObject)Instantiate(outfitPrefab, h.transform.position, Quaternion.identity);
						TreasureChest.InitOutfitVars(outfitObject.GetComponent<Outfit>());
						
						EquipmentAttributes equipmentAttributes = outfitObject.AddComponent<EquipmentAttributes>();
						equipmentAttributes.equipmentName = savedOutfit.equipmentName;
						equipmentAttributes.rarity = savedOutfit.rarity;
						foreach (EquipmentAttribute savedAttribute in savedOutfit.attributes)
						{
							EquipmentAttribute equipmentAttribute = new EquipmentAttribute();
							equipmentAttribute.attributeType = savedAttribute.attributeType;
							equipmentAttribute.amount = savedAttribute.amount;
							equipmentAttributes.attributes.Add(equipmentAttribute);
						}
						equipmentAttributes.SetText();
						
						TreasureChest.InitLootForHero(null, outfitObject, h, savedOutfit.isEquipped);
						if (savedOutfit.isEquipped)
						{
							outfitObject.GetComponent<Outfit>().Equip(h);
						}
					}
					else
					{
						Debug.LogWarning("Warning: outfitPrefab is null for " + savedOutfit.textID);
					}
				}
				
				// The wheel stays closed to new items while consumables and weapons are restored.
				// It is opened only around InitSlotItemToSlot, so items land in their saved slot
				// and nowhere else.
				hero.ui.weaponWheel.allowNewItems = false;
				
				// Consumables are restored before weapons. Each keeps its saved quantity and
				// equipped flag and goes through the same loot setup.
				foreach (SavedConsumable savedConsumable in savedHero.savedConsumables)
				{
					GameObject consumableObject = null;
					switch (savedConsumable.consumableType)
					{
						case "HealthPotion":
							consumableObject = h.ui.prefabMaster.healthPotion;
							break;
						case "AntiStunPotion":
							consumableObject = h.ui.prefabMaster.antiStunPotion;
							break;
					}
					
					if (consumableObject != null)
					{
						consumableObject = (GameObject)Instantiate(consumableObject, h.transform.position, Quaternion.identity);
						consumableObject.GetComponent<Consumable>().quantity = savedConsumable.quantity;
						TreasureChest.InitLootForHero(null, consumableObject, h, savedConsumable.isEquipped);
						
						if (savedConsumable.isEquipped)
						{
							h.inventory.Equip(consumableObject, true);
						}
						
						// A non-negative index is used directly on the main hero's wheel slots, so
						// it must be within range of that list.
						if (savedConsumable.weaponWheelSlotIndex >= 0)
						{
							hero.ui.weaponWheel.allowNewItems = true;
							hero.ui.weaponWheel.InitSlotItemToSlot(hero.ui.weaponWheel.slots[savedConsumable.weaponWheelSlotIndex], consumableObject.GetComponent<InventoryItem>());
							hero.ui.weaponWheel.allowNewItems = false;
						}
					}
					else
					{
						Debug.LogWarning("Warning: consumableObject is null for type '" + savedConsumable.consumableType + "'");
					}
				}
				
				// Weapons follow the consumable pattern but also rebuild their attribute component
				// from the save.
				foreach (SavedWeapon savedWeapon in savedHero.savedWeapons)
				{
					GameObject weaponObject = null;
					EquipmentAttributes equipmentAttributes = null;
					
					GameObject thePrefab = null;
					switch (savedWeapon.weaponType)
					{
						case "Axe":
							thePrefab = hero.ui.prefabMaster.axe;
							break;
						case "RocketLauncher":
							thePrefab = hero.ui.prefabMaster.rocketLauncher;
							break;
						case "IceWand":
							thePrefab = hero.ui.prefabMaster.iceWand;
							break;
						case "Flamethrower":
							thePrefab = hero.ui.prefabMaster.flamethrower;
							break;
						case "EmeraldDagger":
							thePrefab = hero.ui.prefabMaster.emeraldDagger;
							break;
						case "Katana":
							thePrefab = hero.ui.prefabMaster.katana;
							break;
						case "BaseballGrenade":
							thePrefab = hero.ui.prefabMaster.baseballGrenade;
							break;
						case "SpikedClub":
							thePrefab = hero.ui.prefabMaster.spikedClub;
							break;
						case "MrBiggunsWeapon":
							thePrefab = hero.ui.prefabMaster.mrBiggunsWeapon;
							break;
					}
					// An unknown weaponType leaves weaponObject null, and that weapon is dropped
					// without a warning.
					if (thePrefab != null)
					{
						weaponObject = (GameObject)Instantiate(thePrefab, h.transform.position, Quaternion.identity);
					}
					
					if (weaponObject != null)
					{
						equipmentAttributes = weaponObject.AddComponent<EquipmentAttributes>();
						equipmentAttributes.equipmentName = savedWeapon.equipmentName;
						equipmentAttributes.rarity = savedWeapon.rarity;
						foreach (EquipmentAttribute savedAttribute in savedWeapon.attributes)
						{
							EquipmentAttribute equipmentAttribute = new EquipmentAttribute();
							equipmentAttribute.attributeType = savedAttribute.attributeType;
							equipmentAttribute.amount = savedAttribute.amount;
							equipmentAttributes.attributes.Add(equipmentAttribute);
						}
						equipmentAttributes.SetText();
						
						TreasureChest.InitLootForHero(null, weaponObject, h, savedWeapon.isEquipped);
						
						if (savedWeapon.isEquipped)
						{
							h.inventory.Equip(weaponObject, true);
						}
						
						if (savedWeapon.weaponWheelSlotIndex >= 0)
						{
							hero.ui.weaponWheel.allowNewItems = true;
							hero.ui.weaponWheel.InitSlotItemToSlot(hero.ui.weaponWheel.slots[savedWeapon.weaponWheelSlotIndex], weaponObject.GetComponent<InventoryItem>());
							hero.ui.weaponWheel.allowNewItems = false;
						}
					}
				}
				
				// Both flags are restored once every item for this hero is in place.
				h.inventory.playAcquiredSpeech = true;
				hero.ui.weaponWheel.allowNewItems = true;
				
				// Saved health is clamped to at least 1: a save taken at 0 health resumes with 1.
				h.health = Mathf.Max(savedHero.health, 1);
				h.UpdateCollectablesText();
				HeroCollectablesText.UpdateSoulText(h);
				HeroCollectablesText.UpdateCoinText(h);
			}
			
			// Only the first hero's sacrifice count is used to remove kittens from the basket.
			if (hero.ui.gameInfo.heroes[0].kittensSacrificed > 0)
			{
				GameObject.FindWithTag("PixelKittenBasket").GetComponent<PixelKittenBasket>().DestroyKittensFromResumingGame(hero.ui.gameInfo.heroes[0].kittensSacrificed);
			}
			
			hero.ui.punisher.UpdateConversation();
			
			// If the completed list contains the "KidnappingRoomSequence" name, the home-town
			// mrBigguns object is deactivated.
			if (savedGame.roomSequencesCompleted.Contains("KidnappingRoomSequence"))
			{
				hero.ui.homeTownManager.mrBigguns.gameObject.SetActive(false);
			}
			
			// Destroys the first SmallKey-tagged object found and unlocks the element at index 1
			// of the LockedBlock-tagged array, which must therefore hold at least two objects.
			Destroy(GameObject.FindWithTag("SmallKey"));
			GameObject.FindGameObjectsWithTag("LockedBlock")[1].GetComponent<LockedBlockTrigger>().Unlock(hero);
			
			// Saved room numbers are appended to whatever the level creator already holds rather
			// than replacing it.
			foreach (int roomNumber in savedGame.roomNumbersToLevelUpEnemyStats)
			{
				hero.levelCreator.roomNumbersToLevelUpEnemyStats.Add(roomNumber);
			}
			
			// Each stat table is assigned through CreateCopy from loadedSavedGame's tables.
			hero.levelCreator.archerStats = savedGame.archerStats.CreateCopy();
			hero.levelCreator.bloatStats = savedGame.bloatStats.CreateCopy();
			hero.levelCreator.conductorStats = savedGame.conductorStats.CreateCopy();
			hero.levelCreator.fireMageStats = savedGame.fireMageStats.CreateCopy();
			hero.levelCreator.ogreStats = savedGame.ogreStats.CreateCopy();
			hero.levelCreator.zaerieStats = savedGame.zaerieStats.CreateCopy();
			hero.levelCreator.leaperStats = savedGame.leaperStats.CreateCopy();
			hero.levelCreator.flailKnightStats = savedGame.flailKnightStats.CreateCopy();
			hero.levelCreator.feelerStats = savedGame.feelerStats.CreateCopy();
			hero.levelCreator.hydraStats = savedGame.hydraStats.CreateCopy();
			hero.levelCreator.jazzaStats = savedGame.jazzaStats.CreateCopy();
			hero.levelCreator.biggunsStats = savedGame.biggunsStats.CreateCopy();
			hero.levelCreator.poisonTrapStats = savedGame.poisonTrapStats.CreateCopy();
			hero.levelCreator.spikeTrapStats = savedGame.spikeTrapStats.CreateCopy();
			hero.levelCreator.pinwheelStats = savedGame.pinwheelStats.CreateCopy();
			
		}
		else
		{
			Debug.LogWarning("Failed to load SavedGame");
		}
	}
}
