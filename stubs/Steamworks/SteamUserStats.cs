// Stand-in for the Steamworks.NET API: achievements and leaderboard scores, kept in lists a host or test reads.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamUserStats
	{
		/// <summary>Ids of the achievements set, in order.</summary>
		public static readonly List<string> Achievements = new List<string>();
		/// <summary>Every score uploaded, with its leaderboard's name.</summary>
		public static readonly List<(string leaderboard, int score)> Uploads = new List<(string, int)>();
		/// <summary>Leaderboards found so far; a leaderboard's handle is its place here plus one.</summary>
		public static readonly List<string> Leaderboards = new List<string>();

		public static bool SetAchievement(string pchName)
		{
			Achievements.Add(pchName);
			return true;
		}

		public static bool StoreStats() { return true; }

		public static bool ResetAllStats(bool bAchievementsToo)
		{
			if (bAchievementsToo) Achievements.Clear();
			return true;
		}

		public static SteamAPICall_t FindLeaderboard(string pchLeaderboardName)
		{
			if (!Leaderboards.Contains(pchLeaderboardName)) Leaderboards.Add(pchLeaderboardName);
			LeaderboardFindResult_t r = new LeaderboardFindResult_t();
			r.m_hSteamLeaderboard = new SteamLeaderboard_t((ulong)Leaderboards.IndexOf(pchLeaderboardName) + 1);
			r.m_bLeaderboardFound = 1;
			return SteamAPI.Queue(r);
		}

		public static string GetLeaderboardName(SteamLeaderboard_t hSteamLeaderboard)
		{
			ulong i = hSteamLeaderboard.m_SteamLeaderboard;
			return i >= 1 && i <= (ulong)Leaderboards.Count ? Leaderboards[(int)i - 1] : "";
		}

		public static SteamAPICall_t UploadLeaderboardScore(SteamLeaderboard_t hSteamLeaderboard, ELeaderboardUploadScoreMethod eLeaderboardUploadScoreMethod, int nScore, int[] pScoreDetails, int cScoreDetailsCount)
		{
			Uploads.Add((GetLeaderboardName(hSteamLeaderboard), nScore));
			LeaderboardScoreUploaded_t r = new LeaderboardScoreUploaded_t();
			r.m_bSuccess = 1;
			r.m_hSteamLeaderboard = hSteamLeaderboard;
			r.m_nScore = nScore;
			return SteamAPI.Queue(r);
		}
	}
}
