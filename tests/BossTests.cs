/*
 * Fights the hydra and Mr Bigguns end to end on a game seeded with 7. Each test starts the
 * dungeon, has the dev console choose the coming room and walks the hero in through right
 * passages. It then fights with key presses, direct damage calls or set fields, and ends by
 * checking that StandIn.Exceptions stayed empty. Press holds a key for a single frame, then runs
 * the given seconds with it up.
 */
using System.Linq;
using UnityEngine;
using Xunit;

public class BossTests
{
	static void Press(KeyCode key, float wait)
	{
		StandIn.SetKey(key, true);
		StandIn.RunFrame();
		StandIn.SetKey(key, false);
		StandIn.RunFrames(wait);
	}

	// The game started with the hydra's lair set as the room after the first, and the hero walked into it.
	static Hero InHydraLair()
	{
		// Seeding UnityEngine.Random makes every value drawn from it afterwards the same on each
		// run.
		Random.InitState(7);
		Hero hero = GameStart.Run();
		hero.ui.devConsole.SetRoomHydra();
		GameStart.WalkIntoRightPassage(hero);
		GameStart.WalkIntoRightPassage(hero);
		return hero;
	}

	[Fact]
	public void HydraHeadsHitUntilSlainAreRemovedAndTheLastOpensTheChestsAndGivesSouls()
	{
		Hero hero = InHydraLair();
		// Ordered by number so the loop below kills the heads in a fixed order.
		Hydra[] heads = Object.FindObjectsOfType<Hydra>().OrderBy(h => h.number).ToArray();
		TreasureChest chest = Object.FindObjectOfType<TreasureChest>();
		Assert.Equal(3, heads.Length);
		foreach (Hydra h in heads)
		{
			Assert.True(chest.lockedByBoss);
			while (h.isAlive) h.head.GetComponent<HydraBody>().DealDamageAndStuff(5, h.head.transform.position, true, false);
			StandIn.RunFrames(0.1f);
			Assert.False(h.healthBar, "health bar still shown");
			Assert.False(h.head.enabled, "head still spits");
		}
		Assert.False(chest.lockedByBoss);
		// The six souls are counted over all three heads together.
		Assert.Equal(6, Object.FindObjectsOfType<Soul>().Length);
		Assert.Equal(3, hero.stats.enemiesSlain);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void MrBiggunsSlainByKatanaSetsTheHomeTownsFlagsAndTheQuestGiverFreedFromTheCageGoesHome()
	{
		Random.InitState(7);
		Hero hero = GameStart.Run();
		hero.ui.devConsole.SetRoomKidnapping(hero);
		GameStart.WalkIntoRightPassage(hero);
		GameStart.WalkIntoRightPassage(hero);
		GameStart.WalkIntoRightPassage(hero);
		HomeTownManager town = hero.ui.homeTownManager;
		town.biggunsNeedsLaxative = town.heroHasLaxativeForBigguns = true;
		RhinoCat cat = Object.FindObjectOfType<RhinoCat>();
		cat.gameObject.SetActive(false);
		StandIn.RunFrame();
		cat.gameObject.SetActive(true);
		StandIn.RunFrame();
		cat.giveLaxativeToBiggunsCC.StartScene(hero);
		// Space advances the scene every half second. After 60 tries the loop gives up, and boss
		// below is then null.
		for (int i = 0; i < 60 && !Object.FindObjectOfType<RhinoCatBoss>(); i++)
		{
			StandIn.SetKey(KeyCode.Space, true);
			StandIn.RunFrame();
			StandIn.SetKey(KeyCode.Space, false);
			StandIn.RunFrames(0.5f);
		}
		RhinoCatBoss boss = Object.FindObjectOfType<RhinoCatBoss>();
		Assert.False(town.heroHasLaxativeForBigguns);
		StandIn.RunFrames(1f);
		GameObject katana = Object.Instantiate(hero.ui.prefabMaster.katana);
		katana.AddComponent<EquipmentAttributes>().AssignRandomAttributes(0, hero);
		// Passing true makes the katana the equipped item, so LeftArrow below swings it.
		TreasureChest.InitLootForHero(null, katana, hero, true);
		int keys = hero.smallKeys;
		for (int i = 0; i < 200 && boss.isAlive && hero.isAlive; i++) Press(KeyCode.LeftArrow, 0.3f);
		Assert.True(town.biggunsIsDead);
		Assert.True(boss.ladyT.cageUnlockTrigger.activeSelf);
		// Keys on the floor plus keys gained since must make two: one lying and one picked up
		// gives 1 + 1 = 2.
		Assert.Equal(2, Object.FindObjectsOfType<SmallKey>().Length + hero.smallKeys - keys);

		// A key unlocks the cage; she lands on the ledge and stays, and talking to her sends her home.
		QuestGiver ladyT = boss.ladyT;
		StandIn.RunFrames(2f);
		hero.smallKeys = 1;
		hero.transform.position = ladyT.cageUnlockTrigger.transform.position;
		Press(KeyCode.E, 3f);
		Assert.True(town.ladyTHasEscapedFromCage);
		// She must be within 0.5 units of the landing height 3 s after the unlock.
		Assert.Equal(ladyT.cageEscapeLandingPosition.y, ladyT.transform.position.y, 0.5f);
		hero.transform.position = ladyT.transform.position;
		for (int i = 0; i < 20 && !town.ladyTHasReturnedHomeFromCage; i++) Press(KeyCode.E, 1f);
		Assert.True(town.showLadyT);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void TheFlamethrowerBurnsAHydraHead()
	{
		Hero hero = InHydraLair();
		GameObject flamethrower = Object.Instantiate((GameObject)Resources.Load("Prefabs/Weapons/Flamethrower"));
		flamethrower.AddComponent<EquipmentAttributes>().AssignRandomAttributes(0, hero);
		TreasureChest.InitLootForHero(null, flamethrower, hero, true);
		Hydra hydra = Object.FindObjectsOfType<Hydra>().OrderBy(h => h.number).First();
		int health = hydra.health;
		// The hero is placed 3 units left of the head, close enough for the flame.
		hero.transform.position = hydra.head.transform.position + new Vector3(-3f, 0f);
		StandIn.SetKey(KeyCode.LeftArrow, true);
		StandIn.RunFrames(1.5f);
		StandIn.SetKey(KeyCode.LeftArrow, false);
		Assert.True(hydra.health < health);
		Assert.True(hydra.head.GetComponent<HydraBody>().onFire.enabled);
		Assert.Empty(StandIn.Exceptions);
	}
}
