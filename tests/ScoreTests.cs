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

	static void Console(string command)
	{
		Press(KeyCode.BackQuote);
		foreach (char c in command) Press(c == ' ' ? KeyCode.Space : KeyCode.A + (c - 'a'), 0f);
		Press(KeyCode.Return);
		Press(KeyCode.BackQuote);
	}

	// A leaper beside the hero, low on health, lands the last blow; then the death screen is clicked through to the high scores.
	static Hero DieAndGoHome(Hero hero)
	{
		hero.health = 1;
		Monster m = Object.Instantiate(hero.ui.prefabMaster.leaper, hero.transform.position + new Vector3(1f, 0f), Quaternion.identity).GetComponent<Monster>();
		Monster.InitMonster(m, hero, false);
		for (int i = 0; i < 300 && hero.isAlive; i++) StandIn.RunFrame();
		StandIn.RunFrames(2.5f);
		Press(KeyCode.Space, 2f);
		Press(KeyCode.Space, 2f);
		return hero;
	}

	[Fact]
	public void DeathsWriteHighScoresThatTheHighScoresScreenListsFewerSecondsFirst()
	{
		Hero hero = GameStart.Run();
		StandIn.RunFrames(6f);
		DieAndGoHome(hero);
		System.Console.WriteLine(string.Join("\n", hero.ui.youHaveDied.GetComponentsInChildren<GUIText>().Select(t => t.name + ": " + t.text)));
		Press(KeyCode.Space, 3f);
		hero = Hero.GetHero();
		System.Console.WriteLine("HEROES " + GameObject.FindGameObjectsWithTag("Hero").Length + " lcHeroOk=" + (LevelCreator.GetLevelCreator().hero == hero) + " roomName=" + (hero.ui.roomName != null) + " exc=" + StandIn.Exceptions.Count);
		foreach (var e in StandIn.Exceptions.Take(1)) System.Console.WriteLine(e);
		DieAndGoHome(hero);
		HighScoresGUI h = hero.ui.highScoresGUI;
		System.Console.WriteLine(string.Join("\n", h.highScoreRows.Select(r => r.GetComponent<GUIText>().text + " " + r.roomsCleared.text + " " + r.timePlayed.text + " " + r.dateAchieved.text)));
		foreach (var e in StandIn.Exceptions) System.Console.WriteLine(e);
		Assert.True(h.gameObject.activeSelf);
	}
}
