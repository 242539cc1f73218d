/*
 * Serializable pairing of one kittens-sacrificed count with its list of high scores.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[Serializable]
public class HighScoreList {

	public int kittensSacrificed = 0;
	public List<HighScore> highScores = new List<HighScore>();
}
