using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzDebug10b
{
	readonly ITestOutputHelper o; public ZzDebug10b(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void ArcherArrow()
	{
		Hero hero = GameStart.Run();
		StandIn.Exceptions.Clear();
		var m = ((GameObject)Object.Instantiate(Resources.Load("Prefabs/Monsters/Archer"), hero.transform.position + new Vector3(4f, 0f), Quaternion.identity)).GetComponent<Monster>();
		Monster.InitMonster(m, hero, false);
		hero.levelCreator.AddToCurrentLevel(m.gameObject);
		var ar = m.GetComponent<Archer>();
		for (int i = 0; i < 200; i++) {
			StandIn.RunFrames(1/60f); if (Object.FindObjectsOfType<ArcherArrow>().Length == 0 && i % 20 != 0) continue;
			string s = " see " + ar.canSeeHero + " inv " + ar.IsInvoking("LaunchArrow");
			var lc = Physics2D.Linecast(ar.arrowTip.transform.position, hero.transform.position, 1 | 1 << 8); if (lc) s += " blocked by " + lc.collider.name + " L" + lc.collider.gameObject.layer + " " + lc.collider.bounds.center + lc.collider.bounds.size;
			foreach (var a in Object.FindObjectsOfType<ArcherArrow>()) s += " arrow " + a.transform.position + " v " + a.thisRigidbody2D.velocity + " rot " + a.transform.eulerAngles;
			o.WriteLine(i + " hero hp " + hero.health + " m " + (m ? m.transform.position + " sc " + m.transform.localScale.x + " hp " + m.health + " ls " + ar.leftShoulder.transform.eulerAngles + " fa " + ar.fakeArrow.transform.eulerAngles + " bow " + ar.bow.transform.position: "gone") + s);
		}
		var seen = new System.Collections.Generic.HashSet<string>();
		foreach (var e in StandIn.Exceptions) { string s = e.GetType().Name + ": " + e.Message + " @ " + e.StackTrace?.Split('\n')[0]; if (seen.Add(s)) o.WriteLine(s); }
	}
}
