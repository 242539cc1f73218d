using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests
{
	// The hero walks into the dark end of the room's right-hand passage and waits while the next room is built.
	static void WalkIntoRightPassage(Hero hero)
	{
		GameObject end = GameObject.FindGameObjectsWithTag("PassageFadeToBlack").First(g => g.name == "PassageFadeToBlack Right");
		hero.transform.position = end.transform.position - new Vector3(3f, 0.25f);
		StandIn.SetKey(KeyCode.D, true);
		StandIn.RunFrames(0.5f);
		StandIn.SetKey(KeyCode.D, false);
		StandIn.RunFrames(3f);
	}

	// The game started again on the same data folder.
	static Hero Restart()
	{
		StandIn.Reset();
		Application.LoadLevel("Dungeon-Day14");
		StandIn.RunFrames(2f);
		return Hero.GetHero();
	}

	static string Gear(Hero h)
	{
		return string.Join(",", h.inventory.items.Select(i => i.tag + ":" + (i.GetComponent<EquipmentAttributes>()?.equipmentName ?? i.GetComponent<Consumable>().quantity.ToString())).OrderBy(s => s))
			+ "|" + h.inventory.equippedItem.tag + "|" + h.shield.textID + "|" + h.outfit.textID;
	}

	[Fact]
	public void WalkingIntoTheRightPassageBuildsRoomOneAndTheHeroStandsInIt()
	{
		Hero hero = GameStart.Run();
		WalkIntoRightPassage(hero);
		LevelCreator lc = hero.levelCreator;
		Assert.Equal(2, lc.roomsCreated.Count);
		Assert.Equal(lc.roomsCreated[1], lc.CurrentRoom);
		Assert.False(lc.roomsCreated[0].gameObject.activeSelf);
		Assert.Equal("Room 1:  Forest", hero.ui.roomName.GetComponent<GUIText>().text);
		Assert.Equal(LevelCreatorState.Idle, lc.state);
		Vector2 tile = new Vector2(Mathf.RoundToInt(hero.transform.position.x / 3f), Mathf.RoundToInt((hero.transform.position.y + 0.25f) / 3f));
		Assert.Contains(tile, lc.floorVectors);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void ARunSavedInRoomOneIsResumedByAFreshStartWithTheSameStatsAndGear()
	{
		Hero hero = GameStart.Run();
		hero.coins = 57;
		hero.smallKeys = 2;
		hero.health = 60;
		hero.stats.enemiesSlain = 4;
		GameObject katana = Object.Instantiate(hero.ui.prefabMaster.katana);
		katana.AddComponent<EquipmentAttributes>().AssignRandomAttributes(0, hero);
		TreasureChest.InitLootForHero(null, katana, hero, true);
		WalkIntoRightPassage(hero);
		string gear = Gear(hero);
		int maxHealth = hero.maxHealth;

		hero = Restart();
		Assert.True(hero.wasLoadedFromSave);
		Assert.True(hero.ui.savedGameLoadedOkay.activeSelf);
		Assert.Equal(57, hero.coins);
		Assert.Equal(2, hero.smallKeys);
		Assert.Equal(60, hero.health);
		Assert.Equal(maxHealth, hero.maxHealth);
		Assert.Equal(4, hero.stats.enemiesSlain);
		Assert.Equal(gear, Gear(hero));
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void ACorruptOrMissingSaveStartsACleanRun()
	{
		Hero hero = GameStart.Run();
		Assert.False(hero.wasLoadedFromSave);
		File.WriteAllText(GameSaver.GetSavePath() + "/SavedGame_1Player." + SaveLoad.FileExtension + ".tallowmere", "not a saved game");
		hero = Restart();
		Assert.False(hero.wasLoadedFromSave);
		Assert.False(hero.ui.savedGameLoadedOkay.activeSelf);
		Assert.Equal(0, hero.levelCreator.roomsClearedInPreviousGame);
		Assert.Equal(hero.maxHealth, hero.health);
		Assert.True(hero.inventory.equippedItem.CompareTag("Axe"));
		Assert.Empty(StandIn.Exceptions);
	}
}
