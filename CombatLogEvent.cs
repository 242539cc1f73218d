using UnityEngine;

/// <summary>
/// One combat log line: its text, time stamp and icon, plus the weapon, victim and damage that let
/// repeated hits be merged into the last line.
/// </summary>
public class CombatLogEvent
{
	public string description;
	public float time;
	public Texture texture1;
	public Texture texture2;
	public Texture texture3;
	public string weaponName;
	public string victimName;
	public int damageDealt;
}
