/*
 * Stores a run's results and keeps ranked high-score lists in PlayerPrefs, one list per
 * kittens-sacrificed count. Each score is one comma-separated Name=value string under a key built
 * from rank and kittens count. WriteToPrefs produces that string and GetFromPrefs parses it back.
 * SaveToPrefs reads the existing ranks, slots this score in, rewrites every entry at its new rank
 * and returns this score's rank.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class HighScore {
	
	public int enemiesSlain;
	public int soulsAcquired;
	public int roomsCleared;
	public int secondsPlayed;
	public int kittensSacrificed;
	public int eventsCompleted;
	public int weaponsObtained;
	public int punishmentsActivated;
	public int coinsLeftover;
	public int tallowmereVersion;
	public DateTime dateTime;

	public void WriteToPrefs (int rank) {
		string highScore = "EnemiesSlain=" + enemiesSlain +
			",SoulsAcquired=" + soulsAcquired +
			",RoomsCleared=" + roomsCleared +
			",SecondsPlayed=" + secondsPlayed +
			",KittensSacrificed=" + kittensSacrificed +
			",EventsCompleted=" + eventsCompleted +
			",PunishmentsActivated=" + punishmentsActivated +
			",CoinsLeftover=" + coinsLeftover +
			",TallowmereVersion=" + tallowmereVersion +
			",DateTime=" + dateTime.ToString();

		// The lists are kept apart by kittens count: rank 2 with 3 kittens is stored as
		// HighScore_Rank2_KittensSacrificed3.
		string key = "HighScore_Rank" + rank +
					 "_KittensSacrificed" + kittensSacrificed;
		
		PlayerPrefs.SetString(key, highScore);
	}

	public int SaveToPrefs () {
		int rankWritten = 0;

		// get ranked high scores for this number of kittens sacrificed
		HighScore hs = null;
		List<HighScore> rankedHighScores =
			new List<HighScore>();
		
		// Missing ranks are skipped. If only ranks 1 and 3 exist, they become two entries, which
		// are rewritten below as ranks 1 and 2.
		for (int i = 1; i <= 10; i++) {
			hs = GetFromPrefs(i, kittensSacrificed);
			if (hs != null) rankedHighScores.Add(hs);
		}
		
		bool enterThisScore = false;
		int rank = 1;
		
		if (rankedHighScores.Count > 0) {
			foreach (HighScore rankedHighScore in rankedHighScores) {
				if (!enterThisScore) {
					// More rooms wins, and with equal rooms fewer seconds wins. Example: ranks
					// hold 12 and 8 rooms and this run cleared 10. The 12 is not beaten and stays
					// at rank 1, the 8 is beaten so this score is written at rank 2, and the old 8
					// moves to rank 3.
					if ((roomsCleared >  rankedHighScore.roomsCleared) ||
						(roomsCleared == rankedHighScore.roomsCleared &&
						 secondsPlayed < rankedHighScore.secondsPlayed)) {
						WriteToPrefs(rank);
						rankWritten = rank;
						enterThisScore = true;
						rank++;
					}
				}
				
				rankedHighScore.WriteToPrefs(rank);
				rank++;
			}
		}
		// If nothing was beaten, or no list existed, the score goes one past the last entry, which
		// is rank 1 for an empty list. Only ranks 1 to 10 are read back, so an entry pushed to
		// rank 11 drops out.
		if (enterThisScore == false) {
			WriteToPrefs(rank);
			rankWritten = rank;
		}

		PlayerPrefsManager.SavePlayerPrefs();

		return rankWritten;
	}

	public static HighScore GetFromPrefs (int rank, int kittensSacrificed) {
		HighScore highScore = new HighScore();

		bool foundAVariable = false;
		
		string key = "HighScore_Rank" + rank +
					 "_KittensSacrificed" + kittensSacrificed;
		
		if (PlayerPrefs.HasKey(key)) {
			string highScoreString = PlayerPrefs.GetString(key);

			if (highScoreString.Length > 0) {
				// break the string into variable lines
				string[] lines = highScoreString.Split(',');
				
				// Only strings that split into exactly ten pieces are parsed; anything else
				// returns null.
				if (lines.Length == 10) {
					// find the variable lines
					foreach (string line in lines) {
						
						if (line.Length > 0) {
							// break the string part into a variable name and value pair
							string[] part = line.Split('=');
							
							if (part.Length == 2) {
								// assign the value to the correct HighScore variable based on the name
								switch (part[0]) {
								case "EnemiesSlain":
									// int.TryParse stores 0 when the text is not a valid integer,
									// while DateTime.Parse below throws a FormatException instead.
									highScore.enemiesSlain = 0;
									int.TryParse(part[1], out highScore.enemiesSlain);
									break;
								case "SoulsAcquired":
									highScore.soulsAcquired = 0;
									int.TryParse(part[1], out highScore.soulsAcquired);
									break;
								case "RoomsCleared":
									highScore.roomsCleared = 0;
									int.TryParse(part[1], out highScore.roomsCleared);
									break;
								case "SecondsPlayed":
									highScore.secondsPlayed = 0;
									int.TryParse(part[1], out highScore.secondsPlayed);
									break;
								case "KittensSacrificed":
									highScore.kittensSacrificed = 0;
									int.TryParse(part[1], out highScore.kittensSacrificed);
									break;
								case "EventsCompleted":
									highScore.eventsCompleted = 0;
									int.TryParse(part[1], out highScore.eventsCompleted);
									break;
								case "PunishmentsActivated":
									highScore.punishmentsActivated = 0;
									int.TryParse(part[1], out highScore.punishmentsActivated);
									break;
								case "CoinsLeftover":
									highScore.coinsLeftover = 0;
									int.TryParse(part[1], out highScore.coinsLeftover);
									break;
								case "TallowmereVersion":
									highScore.tallowmereVersion = 0;
									int.TryParse(part[1], out highScore.tallowmereVersion);
									break;
								case "DateTime":
									highScore.dateTime = DateTime.Parse(part[1]);
									break;
								default : break;
								}
							}
						}
						
						// This is set for every piece, even unrecognised names, so any ten-piece
						// string yields a HighScore, with unmatched fields left at their defaults.
						foundAVariable = true;
					}
				}
			}
		}

		if (foundAVariable)	return highScore;
		else				return null;
	}
}
