/*
 * Fights single monsters in the first dungeon room. Dungeon empties the room and walks the hero
 * in, and Spawn places a monster relative to the hero and registers it with the level. Hold keeps
 * a key down for a time, then gives 0.3 s with it up.
 */
using UnityEngine;
using Xunit;

public class MonsterTests
{
	// As the console's "spawn X" does: the prefab 3 units before the hero, initialised and put in the room.
	static Monster Spawn(Hero hero, GameObject prefab, float x = 3f)
	{
		Monster m = ((GameObject)Object.Instantiate(prefab, hero.transform.position + new Vector3(x, 0f), Quaternion.identity)).GetComponent<Monster>();
		Monster.InitMonster(m, hero, false);
		hero.levelCreator.AddToCurrentLevel(m.gameObject);
		return m;
	}

	// The first dungeon room, its own monsters taken away, with the hero a little way in.
	static Hero Dungeon()
	{
		Hero hero = GameStart.Run();
		hero.ui.devConsole.SkipRoom();
		StandIn.RunFrames(2f);
		// Destroying the room's own monsters leaves the spawned one as the only foe.
		foreach (Monster m in Object.FindObjectsOfType<Monster>()) Object.Destroy(m.gameObject);
		Hold(KeyCode.D, 1f);
		StandIn.RunFrames(3f);
		return hero;
	}

	static void Hold(KeyCode key, float seconds)
	{
		StandIn.SetKey(key, true);
		StandIn.RunFrames(seconds);
		StandIn.SetKey(key, false);
		StandIn.RunFrames(0.3f);
	}

	[Fact]
	public void AxeHitsHurtAMonsterAndTheSlainOneDropsCoinsAndSoulsThatReachTheHero()
	{
		Hero hero = Dungeon();
		int coins = hero.coins, souls = hero.souls, slain = hero.stats.enemiesSlain;
		Monster m = Spawn(hero, hero.ui.prefabMaster.fireMage, 1.5f);
		// One frame of LeftArrow is a single axe swing.
		Hold(KeyCode.LeftArrow, 1 / 60f);
		Assert.True(m.health < m.maxHealth && m.isAlive, "health " + m.health + " of " + m.maxHealth);
		for (int i = 0; i < 40 && m; i++)
		{
			float dx = m.transform.position.x - hero.transform.position.x;
			// The hero walks 0.1 s toward the monster when it is over 1.5 units off or he faces
			// away. For example, dx = -2 with localScale.x = 1 gives a step left with A.
			if (Mathf.Abs(dx) > 1.5f || dx * hero.transform.localScale.x < 0f) Hold(dx > 0f ? KeyCode.D : KeyCode.A, 0.1f);
			Hold(KeyCode.LeftArrow, 1 / 60f);
		}
		Assert.False(m, "the monster still stands");
		Assert.Equal(slain + 1, hero.stats.enemiesSlain);
		StandIn.RunFrames(1f);
		foreach (Coin c in Object.FindObjectsOfType<Coin>())
			for (int i = 0; i < 20 && c.gameObject.activeSelf; i++) Hold(c.transform.position.x > hero.transform.position.x ? KeyCode.D : KeyCode.A, 0.05f);
		Assert.True(hero.coins > coins, "no coin picked up");
		Assert.Equal(souls + 1, hero.souls);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void AnArcherArrowBlockedByTheRaisedShieldDealsNoDamage()
	{
		Hero hero = Dungeon();
		Spawn(hero, hero.ui.prefabMaster.archer, 4f);
		StandIn.SetKey(KeyCode.RightArrow, true);
		StandIn.RunFrames(4f);
		Assert.True(hero.stats.shieldBlocks > 0, "no arrow reached the shield");
		Assert.Equal(hero.maxHealth, hero.health);
		StandIn.SetKey(KeyCode.RightArrow, false);
		StandIn.RunFrames(4f);
		Assert.True(hero.health < hero.maxHealth, "unshielded, no arrow hurt the hero");
		Assert.Empty(StandIn.Exceptions);
	}
}
