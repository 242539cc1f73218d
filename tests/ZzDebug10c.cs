using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ZzDebug10c
{
	readonly ITestOutputHelper o; public ZzDebug10c(ITestOutputHelper o) { this.o = o; }
	[Fact]
	public void Layout()
	{
		Hero hero = GameStart.Run();
		foreach (var c in Object.FindObjectsOfType<Collider2D>()) if (c.enabled && c.tag != "Block" && Mathf.Abs(c.bounds.center.x) < 12 && Mathf.Abs(c.bounds.center.y) < 12) o.WriteLine(c.name + " " + c.tag + " L" + c.gameObject.layer + " trig " + c.isTrigger + " " + c.bounds.center + c.bounds.size);
		float minx = 1e9f, maxx = -1e9f, maxy = -1e9f;
		foreach (var c in Object.FindObjectsOfType<Collider2D>()) if (c.tag == "Block" && Mathf.Abs(c.bounds.center.x) < 12 && Mathf.Abs(c.bounds.center.y) < 12) { o.WriteLine("block " + c.bounds.center); minx = System.Math.Min(minx, c.bounds.center.x); maxx = System.Math.Max(maxx, c.bounds.center.x); maxy = System.Math.Max(maxy, c.bounds.center.y); }
		o.WriteLine("blocks x " + minx + ".." + maxx + " maxy " + maxy + " cam " + Camera.main.transform.position + " ortho " + Camera.main.orthographicSize + " screen " + Screen.width + "x" + Screen.height);
	}
}
