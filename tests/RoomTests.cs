/*
 * Checks room building, passages, waypoints, shrines and the save that exists once the hero has
 * walked into a room. Most tests change a run, walk through a right passage and call
 * GameStart.Restart, then compare what the fresh start reads back with what was set before. Gear
 * turns inventory, weapon, shield and outfit into one string, so two runs compare with a single
 * Equal.
 */
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class RoomTests
{
	static string Gear(Hero h)
	{
		// Each item becomes tag:equipmentName, or tag:quantity when it has no EquipmentAttributes.
		// The entries are sorted so inventory order does not matter, and the equipped tag and the
		// shield and outfit IDs follow after '|' marks.
		return string.Join(",", h.inventory.items.Select(i => i.tag + ":" + (i.GetComponent<EquipmentAttributes>()?.equipmentName ?? i.GetComponent<Consumable>().quantity.ToString())).OrderBy(s => s))
			+ "|" + h.inventory.equippedItem.tag + "|" + h.shield.textID + "|" + h.outfit.textID;
	}

	[Fact]
	public void WalkingIntoTheRightPassageBuildsRoomOneAndTheHeroStandsInIt()
	{
		Hero hero = GameStart.Run();
		GameStart.WalkIntoRightPassage(hero);
		LevelCreator lc = hero.levelCreator;
		// Home and room 1 make two rooms; the current one is the second and the first is switched
		// off.
		Assert.Equal(2, lc.roomsCreated.Count);
		Assert.Equal(lc.roomsCreated[1], lc.CurrentRoom);
		Assert.False(lc.roomsCreated[0].gameObject.activeSelf);
		Assert.Equal("Room 1:  Forest", hero.ui.roomName.GetComponent<GUIText>().text);
		Assert.Equal(LevelCreatorState.Idle, lc.state);
		// The position becomes a tile index in 3-unit steps, with y raised 0.25 first. For
		// example, (7.4, 2.8) gives (2, 1), which must be a floor tile.
		Vector2 tile = new Vector2(Mathf.RoundToInt(hero.transform.position.x / 3f), Mathf.RoundToInt((hero.transform.position.y + 0.25f) / 3f));
		Assert.Contains(tile, lc.floorVectors);

		// An ordinary room holds monsters and a shrine that a hero standing at it activates.
		Assert.NotEmpty(lc.CurrentRoom.GetComponentsInChildren<Monster>());
		Shrine shrine = lc.CurrentRoom.GetComponentInChildren<Shrine>();
		// The hero stands 1.25 units above the shrine, where E reaches it.
		hero.transform.position = shrine.transform.position + new Vector3(0f, 1.25f);
		StandIn.SetKey(KeyCode.E, true);
		StandIn.RunFrame();
		StandIn.SetKey(KeyCode.E, false);
		StandIn.RunFrame();
		Assert.True(shrine.hasBeenActivated);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void ARoomLeftByItsLeftPassageAndReachedAgainByWaypointStillLeadsLeft()
	{
		Hero hero = GameStart.Run();
		GameStart.WalkIntoRightPassage(hero);
		GameStart.WalkIntoRightPassage(hero);
		LevelCreator lc = hero.levelCreator;
		LevelCreatorRoom room2 = lc.CurrentRoom;
		// Standing on room 2's waypoint for half a second is what lets waypointA lead back here
		// below.
		hero.transform.position = room2.GetComponentInChildren<Waypoint>().transform.position;
		StandIn.RunFrames(0.5f);
		GameStart.WalkIntoLeftPassage(hero);
		GameStart.WalkIntoLeftPassage(hero);
		Assert.Equal(lc.roomsCreated[0], lc.CurrentRoom);
		hero.transform.position = hero.ui.waypointManager.waypointA.transform.position;
		StandIn.RunFrames(1f);
		StandIn.SetKey(KeyCode.E, true);
		StandIn.RunFrame();
		StandIn.SetKey(KeyCode.E, false);
		StandIn.RunFrames(5f);
		Assert.Equal(room2, lc.CurrentRoom);
		GameStart.WalkIntoLeftPassage(hero);
		// After arriving by waypoint, the left passage still leads to room 1.
		Assert.Equal(lc.roomsCreated[1], lc.CurrentRoom);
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
		GameStart.WalkIntoRightPassage(hero);
		string gear = Gear(hero);
		// These are taken after the walk, so they match what the fresh start should load.
		int maxHealth = hero.maxHealth;

		hero = GameStart.Restart();
		Assert.True(hero.wasLoadedFromSave);
		Assert.True(hero.transform.position.y > -1f, "the resumed hero fell to " + hero.transform.position);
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
	public void AFlagBannerIsLeftOutOfTheSaveButTheWeaponsAfterItAreKept()
	{
		Hero hero = GameStart.Run();
		FlagBanner flag = Object.Instantiate(hero.ui.prefabMaster.flagBanner).GetComponent<FlagBanner>();
		hero.levelCreator.AddToCurrentLevel(flag.gameObject);
		flag.Init(hero);
		hero.inventory.AddItemToInventory(flag);
		GameObject katana = Object.Instantiate(hero.ui.prefabMaster.katana);
		katana.AddComponent<EquipmentAttributes>().AssignRandomAttributes(0, hero);
		TreasureChest.InitLootForHero(null, katana, hero, false);
		GameStart.WalkIntoRightPassage(hero);

		hero = GameStart.Restart();
		Assert.Contains(hero.inventory.items, i => i.CompareTag("Katana"));
		Assert.DoesNotContain(hero.inventory.items, i => i.CompareTag("FlagBanner"));
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void ASequenceDrawnForTheRoomsAheadIsNotOfferedAgainByAResumedRun()
	{
		Hero hero = GameStart.Run();
		for (int i = 0; i < 4; i++) GameStart.WalkIntoRightPassage(hero);
		// After four rooms exactly one room sequence has been drawn. Assert.Single fails on any
		// other count and returns its name.
		string drawn = Assert.Single(hero.ui.gameInfo.roomSequencesCompleted);
		Assert.DoesNotContain(hero.levelCreator.roomSequences, s => s.name == drawn);

		hero = GameStart.Restart();
		Assert.Equal(new[] { drawn }, hero.ui.gameInfo.roomSequencesCompleted);
		Assert.DoesNotContain(hero.levelCreator.roomSequences, s => s.name == drawn);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void ACorruptOrMissingSaveStartsACleanRun()
	{
		Hero hero = GameStart.Run();
		Assert.False(hero.wasLoadedFromSave);
		GameStart.WalkIntoRightPassage(hero);
		// Exactly one save file must match the pattern, and its contents are overwritten with
		// plain text.
		File.WriteAllText(Assert.Single(Directory.GetFiles(GameSaver.GetSavePath(), "SavedGame_1Player." + SaveLoad.FileExtension + ".*")), "not a saved game");
		hero = GameStart.Restart();
		Assert.False(hero.wasLoadedFromSave);
		Assert.False(hero.ui.savedGameLoadedOkay.activeSelf);
		Assert.Equal(0, hero.levelCreator.roomsClearedInPreviousGame);
		Assert.Equal(hero.maxHealth, hero.health);
		Assert.True(hero.inventory.equippedItem.CompareTag("Axe"));
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void TheApparitionInASpecialRoomHealsAHurtHeroOnHerLastLineAndFloatsAway()
	{
		Hero hero = GameStart.Run();
		// The queue is cleared and refilled with the vials room alone, so that room is the next
		// one built from it.
		hero.levelCreator.upcomingRoomsToCreate.Clear();
		hero.levelCreator.upcomingRoomsToCreate.Add(hero.ui.prefabMaster.vialsRoom.GetComponent<LevelCreatorRoom>());
		GameStart.WalkIntoRightPassage(hero);
		GameStart.WalkIntoRightPassage(hero);
		QuestGiverApparition a = hero.levelCreator.CurrentRoom.GetComponentInChildren<QuestGiverApparition>();
		// sentences[^1] is the last sentence, whose event must be healHero.
		Assert.Equal(a.healHero, a.conversation.sentences[^1].conversationEvent);
		hero.health = 40;
		hero.transform.position = a.conversation.transform.position;
		// Up to 20 E presses, half a second apart, walk through her conversation.
		for (int i = 0; i < 20 && !a.hasBeenTalkedTo; i++)
		{
			StandIn.SetKey(KeyCode.E, true);
			StandIn.RunFrame();
			StandIn.SetKey(KeyCode.E, false);
			StandIn.RunFrames(0.5f);
		}
		float y = a.transform.position.y;
		StandIn.RunFrames(1f);
		Assert.Equal(hero.maxHealth, hero.health);
		// She must rise more than a unit within the second after the talk.
		Assert.True(a.transform.position.y > y + 1f);
		Assert.Empty(StandIn.Exceptions);
	}
}
