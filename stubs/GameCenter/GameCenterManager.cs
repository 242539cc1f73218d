// Stand-in for the iOS Game Center plugin: never signed in; scores and achievements sent are kept in lists.
using System.Collections.Generic;
using UnionAssets.FLE;

public static class GameCenterManager
{
	public static readonly EventDispatcher Dispatcher = new EventDispatcher();
	public static bool IsPlayerAuthenticated;
	/// <summary>Every score reported, with its leaderboard id.</summary>
	public static readonly List<(string leaderboardId, long score)> Scores = new List<(string, long)>();
	/// <summary>Every achievement sent, with its percent done.</summary>
	public static readonly List<(string achievementId, float percent)> Achievements = new List<(string, float)>();

	public static void init() {}
	public static void ShowLeaderboards() {}
	public static void ShowAchievements() {}
	public static void ResetAchievements() { Achievements.Clear(); }
	public static void ReportScore(long score, string leaderboardId) { Scores.Add((leaderboardId, score)); }
	public static void SubmitAchievement(float percent, string achievementId) { Achievements.Add((achievementId, percent)); }
}
