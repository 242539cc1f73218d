/*
 * Plays two-player local co-op through the setup scene. SetUp names both players with keyboard
 * taps and claims a pad with its Action1 press before the dungeon starts. Each test detaches that
 * pad in a finally block, even when an assert fails. Each Tap is one frame down and one frame up.
 */
using InControl;
using UnityEngine;
using Xunit;

public class CoopTests
{
	static void Tap(KeyCode key)
	{
		StandIn.SetKey(key, true);
		StandIn.RunFrame();
		StandIn.SetKey(key, false);
		StandIn.RunFrame();
	}

	static void Name(string name)
	{
		// Eight Backspaces clear a name of up to eight characters. Letters count from KeyCode.A,
		// so 'B' is KeyCode.A + 1, and only letters map correctly.
		for (int i = 0; i < 8; i++) Tap(KeyCode.Backspace);
		foreach (char c in name.ToUpperInvariant()) Tap(KeyCode.A + (c - 'A'));
		Tap(KeyCode.Return);
	}

	// From the dungeon to the setup screen, as the menu goes; two players: "ann" on the keyboard, "bob" on a pad claimed with its A button.
	static MyUI SetUp(InputDevice pad)
	{
		GameStart.Run();
		// The pad is attached before the setup scene loads, so it is known when its button is
		// pressed.
		InputManager.AttachDevice(pad);
		Application.LoadLevel("LocalCoopSetup");
		StandIn.RunFrames(0.5f);
		Tap(KeyCode.Return);
		Name("ann");
		Name("bob");
		Tap(KeyCode.S);
		Tap(KeyCode.S);
		Tap(KeyCode.Return);
		pad.SetControl(InputControlType.Action1, true);
		StandIn.RunFrame();
		pad.SetControl(InputControlType.Action1, false);
		StandIn.RunFrames(2f);
		return MyUI.GetUI();
	}

	[Fact]
	public void ATwoPlayerSetupStartsTheDungeonWithTwoHeroesEachWithItsNameAndInput()
	{
		InputDevice pad = new InputDevice("Pad");
		try
		{
			MyUI ui = SetUp(pad);
			Hero ann = ui.gameInfo.heroes[0], bob = ui.gameInfo.heroes[1];
			Assert.Equal(2, ui.gameInfo.heroes.Count);
			Assert.Equal(new[] { "ann", "bob" }, new[] { ann.player.displayName, bob.player.displayName });
			Assert.Equal(LocalCoopSetupInputType.Keyboard, ann.GetPlayerInputType());
			Assert.Equal(LocalCoopSetupInputType.Xbox, bob.GetPlayerInputType());
			Assert.Same(pad, bob.inputDevice);
			Assert.Equal("bob", ui.playerHudManager.huds[1].nameText.text);
			float a = ann.transform.position.x, b = bob.transform.position.x;
			pad.SetControl(InputControlType.DPadRight, true);
			StandIn.RunFrames(0.5f);
			pad.SetControl(InputControlType.DPadRight, false);
			Assert.True(bob.transform.position.x > b + 1f, "bob at " + bob.transform.position.x);
			Assert.Equal(a, ann.transform.position.x);
			Assert.Empty(StandIn.Exceptions);
		}
		finally { InputManager.DetachDevice(pad); }
	}

	[Fact]
	public void AFallenHeroIsRevivedByTheOtherHoldingInteractOnIt()
	{
		InputDevice pad = new InputDevice("Pad");
		try
		{
			MyUI ui = SetUp(pad);
			Hero ann = ui.gameInfo.heroes[0], bob = ui.gameInfo.heroes[1];
			// Four hits of 25 leave bob dead, and with ann alive the death screen must stay
			// hidden.
			for (int i = 0; i < 4; i++) bob.DealDamage(25, ElementType.Physical);
			StandIn.RunFrames(0.5f);
			Assert.False(bob.isAlive);
			Assert.False(ui.youHaveDied.gameObject.activeSelf);
			StandIn.SetKey(KeyCode.E, true);
			// Ann holds E on the keyboard for 4 s, which brings bob back with 34 health.
			StandIn.RunFrames(4f);
			StandIn.SetKey(KeyCode.E, false);
			Assert.True(bob.isAlive);
			Assert.Equal(34, bob.health);
			Assert.Empty(StandIn.Exceptions);
		}
		finally { InputManager.DetachDevice(pad); }
	}
}
