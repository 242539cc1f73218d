// Stand-in for the iOS Game Center plugin: never signed in; scores and achievements sent go nowhere.
using UnionAssets.FLE;

public static class GameCenterManager
{
	public static readonly EventDispatcher Dispatcher = new EventDispatcher();
	public static bool IsPlayerAuthenticated;

	public static void init() {}
	public static void ShowLeaderboards() {}
	public static void ShowAchievements() {}
	public static void ResetAchievements() {}
	public static void ReportScore(long score, string leaderboardId) {}
	public static void SubmitAchievement(float percent, string achievementId) {}
}
