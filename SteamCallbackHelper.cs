using UnityEngine;
using Steamworks;

/// <summary>
/// Found by tag "SteamCallbackHelper". At start it finds the leaderboards named in
/// leaderboardNames, one after another, so leaderboards[i] is the board of leaderboardNames[i];
/// each upload result lets LeaderboardSubmissionHelper send its next score.
/// </summary>
public class SteamCallbackHelper : MonoBehaviour
{
	public string[] leaderboardNames = new string[0];
	public SteamLeaderboard_t[] leaderboards;
	public CallResult<LeaderboardFindResult_t> m_LeaderboardFound;
	public CallResult<LeaderboardScoreUploaded_t> m_LeaderboardScoreUploaded;
	int leaderboardsFound;

	public void Start()
	{
		leaderboards = new SteamLeaderboard_t[leaderboardNames.Length];
		m_LeaderboardFound = CallResult<LeaderboardFindResult_t>.Create(OnLeaderboardFound);
		m_LeaderboardScoreUploaded = CallResult<LeaderboardScoreUploaded_t>.Create(OnLeaderboardScoreUploaded);
		FindNextLeaderboard();
	}

	void FindNextLeaderboard()
	{
		if (SteamManager.Initialized && leaderboardsFound < leaderboardNames.Length) {
			m_LeaderboardFound.Set(SteamUserStats.FindLeaderboard(leaderboardNames[leaderboardsFound]));
		}
	}

	void OnLeaderboardFound(LeaderboardFindResult_t result, bool ioFailure)
	{
		if (!ioFailure && result.m_bLeaderboardFound != 0) {
			leaderboards[leaderboardsFound] = result.m_hSteamLeaderboard;
		} else {
			Debug.Log("Leaderboard " + leaderboardNames[leaderboardsFound] + " not found.");
		}
		leaderboardsFound++;
		FindNextLeaderboard();
	}

	void OnLeaderboardScoreUploaded(LeaderboardScoreUploaded_t result, bool ioFailure)
	{
		Debug.Log("Leaderboard score " + result.m_nScore + (!ioFailure && result.m_bSuccess != 0 ? " uploaded." : " failed to upload."));
		GameObject.FindWithTag("LeaderboardSubmissionHelper").GetComponent<LeaderboardSubmissionHelper>().SetSubmittingToFalse();
	}
}
