/*
 * Drives the phone scene, Dungeon-Day14-Android, by touches alone. Hold sets one touch at a screen
 * position for a time, one frame at 60 fps by default. Tap sends Began then Ended there, clears
 * the touches and waits 0.1 s. Tests reach settings, achievements and the death screen by tapping
 * fixed pixel positions, and two of them check what survives GameStart.Restart.
 */
using UnityEngine;
using Xunit;

// The phone scene (the IS_ANDROID tag and the touch controls), driven by touches fed through the engine's Input.
public class TouchTests
{
	const string Phone = "Dungeon-Day14-Android";

	static void Hold(TouchPhase phase, float x, float y, float seconds = 1 / 60f)
	{
		StandIn.SetTouches(new Touch { phase = phase, position = new Vector2(x, y) });
		StandIn.RunFrames(seconds);
	}

	static void Tap(float x, float y)
	{
		Hold(TouchPhase.Began, x, y);
		Hold(TouchPhase.Ended, x, y);
		StandIn.SetTouches();
		StandIn.RunFrames(0.1f);
	}

	[Fact]
	public void ATouchSlidRightAndHeldInTheMovementAreaMovesTheHero()
	{
		Hero hero = GameStart.Run(Phone);
		float x = hero.transform.position.x;
		// The touch goes down, slides 100 pixels right in one frame and holds there for half a
		// second.
		Hold(TouchPhase.Began, 200, 200);
		Hold(TouchPhase.Moved, 300, 200);
		Hold(TouchPhase.Stationary, 300, 200, 0.5f);
		Assert.True(hero.transform.position.x > x + 1f, "hero at " + hero.transform.position.x + ", started at " + x);
		Assert.Equal(MobileInputType.Touch, hero.mobileInputType);
	}

	[Fact]
	public void AButtonMovedInThePositionEditorIsSavedAndRestored()
	{
		Hero hero = GameStart.Run(Phone);
		// Pause, Options, down to Input Options, confirm, down to Button Positions, confirm.
		Tap(1180, 660); Tap(520, 660); Tap(380, 660); Tap(380, 660); Tap(520, 660); Tap(380, 660); Tap(520, 660);
		MobileButtonPositionEditor editor = hero.mobileButtonArea.mobileButtonPositionEditor;
		Assert.True(editor.gameObject.activeSelf);
		// Drags the button 108 pixels up the screen, as touch y grows upward.
		Hold(TouchPhase.Began, 1088, 432);
		Hold(TouchPhase.Moved, 1088, 540);
		Hold(TouchPhase.Ended, 1088, 540);
		StandIn.SetTouches();
		StandIn.RunFrame();
		// The tap closes the editor and unpauses the game, as timeScale back at 1 shows.
		Tap(640, 560);
		Assert.False(editor.gameObject.activeSelf);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(StandIn.Exceptions);
		hero = GameStart.Restart(Phone);
		Assert.Equal(0.75f, hero.mobileButtonArea.interactContainer.anchorMin.y, 3);
	}

	[Fact]
	public void SacrificingTheNinthKittenEarnsALocalAchievementThatARestartKeeps()
	{
		Hero hero = GameStart.Run(Phone);
		hero.transform.position = GameObject.FindWithTag("PixelKittenBasket").transform.position;
		// Nine taps at the interact position, 2.5 s apart.
		for (int i = 0; i < 9; i++) { Tap(1180, 430); StandIn.RunFrames(2.5f); }
		Assert.Equal(9, hero.kittensSacrificed);
		double earned = LocalAchievementManager.Get().achievements.Find(a => a.title == "Mmm, Tasty").timeAchieved;
		// timeAchieved is at least 1 once earned, and it must match exactly after the restart.
		Assert.True(earned >= 1);
		GameStart.Restart(Phone);
		Assert.Equal(earned, LocalAchievementManager.Get().achievements.Find(a => a.title == "Mmm, Tasty").timeAchieved);
	}

	[Fact]
	public void TheDeadHeroTapsReturnHomeAndANewRunStartsAtHome()
	{
		Hero hero = GameStart.Run(Phone);
		// Deals 100 damage a frame, at most ten times, until the hero dies.
		for (int i = 0; i < 10 && hero.isAlive; i++) { hero.DealDamage(100, ElementType.Physical); StandIn.RunFrame(); }
		StandIn.RunFrames(2.5f);
		Tap(640, 360); StandIn.RunFrames(2f); // the run's stats
		Tap(640, 360); StandIn.RunFrames(2f); // the high scores and the death screen's buttons
		Tap(500, 160);
		StandIn.RunFrames(3f);
		Hero fresh = Hero.GetHero();
		Assert.NotSame(hero, fresh);
		Assert.Equal("Home", fresh.ui.roomName.GetComponent<GUIText>().text);
		Assert.Null(GameObject.FindWithTag("QUICK_RESTART"));
		Assert.Empty(StandIn.Exceptions);
	}
}
