/*
 * Routes game events to up to three achievement back ends and queues leaderboard scores. Each
 * award method first stops if any object tagged CHALLENGE_MODE_IS_ACTIVE exists. It then reports
 * to Game Center when an authenticated marker is present, sets and stores the Steam achievement
 * through SetSteamAchievement when a SteamManager-tagged object exists, and messages the local
 * manager found in Start with a display title. Room-challenge methods send times to Game Center
 * only. Leaderboard methods pass index and score pairs to LeaderboardSubmissionHelper.
 */
using UnityEngine;
using Steamworks;
using UnityEngine.SceneManagement;
using System.Collections.Generic;
using UnionAssets.FLE;
using UM_BaseExtensions;

public class AchievementHelper : MonoBehaviour {
	
	/// <summary>
	/// Start fills this by tag lookup, which replaces any value set in the Inspector. It stays null
	/// when no object has the LOCAL_ACHIEVEMENT_MANAGER tag, and every award method then skips its
	/// local step.
	/// </summary>
	public GameObject localAchievementManagerObject;
	
	private void Start() {
		// Registers for Game Center progress events so OnAchievementProgress can log them; this
		// happens before the manager lookup below.
		GameCenterManager.Dispatcher.addEventListener ("game_center_achievement_progress",    OnAchievementProgress); 
		localAchievementManagerObject = GameObject.FindWithTag ("LOCAL_ACHIEVEMENT_MANAGER");
	}
	
	public void ResetAchievements() {
		// Scene state is read through tags: FindWithTag returns null when nothing carries the tag,
		// and UnityEngine.Object converts to false, so the presence of a tagged object acts as an
		// on switch.
		if(GameObject.FindWithTag("SteamManager")) {
			Debug.Log("Resetting achievements");

			// Passing true clears achievements as well as stats. Challenge mode does not block
			// this, and it touches neither Game Center nor the local manager.
			SteamUserStats.ResetAllStats(true);
		}
	}
	
	/// <summary>
	/// The list is read by position as leaderboard index, score, total points, so it needs at least
	/// three items or the List indexer throws ArgumentOutOfRangeException. For {12, 340, 5000} it
	/// queues 340 for leaderboard 12 and 5000 for the fixed leaderboard 29.
	/// </summary>
	public void SubmitScoreToChallengeLeaderboard(List<int> steamLeaderboardIndex__score__totalPoints) {
		LeaderboardSubmissionHelper.AddScoreToSubmit (steamLeaderboardIndex__score__totalPoints [0], steamLeaderboardIndex__score__totalPoints [1]);
		LeaderboardSubmissionHelper.AddScoreToSubmit (29, steamLeaderboardIndex__score__totalPoints[2]);
	}
	
	/// <summary>
	/// Queues the score for fixed index 0. None of the leaderboard methods checks challenge mode or
	/// platform tags.
	/// </summary>
	public void SubmitScoreToStandardLeaderboard(int score) {
		LeaderboardSubmissionHelper.AddScoreToSubmit (0, score);
	}
	
	/// <summary>
	/// Same as the standard submit, but with fixed index 7.
	/// </summary>
	public void SubmitScoreToMonthlyLeaderboard(int score) {
		LeaderboardSubmissionHelper.AddScoreToSubmit (7, score);
	}

	/// <summary>
	/// Reads index and then score from the first two items, so the list needs at least two. For {3,
	/// 95} it queues 95 for leaderboard 3, and items after index 1 are ignored.
	/// </summary>
	public void SubmitSpeedrunScore(List<int> values)
	{
		LeaderboardSubmissionHelper.AddScoreToSubmit (values [0], values [1]);
	}

	/// <summary>
	/// Repeats the challenge-mode guard so a direct call also does nothing during a challenge.
	/// SetAchievement only marks the unlock in the local Steam client; StoreStats uploads it, so
	/// without that call the unlock would not be sent.
	/// </summary>
	private void SetSteamAchievement(string achID)
	{
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		if (GameObject.FindWithTag ("SteamManager")) {
			SteamUserStats.SetAchievement(achID);
			SteamUserStats.StoreStats();
		}
	}
	
	// Achievement Event Handlers
	void OnAchievementProgress( CEvent e ) {
		Debug.Log ("***OnAchievementProgress"); 
		// The event data must be an ISN_AchievementProgressResult; the as-cast yields null for any
		// other type.
		ISN_AchievementProgressResult result = e.data as ISN_AchievementProgressResult;
		// Failed results are dropped; only a success logs the id and its progress value.
		if(result.IsSucceeded) {
			AchievementTemplate achievement = result.info;
			Debug.Log(achievement.id + ":  " + achievement.progress); 
		} 
	}

	/// <summary>
	/// Being private, it can be reached from other classes only by method name through Unity
	/// messaging, so renaming it breaks such calls. It reports the time in seconds to the
	/// 10RoomChallenge Game Center board, with no Steam or local step.
	/// </summary>
	private void Submit10RoomChallenge(int seconds) {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		// Leaderboard Submission
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.ReportScore (seconds, "10RoomChallenge");
			Debug.Log("Submitted 10 room challenge");
		}
	}
	
	/// <summary>
	/// Same shape as the 10-room version, with the 20RoomChallenge id and no debug log; the 30 to
	/// 60 versions differ only in the id.
	/// </summary>
	private void Submit20RoomChallenge(int seconds) {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		// Leaderboard Submission
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.ReportScore (seconds, "20RoomChallenge");
		}		
	}
	
	private void Submit30RoomChallenge(int seconds) {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		// Leaderboard Submission
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.ReportScore (seconds, "30RoomChallenge");
		}		
	}
	
	private void Submit40RoomChallenge(int seconds) {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		// Leaderboard Submission
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.ReportScore (seconds, "40RoomChallenge");
		}		
	}
	
	private void Submit50RoomChallenge(int seconds) {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		// Leaderboard Submission
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.ReportScore (seconds, "50RoomChallenge");
		}		
	}
	
	private void Submit60RoomChallenge(int seconds) {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		// Leaderboard Submission
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.ReportScore (seconds, "60RoomChallenge");
		}		
	}
	
	/// <summary>
	/// Every award method follows the same order: challenge guard, then Game Center, then Steam,
	/// then the local manager. The three reporting steps are independent, so on a build with only
	/// Steam present the Game Center check finds nothing and the other two still run. The 100 is
	/// sent as the progress value together with the id.
	/// </summary>
	private void Reached10Rooms() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		// Only this room milestone logs before awarding.
		Debug.Log("Setting ReachRoom10 achievement");
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "ReachRoom10");
		}
		SetSteamAchievement("ReachRoom10");

		if (localAchievementManagerObject) {
			// SendMessage calls EarnAchievementWithTitle on every component of that object; with
			// the default options Unity logs an error if none has such a method. The argument is
			// the display title, not the achievement id.
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Room 10");
		}		
	}
	
	/// <summary>
	/// Mirrors Reached10Rooms with the ReachRoom20 id and the Room 20 title; the 30 to 60
	/// milestones repeat this with their own numbers.
	/// </summary>
	private void Reached20Rooms() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
				
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "ReachRoom20");
		}
		SetSteamAchievement("ReachRoom20");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Room 20");
		}		

	}
	
	/// <summary>
	/// Each milestone stands alone, so reaching room 30 does not award the room 10 or room 20
	/// achievements here.
	/// </summary>
	private void Reached30Rooms() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "ReachRoom30");
		}
		SetSteamAchievement("ReachRoom30");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Room 30");
		}		
	}
	
	private void Reached40Rooms() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "ReachRoom40");
		}
		SetSteamAchievement("ReachRoom40");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Room 40");
		}		
	}
	
	private void Reached50Rooms() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "ReachRoom50");
		}
		SetSteamAchievement("ReachRoom50");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Room 50");
		}		

	}
	
	private void Reached60Rooms() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "ReachRoom60");
		}
		SetSteamAchievement("ReachRoom60");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Room 60");
		}		
	}
	
	/// <summary>
	/// The shared Steam and Game Center id, GrenadeSuicide, differs from the local title Death by
	/// Grenades, so editing one leaves the other unchanged.
	/// </summary>
	private void KilledByGrenade() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "GrenadeSuicide");
		}
		SetSteamAchievement("GrenadeSuicide");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Death by Grenades");
		}		
	}
	
	/// <summary>
	/// Uses the RocketLauncherSuicide id with the local title Death by Rocket Launcher.
	/// </summary>
	private void KilledByRocketLauncher() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "RocketLauncherSuicide");
		}
		SetSteamAchievement("RocketLauncherSuicide");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Death by Rocket Launcher");
		}	
	}
	
	private void EmeraldDaggerBackstab() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		// Unlike the other award methods, this one reads GameCenterManager.IsPlayerAuthenticated
		// instead of looking for the GameCenterAuthenticated tag. The two conditions can differ,
		// so this award can reach Game Center when the tag is absent, or be skipped when it is
		// present.
		if (GameCenterManager.IsPlayerAuthenticated) {
			GameCenterManager.SubmitAchievement(100, "EmeraldDaggerBackstab");
		}
		SetSteamAchievement("EmeraldDaggerBackstab");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Stealthy Backstab");
		}	
	}
	
	/// <summary>
	/// The id is HydraSlayer, not the method name, so search by the id when tracing the Steam or
	/// Game Center entry.
	/// </summary>
	private void HydraSlain() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "HydraSlayer");
		}
		SetSteamAchievement("HydraSlayer");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Hydra Slayer");
		}	
	}
	
	/// <summary>
	/// The local title Nightmare Begone shares no words with the JazzaSlayer id, so searching by
	/// one will not find the other.
	/// </summary>
	private void JazzaSlain() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "JazzaSlayer");
		}
		SetSteamAchievement("JazzaSlayer");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Nightmare Begone");
		}	
	}
	
	/// <summary>
	/// The id RescueTallowmere reverses the word order of the method name.
	/// </summary>
	private void TallowmereRescued() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "RescueTallowmere");
		}
		SetSteamAchievement("RescueTallowmere");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Rescue Lady Tallowmere");
		}	
	}
	
	/// <summary>
	/// FlagFetcher and FlagRunner are separate awards with separate ids; nothing here links them.
	/// </summary>
	private void FlagFetched() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "FlagFetcher");
		}
		SetSteamAchievement("FlagFetcher");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Flag Fetcher");
		}	
	}
	
	private void FlagRunner() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "FlagRunner");
		}
		SetSteamAchievement("FlagRunner");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Flag Runner");
		}	
	}
	
	/// <summary>
	/// The local title contains a comma (Mmm, Tasty) that the id lacks.
	/// </summary>
	private void MmmTasty() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "MmmTasty");
		}
		SetSteamAchievement("MmmTasty");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Mmm, Tasty");
		}
	}
	
	private void HealPlease() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "HealPlease");
		}
		SetSteamAchievement("HealPlease");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Heal Please");
		}	
	}
	
	/// <summary>
	/// The twelve equipment methods use three tiers, Legendary, Mythical and Otherworldly, across
	/// weaponry, outfit, headgear and shield. Each tier is awarded on its own, and nothing here
	/// makes one tier imply another.
	/// </summary>
	private void LegendaryWeaponry() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "LegendaryWeaponry");
		}
		SetSteamAchievement("LegendaryWeaponry");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Legendary Weaponry");
		}	
	}
	
	private void MythicalWeaponry() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "MythicalWeaponry");
		}
		SetSteamAchievement("MythicalWeaponry");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Mythical Weaponry");
		}	
	}
	
	private void OtherworldlyWeaponry() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "OtherworldlyWeaponry");
		}
		SetSteamAchievement("OtherworldlyWeaponry");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Otherworldly Weaponry");
		}	
	}
	
	private void LegendaryOutfit() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "LegendaryOutfit");
		}
		SetSteamAchievement("LegendaryOutfit");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Legendary Outfit");
		}	
	}
	
	private void MythicalOutfit() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "MythicalOutfit");
		}
		SetSteamAchievement("MythicalOutfit");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Mythical Outfit");
		}	
	}
	
	private void OtherworldlyOutfit() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "OtherworldlyOutfit");
		}
		SetSteamAchievement("OtherworldlyOutfit");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Otherworldly Outfit");
		}	
	}
	
	private void LegendaryHeadgear() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "LegendaryHeadgear");
		}
		SetSteamAchievement("LegendaryHeadgear");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Legendary Headgear");
		}		
	}
	
	private void MythicalHeadgear() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "MythicalHeadgear");
		}
		SetSteamAchievement("MythicalHeadgear");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Mythical Headgear");
		}
	}
	
	private void OtherworldlyHeadgear() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "OtherworldlyHeadgear");
		}
		SetSteamAchievement("OtherworldlyHeadgear");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Otherworldly Headgear");
		}
	}
	
	/// <summary>
	/// Shield ids end in Shield, while their local titles end in Shieldbearer.
	/// </summary>
	private void LegendaryShield() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "LegendaryShield");
		}
		SetSteamAchievement("LegendaryShield");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Legendary Shieldbearer");
		}
	}
	
	private void MythicalShield() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "MythicalShield");
		}
		SetSteamAchievement("MythicalShield");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Mythical Shieldbearer");
		}
	}
	
	private void OtherworldlyShield() {
		if (GameObject.FindWithTag ("CHALLENGE_MODE_IS_ACTIVE")) {
			return;
		}
		
		if (GameObject.FindWithTag("GameCenterAuthenticated")) {
			GameCenterManager.SubmitAchievement(100, "OtherworldlyShield");
		}
		SetSteamAchievement("OtherworldlyShield");

		if (localAchievementManagerObject) {
			localAchievementManagerObject.SendMessage("EarnAchievementWithTitle", "Otherworldly Shieldbearer");
		}
	}
}
