/*
 * Runs the pause menu, the demo timer and the news fetch through key taps and frames. Several
 * tests check settings read back by GameStart.Restart. Keys gives each key one frame down and one
 * frame up, so each tap is one menu move.
 */
using System.Net;
using System.Net.Sockets;
using System.Text;
using UnityEngine;
using Xunit;

// The pause menu driven by keys: Escape opens it, Up/Down/Return choose, Escape goes back.
public class MenuTests
{
	static void Keys(params KeyCode[] keys)
	{
		foreach (KeyCode k in keys)
		{
			StandIn.SetKey(k, true);
			StandIn.RunFrame();
			StandIn.SetKey(k, false);
			StandIn.RunFrame();
		}
	}

	[Fact]
	public void AKeyReboundInEditControlsIsSavedAndBoundAfterAFreshStart()
	{
		GameStart.Run();
		// Escape opens the menu and the rest walks to the controls list. Return, J and Escape then
		// bind moveLeft to J and leave.
		Keys(KeyCode.Escape, KeyCode.Return, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return);
		Keys(KeyCode.Return, KeyCode.J, KeyCode.Escape);
		Hero hero = GameStart.Restart();
		Assert.Equal(KeyCode.J, hero.input.moveLeft.keyboardKeyCode);
		float x = hero.transform.position.x;
		StandIn.SetKey(KeyCode.J, true);
		StandIn.RunFrames(0.5f);
		Assert.True(hero.transform.position.x < x - 0.5f);
	}

	[Fact]
	public void AMusicVolumeAndShowFramerateChosenInTheMenuAreSavedAndRestored()
	{
		Hero hero = GameStart.Run();
		int level = hero.ui.vm.musicLevel;
		// Each LeftArrow lowers the music level by one, so two taps give level - 2.
		Keys(KeyCode.Escape, KeyCode.Return, KeyCode.DownArrow, KeyCode.Return, KeyCode.LeftArrow, KeyCode.LeftArrow);
		Assert.Equal(level - 2, hero.ui.vm.musicLevel);
		StandIn.RunFrames(1f); // the menu has slid up, so Escape goes back
		Keys(KeyCode.Escape, KeyCode.UpArrow, KeyCode.Return, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.DownArrow, KeyCode.Return);
		Assert.True(FpsManager.CounterIsEnabled);
		Assert.Equal(level - 2, GameStart.Restart().ui.vm.musicLevel);
		Assert.True(FpsManager.CounterIsEnabled);
	}

	[Fact]
	public void NewGameFromTheMenuStartsACleanRun()
	{
		Hero hero = GameStart.Run();
		hero.GiveCoins(50);
		StandIn.SetKey(KeyCode.D, true);
		StandIn.RunFrames(0.5f);
		StandIn.SetKey(KeyCode.D, false);
		// Up, Up and two Returns start a new game. The coins and the walk right beforehand make
		// the old run differ from a fresh one.
		Keys(KeyCode.Escape, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.Return, KeyCode.Return);
		StandIn.RunFrames(3f);
		Hero fresh = Hero.GetHero();
		Assert.NotSame(hero, fresh);
		Assert.Equal(0, fresh.coins);
		Assert.Equal(0f, fresh.transform.position.x, 1);
		Assert.Equal("Home", fresh.ui.roomName.GetComponent<GUIText>().text);
		Assert.Equal(1f, Time.timeScale);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void NewGameInTheDemoBuildStartsARunThatTheDemoTimerEnds()
	{
		GameStart.Run("Dungeon-Day14-Demo");
		Keys(KeyCode.Escape, KeyCode.UpArrow, KeyCode.UpArrow, KeyCode.Return, KeyCode.Return);
		StandIn.RunFrames(3f);
		Hero fresh = Hero.GetHero();
		Assert.StartsWith("DEMO\n<size=16>0:5", Object.FindObjectOfType<DemoManager>().GetComponent<UnityEngine.UI.Text>().text);
		// The hero is alive 55 s after the text check and dead 3 s later, so the timer ends the
		// run in that window.
		StandIn.RunFrames(55f);
		Assert.True(fresh.isAlive);
		StandIn.RunFrames(3f);
		Assert.False(fresh.isAlive);
	}

	[Fact]
	public void NewsFromTheNewsUrlBecomeUnreadTipsInTheMenu()
	{
		Hero hero = GameStart.Run();
		TcpListener free = new TcpListener(IPAddress.Loopback, 0);
		free.Start();
		// Port 0 lets the system pick a free port. It is released at once so HttpListener can
		// claim it.
		string url = "http://127.0.0.1:" + ((IPEndPoint)free.LocalEndpoint).Port + "/";
		free.Stop();
		HttpListener server = new HttpListener();
		server.Prefixes.Add(url);
		server.Start();
		// Answers a single request with two news lines, their fields split by '¸'.
		server.BeginGetContext(r => { HttpListenerContext c = server.EndGetContext(r); c.Response.OutputStream.Write(Encoding.UTF8.GetBytes("7¸May 1¸Bats¸Bats fly.\n8¸May 2¸Keys¸Keys open doors.\n")); c.Response.Close(); }, null);
		NewsParser news = Object.FindObjectOfType<NewsParser>();
		news.desktopUrl = url + "News.txt";
		news.newsHasBeenStarted = false;
		news.Init(hero);
		// Polls up to 200 times, 10 ms apart, until the parser disables itself. The sleeps give
		// the background request time to end.
		for (int i = 0; i < 200 && news.enabled; i++) { System.Threading.Thread.Sleep(10); StandIn.RunFrame(); }
		server.Stop();
		Assert.Equal(new[] { "Bats", "Keys" }, hero.ui.massiveGui.newsCat.items.ConvertAll(i => i.textOrig));
		Assert.Equal("Tips & Tricks... (2 new)", hero.ui.massiveGui.newsPanelItem.textOrig);
	}
}
