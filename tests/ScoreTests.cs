/*
 * Covers what a run's end produces: high score rows and files, queued leaderboard uploads,
 * challenge progress and refused achievements. The two tests that read the SteamUserStats lists
 * clear them first. Die kills the hero with a real monster hit and clicks through the death
 * screens. Equip gives the hero an equipped katana of a chosen rarity.
 */
using System.Linq;
using Steamworks;
using UnityEngine;
using Xunit;

public class ScoreTests
{
	static void Press(KeyCode key, float wait = 0.3f)
	{
		StandIn.SetKey(key, true);
		StandIn.RunFrame();
		StandIn.SetKey(key, false);
		StandIn.RunFrames(wait);
	}

	// A leaper beside the hero, who is down to 1 health, lands the last blow; the death screen is clicked through to the high scores.
	static void Die(Hero hero)
	{
		hero.health = 1;
		Monster m = Object.Instantiate(hero.ui.prefabMaster.leaper, hero.transform.position + new Vector3(1f, 0f), Quaternion.identity).GetComponent<Monster>();
		Monster.InitMonster(m, hero, false);
		// Allows up to 300 frames for the leaper to land its blow on 1 health, then 2.5 s before
		// the screens are clicked.
		for (int i = 0; i < 300 && hero.isAlive; i++) StandIn.RunFrame();
		StandIn.RunFrames(2.5f);
		Press(KeyCode.Space, 2f);
		Press(KeyCode.Space, 2f);
	}

	static int Seconds(HighScoreRow r)
	{
		// Seconds is only the seconds part, 0 to 59, not the total: a parsed 00:01:05 gives 5.
		return System.TimeSpan.Parse(r.timePlayed.text).Seconds;
	}

	static void Equip(Hero hero, int rarity)
	{
		GameObject w = Object.Instantiate(hero.ui.prefabMaster.katana);
		w.AddComponent<EquipmentAttributes>().AssignRandomAttributes(rarity, hero);
		TreasureChest.InitLootForHero(null, w, hero, true);
	}

	[Fact]
	public void DeathsWriteHighScoresThatTheHighScoresScreenListsMostRoomsFirst()
	{
		Hero hero = GameStart.Run();
		GameStart.WalkIntoRightPassage(hero);
		GameStart.WalkIntoRightPassage(hero);
		string save = Assert.Single(System.IO.Directory.GetFiles(GameSaver.GetSavePath(), "SavedGame_1Player." + SaveLoad.FileExtension + ".*"));
		Die(hero);
		// Dying deletes the run's save file.
		Assert.False(System.IO.File.Exists(save));
		// Space on the high scores screen starts a second run, which then dies with 0 rooms
		// cleared.
		Press(KeyCode.Space, 3f);
		hero = Hero.GetHero();
		Die(hero);
		HighScoresGUI h = hero.ui.highScoresGUI;
		Assert.True(h.gameObject.activeSelf);
		// The first run cleared 1 room and the second 0, and the third row is blank because only
		// two scores exist.
		Assert.Equal(new[] { "1", "0", "" }, h.highScoreRows.Take(3).Select(r => r.roomsCleared.text));
		Assert.True(Seconds(h.highScoreRows[0]) > Seconds(h.highScoreRows[1]));
		Assert.Equal(2, h.rowToHighlight);
		Assert.Equal(2, FileLoader.GetHighScoreList(0).highScores.Count);
	}

	[Fact]
	public void TwoScoresQueuedForTheLeaderboardsUploadOneAfterTheOther()
	{
		Hero hero = GameStart.Run();
		SteamUserStats.Uploads.Clear();
		hero.levelCreator.roomsClearedInPreviousGame = 6;
		new GameObject().AddComponent<HighScoreSubmitter>().SubmitScore(hero);
		LeaderboardSubmissionHelper helper = GameObject.FindWithTag("LeaderboardSubmissionHelper").GetComponent<LeaderboardSubmissionHelper>();
		Assert.Equal(2, helper.scoresToSubmit.Count);
		StandIn.RunFrame();
		// Uploads go one at a time: 6 rooms go up as a score of 5, first to Leaderboard 0 and to
		// the other within 0.1 s.
		Assert.Equal(new[] { ("Leaderboard 0", 5) }, SteamUserStats.Uploads);
		StandIn.RunFrames(0.1f);
		Assert.Equal(new[] { ("Leaderboard 0", 5), ("Leaderboard 7", 5) }, SteamUserStats.Uploads);
		Assert.Empty(helper.scoresToSubmit);
		Assert.False(helper.submitting);
	}

	[Fact]
	public void AChallengeStartedFromTheKeepersMenuArmsTheNextRunAndItsProgressSurvivesARestart()
	{
		Hero hero = GameStart.Run();
		MassiveGui menu = hero.ui.massiveGui;
		hero.transform.position = Object.FindObjectOfType<ChallengeKeeper>().transform.position;
		for (int i = 0; i < 20 && !menu.gameObject.activeSelf; i++) Press(KeyCode.E);
		Assert.Equal(menu.challengesCat, menu.currentCategory);
		for (int i = 0; i < 30 && menu.currentCategory.selectedItem.challenge.type != ChallengeType.KatanaChallenge; i++) Press(KeyCode.S, 0.1f);
		Press(KeyCode.Return, 3f);
		hero = Hero.GetHero();
		Assert.NotNull(hero.inventory.equippedItem.GetComponent<Katana>());
		Assert.Equal("Katana Challenge", hero.ui.challengeInfo.GetComponent<GUIText>().text);
		Assert.NotNull(GameObject.FindWithTag("CHALLENGE_MODE_IS_ACTIVE"));
		GameStart.WalkIntoRightPassage(hero);
		int reached = ChallengeManager.Get().currentChallenge.highestRoomReached;
		Assert.True(reached > 0);
		// Reset and a direct scene load start the game again, so the rooms reached must come back
		// from what was stored.
		StandIn.Reset();
		Application.LoadLevel("Dungeon-Day14");
		StandIn.RunFrames(2f);
		Assert.Equal(reached, ChallengeManager.Get().challenges.Find(c => c.type == ChallengeType.KatanaChallenge).highestRoomReached);
	}

	[Fact]
	public void AnAchievementIsRefusedOnceTheConsoleWasUsed()
	{
		Hero hero = GameStart.Run();
		SteamUserStats.Achievements.Clear();
		Equip(hero, 5);
		Assert.Contains("LegendaryWeaponry", SteamUserStats.Achievements);
		Press(KeyCode.BackQuote);
		// c - 'a' maps lowercase letters from KeyCode.A. With no wait, the next key goes down
		// right after the release.
		foreach (char c in "heal") Press(KeyCode.A + (c - 'a'), 0f);
		Press(KeyCode.Return);
		Press(KeyCode.BackQuote);
		Equip(hero, 6);
		Assert.True(hero.inventory.equippedItem.GetComponent<EquipmentAttributes>().rarity == 6);
		Assert.DoesNotContain("MythicalWeaponry", SteamUserStats.Achievements);
		// Both the missing achievement and CanSubmitAchievements show that the console use is
		// remembered.
		Assert.False(hero.CanSubmitAchievements());
	}
}
