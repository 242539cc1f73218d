/*
 * Checks the home town's characters and objects by placing the hero on one and pressing E. The
 * local Press holds a key for one frame and then lets 0.5 s pass. Loops capped by a count repeat
 * presses until a conversation ends or an effect shows, so a step that never happens ends in a
 * failed assertion rather than a hang.
 */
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
	public void TalkingToTheQuestGiverWithLostHealthHealsTheHeroAndThePunisherBelowHerTalksOfHisOwn()
	{
		Hero hero = GameStart.Run();
		hero.health = 40;
		hero.transform.position = hero.ui.homeTownManager.ladyT.transform.position;
		// Keeps pressing while the hero is hurt or still in a conversation, up to 20 times.
		for (int i = 0; i < 20 && (hero.health < hero.maxHealth || hero.currentConversation != null); i++) Press(KeyCode.E);
		Assert.Equal(hero.maxHealth, hero.health);
		hero.transform.position = Object.FindObjectOfType<Punisher>().transform.position;
		Press(KeyCode.E);
		// The conversation the hero is in must belong to an object whose parent carries the
		// Punisher.
		Assert.NotNull(hero.currentConversation.transform.parent.GetComponent<Punisher>());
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
	public void CollectingAFullSoulGroupLevelsTheHeroUpAndTheStatueTurnsItIntoThreeVialsToDrink()
	{
		Hero hero = GameStart.Run();
		hero.health = 30;
		// Puts maxSouls souls at the hero's own position, exactly one full group.
		for (int i = hero.maxSouls; i > 0; i--) hero.ui.poolManager.PutSoulAtPosition(hero.transform.position, hero);
		StandIn.RunFrames(1f);
		Assert.Equal(2, hero.level);
		Assert.Single(hero.soulGroups);
		Assert.Equal(hero.maxHealth, hero.health);

		// The statue at the end of the town's upper floor: its vials lie where a hero walking away from it can drink each.
		int maxHealth = hero.maxHealth, damage = hero.baseDamage;
		hero.transform.position = Object.FindObjectOfType<LevelUpStatue>().transform.position + new Vector3(0f, 1.25f);
		Press(KeyCode.E);
		StandIn.RunFrames(2f);
		Assert.Equal(3, Object.FindObjectsOfType<LevelUpVial>().Length);
		// Each round steps left for 0.05 s and presses E, for up to 40 rounds or until no vial is
		// left.
		for (int i = 0; i < 40 && Object.FindObjectsOfType<LevelUpVial>().Length > 0; i++)
		{
			StandIn.SetKey(KeyCode.A, true);
			StandIn.RunFrames(0.05f);
			StandIn.SetKey(KeyCode.A, false);
			Press(KeyCode.E);
		}
		Assert.Empty(Object.FindObjectsOfType<LevelUpVial>());
		Assert.Equal(maxHealth + 10, hero.maxHealth);
		Assert.Equal(damage + 1, hero.baseDamage);
	}

	[Fact]
	public void TheOldManCanBeTalkedToAgainOnceHisWellDoneLineHasEndedAndTheHeroLeftHome()
	{
		Hero hero = GameStart.Run();
		OldMan1 oldMan = Object.FindObjectOfType<OldMan1>();
		hero.transform.position = oldMan.transform.position;
		Press(KeyCode.E);
		oldMan.SayWellDone();
		for (int i = 0; i < 10 && hero.currentConversation != null; i++) Press(KeyCode.E);
		Assert.Null(oldMan.conversation.currentSpeechBubble);
		// Leaving through the right passage and returning through the left one is the trip the old
		// man needs before he can be talked to again.
		GameStart.WalkIntoRightPassage(hero);
		GameStart.WalkIntoLeftPassage(hero);
		hero.transform.position = oldMan.transform.position;
		Press(KeyCode.E);
		Assert.Same(oldMan.conversation, hero.currentConversation);
	}
}
