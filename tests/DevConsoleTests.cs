/*
 * Uses the dev console as a player would, key by key: Enter opens it, types a command and submits
 * it. Each test then checks the hero and the console's own fields.
 */
using UnityEngine;
using Xunit;

public class DevConsoleTests
{
	// Opens the console with BackQuote, types the command one key a frame and presses Return, as a player does.
	static DevConsole Enter(string command)
	{
		Tap(KeyCode.BackQuote);
		StandIn.RunFrames(0.3f);
		// Space maps to Space, digits count from Alpha0 and letters from A, so '5' gives Alpha0 +
		// 5. Other characters are not handled.
		foreach (char c in command.ToUpperInvariant()) Tap(c == ' ' ? KeyCode.Space : c <= '9' ? KeyCode.Alpha0 + (c - '0') : KeyCode.A + (c - 'A'));
		Tap(KeyCode.Return);
		return DevConsole.Global;
	}

	static void Tap(KeyCode key)
	{
		StandIn.SetKey(key, true);
		StandIn.RunFrame();
		StandIn.SetKey(key, false);
		StandIn.RunFrame();
	}

	[Fact]
	public void GiveCoinsTypedInTheConsoleRaisesTheHerosCoins()
	{
		Hero hero = GameStart.Run();
		int coins = hero.coins;
		DevConsole d = Enter("give coins");
		StandIn.RunFrames(0.5f);
		Assert.Equal(coins + 100, hero.coins);
		Assert.True(d.cheatLines.activeSelf);
		Assert.Equal("give coins", d.lastEntry);
	}

	[Fact]
	public void AnUnknownCommandIsRefusedAndChangesNothing()
	{
		Hero hero = GameStart.Run();
		int coins = hero.coins, health = hero.health;
		DevConsole d = Enter("give coinz");
		// The refusal shows at once as screen shake, before any frames pass.
		Assert.True(hero.GetComponent<ScreenIsShaking>().enabled);
		StandIn.RunFrames(0.5f);
		Assert.Equal("give coinz", d.input.text);
		Assert.Equal("", d.lastEntry);
		Assert.False(d.cheatLines.activeSelf);
		Assert.Equal(coins, hero.coins);
		Assert.Equal(health, hero.health);
	}

	[Fact]
	public void AHurtHeroAtAHealthRegenShrineRegeneratesHealth()
	{
		Hero hero = GameStart.Run();
		Enter("spawn health regen shrine");
		// A second BackQuote closes the console before the hero moves to the shrine.
		Tap(KeyCode.BackQuote);
		hero.transform.position = Object.FindObjectOfType<Shrine>().transform.position + new Vector3(0f, 1.25f);
		hero.health = 50;
		Tap(KeyCode.E);
		StandIn.RunFrames(2f);
		Assert.True(hero.health > 50);
		Assert.StartsWith("You regenerated", hero.ui.combatLog.GetLastEntry());
	}
}
