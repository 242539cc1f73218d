/*
 * Serializable state of one hero: resources, run statistics, passive bonuses, and owned
 * consumables and equipment. Nested objects and lists start non-null, so SavedGameBuilder can set
 * passives and append items straight after creating a hero.
 */
using UnityEngine;

using System;
using System.Collections.Generic;

[Serializable]
public class SavedHero
{
	public int baseDamage;
	public int smallKeys;
	public int health;
	public int maxHealth;
	public int kittensSacrificed;
	public int eventsCompleted;
	public int coins;
	public int souls;
	public int maxSouls;
	public int jumps;
	public int coinsEarned;
	public int coinsSpent;
	public int enemiesSlain;
	public int treasureChestsOpened;
	public int damageTaken;
	public int damageDealt;
	public int attacksPerformed;
	public int healthRecovered;
	public int shieldBlocks;
	public int itemsGainedFromChests;
	public int itemsPurchased;
	public int itemsSold;
	public int soulsEarned;
	public int soulGroupsTurnedIn;
	public int soulGroups;
	public SavedPassives savedPassives = new SavedPassives ();
	public List<SavedConsumable> savedConsumables = new List<SavedConsumable> ();
	public List<SavedWeapon> savedWeapons = new List<SavedWeapon> ();
	public List<SavedShield> savedShields = new List<SavedShield> ();
	/// <summary>
	/// Declared as SavedHat even though SavedHat derives from SavedShield, which keeps hats apart
	/// from savedShields.
	/// </summary>
	public List<SavedHat> savedHats = new List<SavedHat> ();
	public List<SavedOutfit> savedOutfits = new List<SavedOutfit> ();
}
