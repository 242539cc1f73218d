using UnityEngine;
using Xunit;
using Xunit.Abstractions;

public class ZzScratchJob14
{
	readonly ITestOutputHelper o;
	public ZzScratchJob14(ITestOutputHelper o) { this.o = o; }
	static void Tap(KeyCode k) { StandIn.SetKey(k, true); StandIn.RunFrame(); StandIn.SetKey(k, false); StandIn.RunFrame(); }
	[Fact]
	public void Tab()
	{
		Hero hero = GameStart.Run();
		StandIn.SetKey(KeyCode.Tab, true); StandIn.RunFrames(0.5f);
		o.WriteLine("active " + hero.ui.combatLog.gameObject.activeSelf + "\n" + hero.ui.combatLog.thisGuiText.text + "\n" + hero.ui.combatLog.times.text);
		StandIn.SetKey(KeyCode.Tab, false); StandIn.RunFrames(0.1f);
		o.WriteLine("active " + hero.ui.combatLog.gameObject.activeSelf);
		foreach (var e in StandIn.Exceptions) o.WriteLine(e.ToString());
	}
	[Fact]
	public void Scratch()
	{
		Hero hero = GameStart.Run();
		Tap(KeyCode.Escape); Tap(KeyCode.UpArrow); Tap(KeyCode.UpArrow); Tap(KeyCode.Return); Tap(KeyCode.Return);
		StandIn.Exceptions.Clear();
		StandIn.RunFrames(1.5f);
		foreach (var e in StandIn.Exceptions) if (!e.ToString().Contains("UpdateRoomNameGUI")) o.WriteLine(e.ToString());
		o.WriteLine("----");
		StandIn.Exceptions.Clear();
		StandIn.RunFrames(0.1f);
		Hero h2 = Hero.GetHero();
		LevelCreator lc = LevelCreator.GetLevelCreator();
		o.WriteLine("same hero " + (h2 == hero) + " lc.hero " + (lc.hero == null) + " lc.hero==h2 " + (lc.hero == h2));
		o.WriteLine("lc==Global " + (lc == LevelCreator.Global) + " lcs " + Object.FindObjectsOfType<LevelCreator>().Length + " heroes " + Object.FindObjectsOfType<Hero>().Length);
		foreach (var g in Object.FindObjectsOfType<Transform>()) if (g.parent == null) o.WriteLine("root " + g.name);
		o.WriteLine("ui " + (h2.ui == null) + " roomName " + (h2.ui.roomName == null) + " ui==MyUI " + (h2.ui == MyUI.GetUI()));
		foreach (var e in StandIn.Exceptions) o.WriteLine(e.ToString());
	}
}
