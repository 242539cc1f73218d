using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzDebug10
{
	readonly ITestOutputHelper o; public ZzDebug10(ITestOutputHelper o) { this.o = o; }
	[Theory]
	[InlineData("Archer")] [InlineData("Bloat")] [InlineData("Conductor")] [InlineData("FireMage")] [InlineData("FlailKnight")]
	[InlineData("Feeler")] [InlineData("Leaper")] [InlineData("Ogre")] [InlineData("Zaerie")]
	public void Kind(string kind)
	{
		Random.InitState(7); Hero hero = GameStart.Run();
		foreach (var n in Object.FindObjectsOfType<NPC>()) if (Mathf.Abs(n.transform.position.x) < 9 && Mathf.Abs(n.transform.position.y) < 5) o.WriteLine("NPC near " + n.name + n.transform.position);
		StandIn.Exceptions.Clear();
		var m = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Monsters/" + kind), hero.transform.position + new Vector3(3f, 0f), Quaternion.identity)).GetComponent<Monster>();
		Monster.InitMonster(m, hero, false);
		hero.levelCreator.AddToCurrentLevel(m.gameObject);
		int h0 = hero.health;
		for (int i = 0; i < 8; i++) {
			StandIn.RunFrames(1f);
			o.WriteLine(i + " hero " + hero.transform.position + " hp " + hero.health + " m " + (m ? m.transform.position + " hp " + m.health : "gone"));
		}
		o.WriteLine("log: " + hero.ui.combatLog.thisGuiText.text);
		var seen = new System.Collections.Generic.HashSet<string>();
		foreach (var e in StandIn.Exceptions) { string s = e.GetType().Name + ": " + e.Message + " @ " + e.StackTrace?.Split('\n')[0]; if (seen.Add(s)) o.WriteLine(s); }
	}
}
