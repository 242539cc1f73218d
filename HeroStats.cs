/*
 * Holds plain counters of one hero's actions and results as public fields, for other code to
 * increment and read; it has no logic.
 */
using UnityEngine;

public class HeroStats : MonoBehaviour {

	public Hero hero;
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
}
