using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Starts the game as the host does: a clean engine and data folder, the dungeon scene, two seconds of frames.
public static class GameStart
{
	public static Hero Run(string scene = "Dungeon-Day14")
	{
		StandIn.Reset();
		UnityEngine.Random.InitState(1);
		// The process id in the folder name keeps concurrent test processes in separate folders.
		Environment.SetEnvironmentVariable("GAME_DATA_DIR", Path.Combine(Path.GetTempPath(), "game-tests-" + Environment.ProcessId));
		// Deletes every file and subfolder an earlier run left there.
		foreach (string f in Directory.GetFileSystemEntries(Application.persistentDataPath)) if (File.Exists(f)) File.Delete(f); else Directory.Delete(f, true);
		PlayerPrefs.DeleteAll();
		GameAssets.Register();
		Application.LoadLevel(scene);
		StandIn.RunFrames(2f);
		return Hero.GetHero();
	}

	// The game started again on the same data folder.
	public static Hero Restart(string scene = "Dungeon-Day14")
	{
		StandIn.Reset();
		UnityEngine.Random.InitState(2);
		Application.LoadLevel(scene);
		StandIn.RunFrames(2f);
		return Hero.GetHero();
	}

	// The hero walks into the dark end of the room's right-hand (or left-hand) passage and waits while the next room is built.
	public static void WalkIntoRightPassage(Hero hero) => WalkInto(hero, g => g.name == "PassageFadeToBlack Right", KeyCode.D, -3f);

	/// <summary>
	/// Takes the first passage end that is not the right-hand one.
	/// </summary>
	public static void WalkIntoLeftPassage(Hero hero) => WalkInto(hero, g => g.name != "PassageFadeToBlack Right", KeyCode.A, 3f);

	/// <summary>
	/// Puts the hero 3 units short of the passage end and 0.25 below it, holds the key for 0.5 s,
	/// then waits 3 s. First throws if no tagged passage end matches.
	/// </summary>
	static void WalkInto(Hero hero, Func<GameObject, bool> passage, KeyCode key, float from)
	{
		GameObject end = GameObject.FindGameObjectsWithTag("PassageFadeToBlack").First(passage);
		hero.transform.position = end.transform.position + new Vector3(from, -0.25f);
		StandIn.SetKey(key, true);
		StandIn.RunFrames(0.5f);
		StandIn.SetKey(key, false);
		StandIn.RunFrames(3f);
	}
}

public class StartTests
{
	[Fact]
	public void StartBuildsTheHomeRoomAndTheHeroHoldsItsStartingGear()
	{
		Hero hero = GameStart.Run();
		Assert.Empty(StandIn.Exceptions);
		Assert.Single(hero.levelCreator.roomsCreated);
		Assert.Equal(LevelCreatorRoomPrefab.Encampment, hero.levelCreator.CurrentRoom.prefab);
		Assert.Equal("Home", hero.ui.roomName.GetComponent<GUIText>().text);
		Assert.True(hero.inventory.equippedItem.CompareTag("Axe"));
		Assert.Contains(hero.inventory.items, i => i.GetComponent<HealthPotion>() != null);
		Assert.NotNull(hero.shield);
		Assert.NotNull(hero.hair);
		Assert.NotNull(hero.outfit);
		Assert.Equal(hero.maxHealth, hero.health);
	}

	[Fact]
	public void HoldingTheMoveKeyMovesTheHeroRight()
	{
		Hero hero = GameStart.Run();
		float x = hero.transform.position.x;
		StandIn.SetKey(KeyCode.D, true);
		StandIn.RunFrames(0.5f);
		StandIn.SetKey(KeyCode.D, false);
		StandIn.RunFrames(0.1f);
		// The hero must cover more than one unit in 0.6 s of frames.
		Assert.True(hero.transform.position.x > x + 1f, "hero at " + hero.transform.position.x + ", started at " + x);
	}
}
