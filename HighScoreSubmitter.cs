/*
 * Reports the end-of-run score to whichever leaderboard services are present. With a Steam manager
 * it messages the achievement helper, sending challenge data in challenge mode and room counts
 * otherwise. On mobile with Game Center authenticated it reports through Unity's Social API, and
 * the callback then destroys this object.
 */
using UnityEngine;
using System.Collections.Generic;

public class HighScoreSubmitter : MonoBehaviour {

	public void SubmitScore (Hero hero) {
		if (hero.ui.steamManager != null) {
			Debug.Log("Submitter is sending message to achievement helper");
			if (GameObject.FindWithTag("CHALLENGE_MODE_IS_ACTIVE") != null)
			{
				// The values are packed in this order: leaderboard index, highest room reached,
				// total points.
				List<int> sc = new List<int>();
				sc.Add(ChallengeManager.Get().currentChallenge.steamLeaderboardIndex);
				sc.Add(ChallengeManager.Get().currentChallenge.highestRoomReached);
				sc.Add(ChallengeManager.Get().GetTotalPoints());
				hero.ui.achievementHelper.SendMessage("SubmitScoreToChallengeLeaderboard", sc);
			}
			else
			{
				// The score is rooms created plus rooms from the previous game, minus 2; for
				// example, 7 created and 0 previous sends 5.
				hero.ui.achievementHelper.SendMessage("SubmitScoreToStandardLeaderboard", hero.levelCreator.roomsCreated.Count + hero.levelCreator.roomsClearedInPreviousGame - 2);
				hero.ui.achievementHelper.SendMessage("SubmitScoreToMonthlyLeaderboard", hero.levelCreator.roomsCreated.Count + hero.levelCreator.roomsClearedInPreviousGame - 2);
			}
		}
		if (hero.mobileButtonArea != null && GameObject.FindWithTag("GameCenterAuthenticated") != null)
		{
			if (GameObject.FindWithTag("CHALLENGE_MODE_IS_ACTIVE") != null) {
				return;
			}
			// Only runs with no kittens sacrificed are reported here, to one fixed leaderboard ID.
			if (hero.kittensSacrificed == 0)
			{
				string leaderboardID = "RoomsCleared_KittensSacrificed0_Punishments0";
				UnityEngine.SocialPlatforms.ILeaderboard lb = Social.CreateLeaderboard();
				lb.id = leaderboardID;
				Debug.Log("Submitting high score...");
				Social.ReportScore(hero.levelCreator.roomsCreated.Count + hero.levelCreator.roomsClearedInPreviousGame - 2, leaderboardID, ProcessResponse);
			}
		}
	}

	public void SubmitChallengeScoreToIosLeaderboard()
	{
		ChallengeManager cm = ChallengeManager.Get();

		if (cm.currentChallenge.type == ChallengeType.Standard)
		{
			return;
		}

		string leaderboardID = cm.currentChallenge.iosLeaderboardID;
		UnityEngine.SocialPlatforms.ILeaderboard lb = Social.CreateLeaderboard();
		lb.id = leaderboardID;
		Debug.Log("Submitting Challenge score...");
		Social.ReportScore(cm.currentChallenge.highestRoomReached, leaderboardID, ProcessResponse);
	}

	public void ProcessResponse(bool success) {
		if (success == true) {
			Debug.Log("High score submitted okay.");
		}
		else {
			Debug.LogWarning("High score was not submitted.");
		}
		// Destroying the object here makes each submitter single-use once a Social report
		// finishes; the Steam path never calls this method, so the object remains.
		Destroy(gameObject);
	}
}
