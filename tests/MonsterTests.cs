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

	static void Swing()
	{
		StandIn.SetMouseButton(0, true);
		StandIn.RunFrame();
		StandIn.SetMouseButton(0, false);
		StandIn.RunFrames(0.3f);
	}

	[Fact]
	public void AxeHitsHurtAMonsterAndTheSlainOneDropsCoinsAndSoulsThatReachTheHero()
	{
		Hero hero = GameStart.Run();
		Monster m = Spawn(hero, hero.ui.prefabMaster.leaper, 1.5f);
		Swing();
		Assert.True(m.health < m.maxHealth && m.isAlive, "health " + m.health + " of " + m.maxHealth);
		for (int i = 0; i < 40 && m; i++) Swing();
		Assert.False(m, "the monster still stands");
		Assert.Equal(1, hero.stats.enemiesSlain);
		Assert.NotEmpty(Object.FindObjectsOfType<Coin>());
		StandIn.SetKey(KeyCode.D, true);
		StandIn.RunFrames(0.6f);
		StandIn.SetKey(KeyCode.A, true);
		StandIn.SetKey(KeyCode.D, false);
		StandIn.RunFrames(1.2f);
		StandIn.SetKey(KeyCode.A, false);
		StandIn.RunFrames(1f);
		Assert.True(hero.coins > 0, "no coin picked up");
		Assert.Equal(1, hero.souls);
		Assert.Empty(StandIn.Exceptions);
	}
}
