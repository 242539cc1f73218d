/*
 * Queues leaderboard scores and uploads them to Steam one at a time. The static AddScoreToSubmit
 * finds the tagged helper object and appends an entry. Update takes the front entry once no upload
 * is in flight, starts the upload and hands the call handle to the SteamCallbackHelper's result
 * callback. The submitting flag blocks further uploads until SetSubmittingToFalse clears it.
 */
using UnityEngine;
using Steamworks;
using System.Collections.Generic;

public class LeaderboardSubmissionHelper : MonoBehaviour
{
	public bool submitting = false;
	public List<LeaderboardScoreToSubmit> scoresToSubmit = new List<LeaderboardScoreToSubmit>();	//This list will hold all the scores we're going to submit, so we can do it a bit later, after we create the Steam Manager and create the callbacks for receiving the player's leaderboard scores.

	void Start()
	{
		// If another object already carries the tag, this copy destroys itself; otherwise it
		// survives scene loads and takes the tag so later copies find it.
		if (GameObject.FindGameObjectsWithTag("LeaderboardSubmissionHelper").Length > 0)
		{
			Destroy(gameObject);
		}
		else
		{
			DontDestroyOnLoad(gameObject);
			gameObject.tag = "LeaderboardSubmissionHelper";
		}
	}

	public void SetSubmittingToFalse()
	{
		submitting = false;
	}

	public static void AddScoreToSubmit(int leaderboardIndex, int score)
	{
		// In beta mode the score is dropped, not queued.
		if (SteamBetaManager.Global != null) {
			Debug.Log("Not submitting score to Steam leaderboard because Beta mode is active.");
			return;
		}

		// Without a tagged SteamManager that is initialised, the score is discarded rather than
		// kept for later.
		if (GameObject.FindWithTag("SteamManager") && SteamManager.Initialized) 
		{
			LeaderboardSubmissionHelper lbsh = GameObject.FindWithTag("LeaderboardSubmissionHelper").GetComponent<LeaderboardSubmissionHelper>();
			LeaderboardScoreToSubmit lsts = new LeaderboardScoreToSubmit();
			lsts.leaderboardIndex = leaderboardIndex;
			lsts.score = score;
			lbsh.scoresToSubmit.Add(lsts);
		}
	}

	void Update()
	{
		if (scoresToSubmit.Count > 0 && !submitting && SteamManager.Initialized)
		{
			submitting = true;

			LeaderboardScoreToSubmit lsts = new LeaderboardScoreToSubmit();
			// The front entry is copied before RemoveAt so its values survive the removal.
			lsts.leaderboardIndex = scoresToSubmit[0].leaderboardIndex;
			lsts.score = scoresToSubmit[0].score;

			scoresToSubmit.RemoveAt(0);

			Debug.Log("Submitting score of " + lsts.score + " to leaderboard " + lsts.leaderboardIndex);
			SteamCallbackHelper sch = GameObject.FindWithTag("SteamCallbackHelper").GetComponent<SteamCallbackHelper>();
			// leaderboardIndex indexes sch.leaderboards; KeepBest tells Steam to keep the player's
			// existing entry when it is better.
			SteamAPICall_t handle = SteamUserStats.UploadLeaderboardScore(sch.leaderboards[lsts.leaderboardIndex], ELeaderboardUploadScoreMethod.k_ELeaderboardUploadScoreMethodKeepBest, lsts.score, null, 0);
			sch.m_LeaderboardScoreUploaded.Set(handle);
		}
	}
}
