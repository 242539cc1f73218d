using UnityEngine;
using Xunit;

public class TownTests
{
	static void Press(KeyCode key)
	{
		StandIn.SetKey(key, true);
		StandIn.RunFrame();
		StandIn.SetKey(key, false);
		StandIn.RunFrames(0.5f);
	}

	[Fact]
	public void TalkingToTheQuestGiverWithLostHealthHealsTheHero()
	{
		Hero hero = GameStart.Run();
		hero.health = 40;
		hero.transform.position = hero.ui.homeTownManager.ladyT.transform.position;
		for (int i = 0; i < 20 && hero.health < hero.maxHealth; i++) Press(KeyCode.E);
		Assert.Equal(hero.maxHealth, hero.health);
	}

	[Fact]
	public void SacrificingAKittenRaisesEveryHerosMaxHealthByTen()
	{
		Hero hero = GameStart.Run();
		int maxHealth = hero.maxHealth;
		hero.transform.position = GameObject.FindWithTag("PixelKittenBasket").transform.position;
		Press(KeyCode.E);
		StandIn.RunFrames(2.5f);
		Assert.All(hero.ui.gameInfo.heroes, h => Assert.Equal(maxHealth + 10, h.maxHealth));
	}

	[Fact]
	public void CollectingAFullSoulGroupLevelsTheHeroUp()
	{
		Hero hero = GameStart.Run();
		hero.health = 30;
		for (int i = hero.maxSouls; i > 0; i--) hero.ui.poolManager.PutSoulAtPosition(hero.transform.position, hero);
		StandIn.RunFrames(1f);
		Assert.Equal(2, hero.level);
		Assert.Single(hero.soulGroups);
		Assert.Equal(hero.maxHealth, hero.health);
	}
}
