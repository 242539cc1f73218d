/*
 * Serializable container for the list of earned local achievement records, starting empty.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class SavedLocalAchievements {

	public List<SavedLocalAchievement> earnedAchievements = new List<SavedLocalAchievement>();

	public SavedLocalAchievements() {
	}
}
