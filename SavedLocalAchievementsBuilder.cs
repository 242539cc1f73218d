/*
 * Builds a SavedLocalAchievements object and appends earned achievement records to it, and exposes
 * the component through a static Global reference set in Awake.
 */
using System.Collections.Generic;
using UnityEngine;

public class SavedLocalAchievementsBuilder : MonoBehaviour {

	public static SavedLocalAchievementsBuilder Global;

	public SavedLocalAchievements savedLocalAchievements;

	private void Awake() {
		Global = GetComponent <SavedLocalAchievementsBuilder>();
	}

	private void CreateNewSavedLocalAchievements() {
		savedLocalAchievements = new SavedLocalAchievements();
		Debug.Log("Created new SavedLocalAchievements.");
	}

	/// <summary>
	/// Expects objects[0] to be a string title and objects[1] a double timestamp; other types throw
	/// on cast, and savedLocalAchievements must be non-null.
	/// </summary>
	private void AddEarnedAchievement(List<object> objects) {
		string line  = (string)objects[0];
		double epoch = (  double)objects[1];
		SavedLocalAchievement achievement = new SavedLocalAchievement();
		achievement.title = line;
		achievement.timeAchieved = epoch;
		savedLocalAchievements.earnedAchievements.Add(achievement);
		Debug.Log("Added earned achievement " + achievement.title);
	}
}
