/*
 * Builds a HighScoreList in memory: one method starts a fresh list, another sets its kittens count
 * and AddHighScore appends entries. Awake publishes the component through the static Global.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class HighScoreListBuilder : MonoBehaviour {

	public static HighScoreListBuilder Global;
	public HighScoreList highScoreList;

	void Awake () {
		Global = gameObject.GetComponent<HighScoreListBuilder>();
	}

	void CreateNewHighScoreList () {
		highScoreList = new HighScoreList();

		Debug.Log("Created new HighScoreList.");
	}

	void SetKittensSacrificed (int newKittensSacrificed) {
		highScoreList.kittensSacrificed = newKittensSacrificed;

		Debug.Log("Set high score list kittens sacrificed to " + newKittensSacrificed);
	}

	/// <summary>
	/// Expects at least eleven items in a fixed order: boxed ints at indexes 0 to 9 and a DateTime
	/// at 10. A shorter list throws ArgumentOutOfRangeException, and a wrong type throws
	/// InvalidCastException when unboxed.
	/// </summary>
	void AddHighScore (List<object> objects) {
		HighScore newHighScore = new HighScore();

		newHighScore.enemiesSlain = 		(int)objects[0];
		newHighScore.soulsAcquired = 		(int)objects[1];
		newHighScore.roomsCleared = 		(int)objects[2];
		newHighScore.secondsPlayed = 		(int)objects[3];
		newHighScore.kittensSacrificed = 	(int)objects[4];
		newHighScore.eventsCompleted = 		(int)objects[5];
		newHighScore.weaponsObtained = 		(int)objects[6];
		newHighScore.punishmentsActivated =	(int)objects[7];
		newHighScore.coinsLeftover = 		(int)objects[8];
		newHighScore.tallowmereVersion = 	(int)objects[9];
		newHighScore.dateTime = 	 (DateTime)objects[10];

		highScoreList.highScores.Add(newHighScore);

		Debug.Log("Added high score.");
	}
}
