/*
 * Serializable root of a saved run, holding progress counters, challenge type, heroes, completed
 * room sequences, enemy level-up rooms and per-monster stats. Every list and MonsterStats is
 * created in its initialiser, so builders can add to them or call into them right after
 * construction.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SavedGame
{
	public int savedGameVersion;
	public int roomsCleared;
	public float timeElapsed;
	public ChallengeType challengeType;
	public List<SavedHero> savedHeroes = new List<SavedHero> ();
	public List<string> roomSequencesCompleted = new List<string> ();
	public List<int> roomNumbersToLevelUpEnemyStats = new List<int> ();
	/// <summary>
	/// Pre-built so SetMonsterStats can call SetStats without creating the object first.
	/// </summary>
	public MonsterStats archerStats = new MonsterStats ();
	public MonsterStats conductorStats = new MonsterStats ();
	public MonsterStats fireMageStats = new MonsterStats ();
	public MonsterStats ogreStats = new MonsterStats ();
	public MonsterStats zaerieStats = new MonsterStats ();
	public MonsterStats leaperStats = new MonsterStats ();
	public MonsterStats flailKnightStats = new MonsterStats ();
	public MonsterStats feelerStats = new MonsterStats ();
	public MonsterStats bloatStats = new MonsterStats ();
	public MonsterStats hydraStats = new MonsterStats ();
	public MonsterStats jazzaStats = new MonsterStats ();
	public MonsterStats biggunsStats = new MonsterStats ();
	public MonsterStats poisonTrapStats = new MonsterStats ();
	public MonsterStats spikeTrapStats = new MonsterStats ();
	public MonsterStats pinwheelStats = new MonsterStats ();
}
