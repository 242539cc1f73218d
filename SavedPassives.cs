/*
 * Serializable set of integer passive stat amounts, with one field per bonus or resistance. Each
 * field defaults to zero, so a newly constructed instance grants nothing.
 */
using UnityEngine;
using System;

[Serializable]
public class SavedPassives {
	public int critChance           = 0;
	public int extraCoins           = 0;
	public int extraHealthDropChance= 0;
	public int extraSouls           = 0;
	public int reducedStunDuration  = 0;
	public int acidResistance       = 0;
	public int fireResistance       = 0;
	public int lightningResistance  = 0;
	public int physicalResistance   = 0;
	public int resistAll            = 0;
	public int healthRegen          = 0;
	public int healthOnKill         = 0;

	public SavedPassives() {
	}
}
