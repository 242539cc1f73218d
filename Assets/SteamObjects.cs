// The desktop scene's Steam objects, found by tag: the store flag, the Steam manager (kept across loads), the leaderboard helpers, the overlay.
using UnityEngine;
using static GameAssets;

public static class SteamObjects
{
	public static void AddTo(MyUI ui)
	{
		Obj("IS_STEAM", null, "IS_STEAM");
		GameObject kept = GameObject.FindWithTag("SteamManager");
		ui.steamManager = kept != null ? kept.GetComponent<SteamManager>() : Add<SteamManager>("SteamManager", null, "SteamManager");
		SteamCallbackHelper c = Add<SteamCallbackHelper>("SteamCallbackHelper", null, "SteamCallbackHelper");
		c.leaderboardNames = new string[33];
		for (int i = 0; i < c.leaderboardNames.Length; i++) c.leaderboardNames[i] = "Leaderboard " + i;
		Add<LeaderboardSubmissionHelper>("LeaderboardSubmissionHelper");
		Add<SteamOverlayHelper>("SteamOverlayHelper", null, "SteamOverlayHelper");
	}
}
