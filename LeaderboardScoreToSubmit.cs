using UnityEngine;

/// <summary>
/// Plain data holder; an index of -1 means no leaderboard has been chosen.
/// </summary>
public class LeaderboardScoreToSubmit {
	public int score = 0;
	public int leaderboardIndex = -1; //so far only used with server.
}
