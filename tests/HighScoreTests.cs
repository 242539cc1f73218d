/*
 * Saves three scores into a fresh per-process data folder. It checks the ranking through the rank
 * SaveToPrefs returns and through GetFromPrefs.
 */
using System;
using System.IO;
using UnityEngine;
using Xunit;

public class HighScoreTests
{
	[Fact]
	public void MoreRoomsRanksFirstAndFewerSecondsBreaksATie()
	{
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
		PlayerPrefs.DeleteAll();
		Assert.Equal(1, new HighScore { roomsCleared = 3, secondsPlayed = 100 }.SaveToPrefs());
		Assert.Equal(1, new HighScore { roomsCleared = 5, secondsPlayed = 300 }.SaveToPrefs());
		// This score has the same rooms as the 300 s one but fewer seconds, so it takes rank 1 and
		// pushes that one to 2.
		Assert.Equal(1, new HighScore { roomsCleared = 5, secondsPlayed = 200 }.SaveToPrefs());
		Assert.Equal(200, HighScore.GetFromPrefs(1, 0).secondsPlayed);
		Assert.Equal(300, HighScore.GetFromPrefs(2, 0).secondsPlayed);
		Assert.Equal(3, HighScore.GetFromPrefs(3, 0).roomsCleared);
		Assert.Null(HighScore.GetFromPrefs(4, 0));
	}
}
