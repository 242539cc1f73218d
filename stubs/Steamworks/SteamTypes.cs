// Stand-in for the Steamworks.NET API: call and leaderboard handles, leaderboard results and upload methods.
namespace Steamworks
{
	public struct SteamAPICall_t
	{
		public ulong m_SteamAPICall;
		public SteamAPICall_t(ulong value) { m_SteamAPICall = value; }
	}

	public struct SteamLeaderboard_t
	{
		public ulong m_SteamLeaderboard;
		public SteamLeaderboard_t(ulong value) { m_SteamLeaderboard = value; }
	}

	public struct LeaderboardFindResult_t
	{
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public byte m_bLeaderboardFound;
	}

	public struct LeaderboardScoreUploaded_t
	{
		public byte m_bSuccess;
		public SteamLeaderboard_t m_hSteamLeaderboard;
		public int m_nScore;
	}

	public enum ELeaderboardUploadScoreMethod
	{
		/// <summary>
		/// KeepBest is 0 here; Steamworks.NET gives it 1, after None.
		/// </summary>
		k_ELeaderboardUploadScoreMethodKeepBest
	}
}
