/*
 * Rebuilds a SavedGame object graph from a sequence of small calls, each of which either creates
 * an item or sets one value on the most recently created one. Hero, consumable, weapon, shield,
 * hat and outfit setters reach their target through getters that return the last element of the
 * matching list, so a create call must come before its setters. Two string fields act as cursors:
 * one chooses which equipment list the shared 'WeaponOrWhatever' methods address, and the other
 * chooses which MonsterStats SetMonsterStats fills. Most steps log what they wrote.
 */
using UnityEngine;
using System.Collections.Generic;

public class SavedGameBuilder : MonoBehaviour
{
	/// <summary>
	/// These are the accepted values of currentFauxSavedWeaponClassType; any other string matches
	/// no case in the switches below.
	/// </summary>
	private const string SAVED_WEAPON = "SavedWeapon";
	private const string SAVED_SHIELD = "SavedShield";
	private const string SAVED_HAT = "SavedHat";
	private const string SAVED_OUTFIT = "SavedOutfit";

	// Singleton
	public static SavedGameBuilder Global;

	/// <summary>
	/// Replaced by CreateNewSavedGame; every other loading step reads through this field, so that
	/// call has to come first.
	/// </summary>
	public SavedGame savedGame;
	/// <summary>
	/// Chooses the equipment list for the 'WeaponOrWhatever' methods and must equal one of the four
	/// constants. Example: after it is set to SAVED_HAT, SetSavedWeaponOrWhateverRarity(2) writes
	/// rarity 2 to the last hat of the last hero.
	/// </summary>
	public string currentFauxSavedWeaponClassType;
	/// <summary>
	/// Chooses which MonsterStats field SetMonsterStats fills; it is set by
	/// SetCurrentMonsterNameBeingProcessed before each SetMonsterStats call.
	/// </summary>
	public string currentMonsterNameBeingProcessed;

	/// <summary>
	/// Publishes this component as the shared instance; if several exist, the one whose Awake runs
	/// last is kept.
	/// </summary>
	void Awake ()
	{
		// Singleton
		Global = GetComponent<SavedGameBuilder> ();
	}

	// called by a command list
	void SetCurrentFauxSavedWeaponClassType (string newFauxType)
	{
		// Stays in force for all later equipment calls until changed, so it must be switched
		// before creating or filling a different kind of equipment.
		currentFauxSavedWeaponClassType = newFauxType;
	}

	SavedHero GetCurrentSavedHero ()
	{
		// Returns the last hero added, so setters always target the newest one. With an empty list
		// the index is -1 and List throws ArgumentOutOfRangeException.
		return savedGame.savedHeroes [savedGame.savedHeroes.Count - 1];
	}

	SavedConsumable GetCurrentSavedConsumable ()
	{
		// Takes the last consumable of the last hero, and throws the same way if that hero has
		// none yet.
		return GetCurrentSavedHero ().savedConsumables [GetCurrentSavedHero ().savedConsumables.Count - 1];
	}

	SavedWeapon GetCurrentSavedWeapon ()
	{
		// Takes the last weapon of the last hero; it is reached only while the cursor is
		// SAVED_WEAPON.
		return GetCurrentSavedHero ().savedWeapons [GetCurrentSavedHero ().savedWeapons.Count - 1];
	}

	/// <summary>
	/// Returns the newest attribute of the newest item in the list chosen by the cursor. If the
	/// cursor matches none of the four constants, ea stays null and the attribute setters that call
	/// this then throw NullReferenceException. An item with no attributes yet throws
	/// ArgumentOutOfRangeException instead.
	/// </summary>
	EquipmentAttribute GetCurrentSavedWeaponOrWhateverEquipmentAttribute ()
	{
		EquipmentAttribute ea = null;
		switch (currentFauxSavedWeaponClassType) {
		case SAVED_WEAPON:
			SavedWeapon swpn = GetCurrentSavedWeapon ();
			ea = swpn.attributes [swpn.attributes.Count - 1];
			break;
		case SAVED_SHIELD:
			SavedShield shld = GetCurrentSavedShield ();
			ea = shld.attributes [shld.attributes.Count - 1];
			break;
		case SAVED_HAT:
			SavedHat htt = GetCurrentSavedHat ();
			ea = htt.attributes [htt.attributes.Count - 1];
			break;
		case SAVED_OUTFIT:
			SavedOutfit ott = GetCurrentSavedOutfit ();
			ea = ott.attributes [ott.attributes.Count - 1];
			break;
		}
		return ea;
	}

	SavedShield GetCurrentSavedShield ()
	{
		return GetCurrentSavedHero ().savedShields [GetCurrentSavedHero ().savedShields.Count - 1];
	}

	SavedHat GetCurrentSavedHat ()
	{
		// SavedHat derives from SavedShield, so hats carry the same fields as shields but live in
		// their own list.
		return GetCurrentSavedHero ().savedHats [GetCurrentSavedHero ().savedHats.Count - 1];
	}

	SavedOutfit GetCurrentSavedOutfit ()
	{
		return GetCurrentSavedHero ().savedOutfits [GetCurrentSavedHero ().savedOutfits.Count - 1];
	}

	#region // For Loading!
	// Called by a CommandList.
	void CreateNewSavedGame ()
	{
		// Discards any previous graph; heroes, lists and every MonsterStats start again from
		// SavedGame's initialisers.
		savedGame = new SavedGame ();
		Debug.Log ("Created new SavedGame.");
	}

	void SetSavedGameVersion (int newVersion)
	{
		savedGame.savedGameVersion = newVersion;
		Debug.Log ("Set savedGameVersion to " + newVersion);
	}

	void SetRoomsCleared (int newRoomsCleared)
	{
		savedGame.roomsCleared = newRoomsCleared;
		Debug.Log ("Set roomsCleared as " + newRoomsCleared);
	}

	void SetTimeElapsed (float newTimeElapsed)
	{
		savedGame.timeElapsed = newTimeElapsed;
		Debug.Log ("Set timeElapsed as " + newTimeElapsed);
	}

	void SetChallengeType (int newChallengeType)
	{
		// An int outside ChallengeType's defined values is still stored, because C# enum casts do
		// not validate.
		savedGame.challengeType = (ChallengeType)newChallengeType;
		Debug.Log ("Set challengeType as " + newChallengeType);
	}

	void CreateNewSavedHero ()
	{
		// Appending makes this hero the target of every following hero, passive and equipment step
		// until another hero is created.
		SavedHero savedHero = new SavedHero (); // local
		savedGame.savedHeroes.Add (savedHero);
		Debug.Log ("Created new SavedHero.");
	}

	void SetSavedHeroBaseDamage (int newBaseDamage)
	{
		// From here on, hero setters throw ArgumentOutOfRangeException if CreateNewSavedHero has
		// not run since CreateNewSavedGame.
		GetCurrentSavedHero ().baseDamage = newBaseDamage;
		Debug.Log ("Set current saved hero base damage as " + newBaseDamage);
	}

	void SetSavedHeroSmallKeys (int newSmallKeys)
	{
		GetCurrentSavedHero ().smallKeys = newSmallKeys;
		Debug.Log ("Set current saved hero small keys as " + newSmallKeys);
	}

	void SetSavedHeroHealth (int newHealth)
	{
		GetCurrentSavedHero ().health = newHealth;
		Debug.Log ("Set current saved hero health as " + newHealth);
	}


	void SetSavedHeroMaxHealth (int newMaxHealth)
	{
		GetCurrentSavedHero ().maxHealth = newMaxHealth;
		Debug.Log ("Set current saved hero max health as " + newMaxHealth);
	}

	void SetSavedHeroKittensSacrificed (int newKittensSacrificed)
	{
		GetCurrentSavedHero ().kittensSacrificed = newKittensSacrificed;
		Debug.Log ("Set current saved hero kittens sacrificed as " + newKittensSacrificed);
	}

	void SetSavedHeroEventsCompleted (int newEventsCompleted)
	{
		GetCurrentSavedHero ().eventsCompleted = newEventsCompleted;
		Debug.Log ("Set current saved hero events completed as " + newEventsCompleted);
	}

	void SetSavedHeroCoins (int newCoins)
	{
		GetCurrentSavedHero ().coins = newCoins;
		Debug.Log ("Set current saved hero coins as " + newCoins);
	}

	void SetSavedHeroSouls (int newSouls)
	{
		GetCurrentSavedHero ().souls = newSouls;
		Debug.Log ("Set current saved hero souls as " + newSouls);
	}

	void SetSavedHeroMaxSouls (int newMaxSouls)
	{
		GetCurrentSavedHero ().maxSouls = newMaxSouls;
		Debug.Log ("Set current saved hero max souls as " + newMaxSouls);
	}

	void SetSavedHeroJumps (int newJumps)
	{
		GetCurrentSavedHero ().jumps = newJumps;
		Debug.Log ("Set current saved hero jump as " + newJumps);
	}

	void SetSavedHeroCoinsEarned (int newCoinsEarned)
	{
		GetCurrentSavedHero ().coinsEarned = newCoinsEarned;
		Debug.Log ("Set current saved hero coins earned as " + newCoinsEarned);
	}

	void SetSavedHeroCoinsSpent (int newCoinsSpent)
	{
		GetCurrentSavedHero ().coinsSpent = newCoinsSpent;
		Debug.Log ("Set current saved hero coins spent as " + newCoinsSpent);
	}

	void SetSavedHeroEnemiesSlain (int newEnemiesSlain)
	{
		GetCurrentSavedHero ().enemiesSlain = newEnemiesSlain;
		Debug.Log ("Set current saved hero enemies slain as " + newEnemiesSlain);
	}

	void SetSavedHeroTreasureChestsOpened (int newTreasureChestsOpened)
	{
		GetCurrentSavedHero ().treasureChestsOpened = newTreasureChestsOpened;
		Debug.Log ("Set current saved hero treasure chests opened as " + newTreasureChestsOpened);
	}

	void SetSavedHeroDamageTaken (int newDamageTaken)
	{
		GetCurrentSavedHero ().damageTaken = newDamageTaken;
		Debug.Log ("Set current saved hero damage taken as " + newDamageTaken);
	}

	void SetSavedHeroDamageDealt (int newDamageDealt)
	{
		GetCurrentSavedHero ().damageDealt = newDamageDealt;
		Debug.Log ("Set current saved hero damage dealt as " + newDamageDealt);
	}

	void SetSavedHeroAttacksPerformed (int newAttacksPerformed)
	{
		GetCurrentSavedHero ().attacksPerformed = newAttacksPerformed;
		Debug.Log ("Set current saved hero attacks performed as " + newAttacksPerformed);
	}

	void SetSavedHeroHealthRecovered (int newHealthRecovered)
	{
		GetCurrentSavedHero ().healthRecovered = newHealthRecovered;
		Debug.Log ("Set current saved hero health recovered as " + newHealthRecovered);
	}

	void SetSavedHeroShieldBlocks (int newShieldBlocks)
	{
		GetCurrentSavedHero ().shieldBlocks = newShieldBlocks;
		Debug.Log ("Set current saved hero shield blocks as " + newShieldBlocks);
	}

	void SetSavedHeroItemsGainedFromChests (int newItemsGainedFromChests)
	{
		GetCurrentSavedHero ().itemsGainedFromChests = newItemsGainedFromChests;
		Debug.Log ("Set current saved hero items gained from chests as " + newItemsGainedFromChests);
	}

	void SetSavedHeroItemsPurchased (int newItemsPurchased)
	{
		GetCurrentSavedHero ().itemsPurchased = newItemsPurchased;
		Debug.Log ("Set current saved hero items purchased as " + newItemsPurchased);
	}

	void SetSavedHeroItemsSold (int newItemsSold)
	{
		GetCurrentSavedHero ().itemsSold = newItemsSold;
		Debug.Log ("Set current saved hero items sold as " + newItemsSold);
	}

	void SetSavedHeroSoulsEarned (int newSoulsEarned)
	{
		GetCurrentSavedHero ().soulsEarned = newSoulsEarned;
		Debug.Log ("Set current saved hero souls earned as " + newSoulsEarned);
	}

	void SetSavedHeroSoulGroupsTurnedIn (int newSoulGroupsTurnedIn)
	{
		GetCurrentSavedHero ().soulGroupsTurnedIn = newSoulGroupsTurnedIn;
		Debug.Log ("Set current saved hero soul groups turned in as " + newSoulGroupsTurnedIn);
	}

	void SetSavedHeroSoulGroups (int newSoulGroups)
	{
		GetCurrentSavedHero ().soulGroups = newSoulGroups;
		Debug.Log ("Set current saved hero soul groups as " + newSoulGroups);
	}

	void SetSavedHeroCritChance (int newCritChance)
	{
		// Passive setters write into the SavedPassives instance that SavedHero creates in its
		// initialiser, so no separate create step is needed.
		GetCurrentSavedHero ().savedPassives.critChance = newCritChance;
		Debug.Log ("Set current saved hero crit chance as " + newCritChance);
	}

	void SetSavedHeroExtraCoins (int newExtraCoins)
	{
		GetCurrentSavedHero ().savedPassives.extraCoins = newExtraCoins;
		Debug.Log ("Set current saved hero extra coins as " + newExtraCoins);
	}

	void SetSavedHeroExtraHealthDropChance (int newExtraHealthDropChance)
	{
		GetCurrentSavedHero ().savedPassives.extraHealthDropChance = newExtraHealthDropChance;
		Debug.Log ("Set current saved hero extra health drop chance as " + newExtraHealthDropChance);
	}

	void SetSavedHeroExtraSouls (int newExtraSouls)
	{
		GetCurrentSavedHero ().savedPassives.extraSouls = newExtraSouls;
		Debug.Log ("Set current saved hero extra souls as " + newExtraSouls);
	}

	void SetSavedHeroReducedStunDuration (int newReducedStunDuration)
	{
		GetCurrentSavedHero ().savedPassives.reducedStunDuration = newReducedStunDuration;
		Debug.Log ("Set current saved hero reduced stun duration as " + newReducedStunDuration);
	}

	void SetSavedHeroAcidResistance (int newAcidResistance)
	{
		GetCurrentSavedHero ().savedPassives.acidResistance = newAcidResistance;
		Debug.Log ("Set current saved hero acid resistance as " + newAcidResistance);
	}

	void SetSavedHeroFireResistance (int newFireResistance)
	{
		GetCurrentSavedHero ().savedPassives.fireResistance = newFireResistance;
		Debug.Log ("Set current saved hero fire resistance as " + newFireResistance);
	}

	void SetSavedHeroLightningResistance (int newLightningResistance)
	{
		GetCurrentSavedHero ().savedPassives.lightningResistance = newLightningResistance;
		Debug.Log ("Set current saved hero lightning resistance as " + newLightningResistance);
	}

	void SetSavedHeroPhysicalResistance (int newPhysicalResistance)
	{
		GetCurrentSavedHero ().savedPassives.physicalResistance = newPhysicalResistance;
		Debug.Log ("Set current saved hero physical resistance as " + newPhysicalResistance);
	}

	void SetSavedHeroResistAll (int newResistAll)
	{
		GetCurrentSavedHero ().savedPassives.resistAll = newResistAll;
		Debug.Log ("Set current saved hero resist all as " + newResistAll);
	}

	void SetSavedHeroHealthRegen (int newHealthRegen)
	{
		GetCurrentSavedHero ().savedPassives.healthRegen = newHealthRegen;
		Debug.Log ("Set current saved hero health regen as " + newHealthRegen);
	}

	void SetSavedHeroHealthOnKill (int newHealthOnKill)
	{
		GetCurrentSavedHero ().savedPassives.healthOnKill = newHealthOnKill;
		Debug.Log ("Set current saved hero health on kill as " + newHealthOnKill);
	}

	void CreateNewSavedConsumable ()
	{
		// A new consumable starts with weaponWheelSlotIndex -1 and its other fields at defaults
		// until the setters below fill them.
		SavedConsumable savedConsumable = new SavedConsumable (); // local
		GetCurrentSavedHero ().savedConsumables.Add (savedConsumable);
		Debug.Log ("Created new SavedConsumable.");
	}

	void SetSavedConsumableType (string newConsumableType)
	{
		GetCurrentSavedConsumable ().consumableType = newConsumableType;
		Debug.Log ("Set current saved consumable type as " + newConsumableType);
	}

	void SetSavedConsumableQuantity (int newQuantity)
	{
		GetCurrentSavedConsumable ().quantity = newQuantity;
		Debug.Log ("Set current saved consumable quantity as " + newQuantity);
	}

	void SetSavedConsumableIsEquipped (bool newIsEquipped)
	{
		GetCurrentSavedConsumable ().isEquipped = newIsEquipped;
		Debug.Log ("Set current saved consumable 'is equipped' as " + newIsEquipped);
	}

	void SetSavedConsumableWeaponWheelSlotIndex (int newWeaponWheelSlotIndex)
	{
		GetCurrentSavedConsumable ().weaponWheelSlotIndex = newWeaponWheelSlotIndex;
		Debug.Log ("Set current saved consumable weapon wheel slot index as " + newWeaponWheelSlotIndex);
	}

	void CreateNewSavedWeapon ()
	{
		// This only adds to savedWeapons; the cursor must also be SAVED_WEAPON for the shared
		// setters to reach this item.
		SavedWeapon savedWeapon = new SavedWeapon (); // local
		GetCurrentSavedHero ().savedWeapons.Add (savedWeapon);
		Debug.Log ("Created new SavedWeapon.");
	}

	void SetSavedWeaponOrWhateverType (string newWeaponType)
	{
		// There is no default case: with an unrecognised cursor the value is dropped, but the log
		// line still reports it as set. The same holds for every shared setter below.
		switch (currentFauxSavedWeaponClassType) {
		case SAVED_WEAPON:
			GetCurrentSavedWeapon ().weaponType = newWeaponType;
			break;
		case SAVED_SHIELD:
			GetCurrentSavedShield ().weaponType = newWeaponType;
			break;
		case SAVED_HAT:
			GetCurrentSavedHat ().weaponType = newWeaponType;
			break;
		case SAVED_OUTFIT:
			GetCurrentSavedOutfit ().weaponType = newWeaponType;
			break;
		}
		Debug.Log ("Set current saved 'weapon' type as " + newWeaponType);
	}

	void SetSavedWeaponOrWhateverEquipmentName (string newEquipmentName)
	{
		// Each of the four list types exposes equipmentName, so one name setter serves weapons,
		// shields, hats and outfits alike.
		switch (currentFauxSavedWeaponClassType) {
		case SAVED_WEAPON:
			GetCurrentSavedWeapon ().equipmentName = newEquipmentName;
			break;
		case SAVED_SHIELD:
			GetCurrentSavedShield ().equipmentName = newEquipmentName;
			break;
		case SAVED_HAT:
			GetCurrentSavedHat ().equipmentName = newEquipmentName;
			break;
		case SAVED_OUTFIT:
			GetCurrentSavedOutfit ().equipmentName = newEquipmentName;
			break;
		}
		Debug.Log ("Set current saved 'weapon' equipment name as " + newEquipmentName);
	}

	void SetSavedWeaponOrWhateverRarity (int newRarity)
	{
		switch (currentFauxSavedWeaponClassType) {
		case SAVED_WEAPON:
			GetCurrentSavedWeapon ().rarity = newRarity;
			break;
		case SAVED_SHIELD:
			GetCurrentSavedShield ().rarity = newRarity;
			break;
		case SAVED_HAT:
			GetCurrentSavedHat ().rarity = newRarity;
			break;
		case SAVED_OUTFIT:
			GetCurrentSavedOutfit ().rarity = newRarity;
			break;
		}
		Debug.Log ("Set current saved 'weapon' rarity as " + newRarity);
	}

	void SetSavedWeaponOrWhateverIsEquipped (bool newIsEquipped)
	{
		switch (currentFauxSavedWeaponClassType) {
		case SAVED_WEAPON:
			GetCurrentSavedWeapon ().isEquipped = newIsEquipped;
			break;
		case SAVED_SHIELD:
			GetCurrentSavedShield ().isEquipped = newIsEquipped;
			break;
		case SAVED_HAT:
			GetCurrentSavedHat ().isEquipped = newIsEquipped;
			break;
		case SAVED_OUTFIT:
			GetCurrentSavedOutfit ().isEquipped = newIsEquipped;
			break;
		}
		Debug.Log ("Set current saved 'weapon' 'is equipped' as " + newIsEquipped);
	}

	void SetSavedWeaponOrWhateverWeaponWheelSlotIndex (int newWeaponWheelSlotIndex)
	{
		switch (currentFauxSavedWeaponClassType) {
		case SAVED_WEAPON:
			GetCurrentSavedWeapon ().weaponWheelSlotIndex = newWeaponWheelSlotIndex;
			break;
		case SAVED_SHIELD:
			GetCurrentSavedShield ().weaponWheelSlotIndex = newWeaponWheelSlotIndex;
			break;
		case SAVED_HAT:
			GetCurrentSavedHat ().weaponWheelSlotIndex = newWeaponWheelSlotIndex;
			break;
		case SAVED_OUTFIT:
			GetCurrentSavedOutfit ().weaponWheelSlotIndex = newWeaponWheelSlotIndex;
			break;
		}
		Debug.Log ("Set current saved 'weapon' weapon wheel slot index as " + newWeaponWheelSlotIndex);
	}

	void CreateNewEquipmentAttributeForSavedWeaponOrWhatever ()
	{
		// The attribute is created before the switch, so an unrecognised cursor leaves it
		// unattached while the log still reports its creation.
		EquipmentAttribute equipmentAttribute = new EquipmentAttribute (); // local
		switch (currentFauxSavedWeaponClassType) {
		case SAVED_WEAPON:
			GetCurrentSavedWeapon ().attributes.Add (equipmentAttribute);
			break;
		case SAVED_SHIELD:
			GetCurrentSavedShield ().attributes.Add (equipmentAttribute);
			break;
		case SAVED_HAT:
			GetCurrentSavedHat ().attributes.Add (equipmentAttribute);
			break;
		case SAVED_OUTFIT:
			GetCurrentSavedOutfit ().attributes.Add (equipmentAttribute);
			break;
		}
		Debug.Log ("Created new EquipmentAttribute for current saved 'weapon'.");
	}

	void SetCurrentSavedWeaponOrWhateverEquipmentAttributeType (int newAttributeType)
	{
		// Uses the same unchecked enum cast as SetChallengeType, and needs an attribute already
		// created on the current item by CreateNewEquipmentAttributeForSavedWeaponOrWhatever.
		GetCurrentSavedWeaponOrWhateverEquipmentAttribute ().attributeType = (EquipmentAttributeType)newAttributeType;
		Debug.Log ("Set current equipment attribute type as " + newAttributeType);
	}

	void SetCurrentSavedWeaponOrWhateverEquipmentAttributeAmount (int newAmount)
	{
		// Like the type setter, this writes to the newest attribute only, so each attribute's
		// amount must be set before the next attribute is created.
		GetCurrentSavedWeaponOrWhateverEquipmentAttribute ().amount = newAmount;
		Debug.Log ("Set current equipment attribute amount as " + newAmount);
	}

	void CreateNewSavedShield ()
	{
		// A shield is reachable by the shared setters only while the cursor is SAVED_SHIELD, but
		// SetCurrentSavedShieldTextID below writes to the last shield whatever the cursor holds.
		SavedShield ss = new SavedShield (); // local
		GetCurrentSavedHero ().savedShields.Add (ss);
		Debug.Log ("Created new SavedShield.");
	}

	void SetCurrentSavedShieldTextID (string newTextID)
	{
		GetCurrentSavedShield ().textID = newTextID;
		Debug.Log ("Set current saved shield text ID as " + newTextID);
	}

	void CreateNewSavedHat ()
	{
		SavedHat savedHat = new SavedHat (); // local
		GetCurrentSavedHero ().savedHats.Add (savedHat);
		Debug.Log ("Created new SavedHat.");
	}

	void SetCurrentSavedHatTextID (string newTextID)
	{
		// This writes to the last hat regardless of the cursor; textID comes from the SavedShield
		// base.
		GetCurrentSavedHat ().textID = newTextID;
		Debug.Log ("Set current saved hat text ID as " + newTextID);
	}

	void CreateNewSavedOutfit ()
	{
		SavedOutfit savedOutfit = new SavedOutfit (); // local
		GetCurrentSavedHero ().savedOutfits.Add (savedOutfit);
		Debug.Log ("Created new SavedOutfit.");
	}

	void SetCurrentSavedOutfitTextID (string newTextID)
	{
		// Like the shield and hat text ID setters, this goes straight to the last outfit and
		// ignores the cursor.
		GetCurrentSavedOutfit ().textID = newTextID;
		Debug.Log ("Set current saved outfit text ID as " + newTextID);
	}

	void AddRoomSequenceCompleted (string newRoomSequence)
	{
		// Appends without a duplicate check, so repeated calls store the same sequence more than
		// once.
		savedGame.roomSequencesCompleted.Add (newRoomSequence);
		Debug.Log ("Added room sequence completed: " + newRoomSequence);
	}

	void AddRoomNumberToLevelUpEnemyStats (int newRoomNumber)
	{
		// Room numbers are kept in call order, with no sorting or duplicate check.
		savedGame.roomNumbersToLevelUpEnemyStats.Add (newRoomNumber);
		Debug.Log ("Added room number to level up enemy stats: " + newRoomNumber);
	}

	void SetCurrentMonsterNameBeingProcessed (string newMonsterName)
	{
		// The name is only stored here and is read by the next SetMonsterStats call.
		currentMonsterNameBeingProcessed = newMonsterName;
		Debug.Log ("Set current monster name being processed as " + newMonsterName);
	}

	void SetMonsterStats (List<int> health_damage)
	{
		MonsterStats localMonsterStats = null;
		// Matching is exact and case-sensitive. Some names map to differently named fields:
		// "AcidTrap" fills poisonTrapStats, "MrBigguns" fills biggunsStats and "PinwheelTrap"
		// fills pinwheelStats.
		switch (currentMonsterNameBeingProcessed) {
		case "Archer":
			localMonsterStats = savedGame.archerStats;
			break;
		case "Conductor":
			localMonsterStats = savedGame.conductorStats;
			break;
		case "FireMage":
			localMonsterStats = savedGame.fireMageStats;
			break;
		case "Ogre":
			localMonsterStats = savedGame.ogreStats;
			break;
		case "Zaerie":
			localMonsterStats = savedGame.zaerieStats;
			break;
		case "Leaper":
			localMonsterStats = savedGame.leaperStats;
			break;
		case "FlailKnight":
			localMonsterStats = savedGame.flailKnightStats;
			break;
		case "Feeler":
			localMonsterStats = savedGame.feelerStats;
			break;
		case "Hydra":
			localMonsterStats = savedGame.hydraStats;
			break;
		case "Jazza":
			localMonsterStats = savedGame.jazzaStats;
			break;
		case "MrBigguns":
			localMonsterStats = savedGame.biggunsStats;
			break;
		case "AcidTrap":
			localMonsterStats = savedGame.poisonTrapStats;
			break;
		case "SpikeTrap":
			localMonsterStats = savedGame.spikeTrapStats;
			break;
		case "PinwheelTrap":
			localMonsterStats = savedGame.pinwheelStats;
			break;
		default:
			// An unknown name leaves every MonsterStats unchanged, and health_damage is never
			// read.
			Debug.LogWarning ("Monster name " + currentMonsterNameBeingProcessed + " is invalid.");
			return;
		}
		// Needs at least two elements, which go to SetStats in list order; for example, [30, 5]
		// passes 30 then 5. Any extra elements are ignored.
		localMonsterStats.SetStats (health_damage [0], health_damage [1]);
		Debug.Log ("Set monster stats for " + currentMonsterNameBeingProcessed + " as " + health_damage [0] + " and " + health_damage [1]);
	}

    #endregion
}
