using UnityEngine;
using Xunit;
using Xunit.Abstractions;
public class ScratchJob12
{
	readonly ITestOutputHelper o; public ScratchJob12(ITestOutputHelper o) { this.o = o; }
	void Dump() { foreach (var e in StandIn.Exceptions) o.WriteLine(e.GetType().Name + ": " + e.Message + "\n" + e.StackTrace); }
	static void Press(KeyCode key, float hold = 0f) { StandIn.SetKey(key, true); StandIn.RunFrames(Mathf.Max(hold, 1 / 60f)); StandIn.SetKey(key, false); StandIn.RunFrames(0.3f); }
	static void Choose(MassiveGuiCategory cat, GameObject item) { cat.SetAsCurrentCategory(); cat.SetSelectedItem(cat.items.Find(i => i.correspondingGameObject == item)); Press(KeyCode.Return); }
	[Fact]
	public void Merchant()
	{
		Hero hero = GameStart.Run();
		Merchant merchant = hero.homeTownMerchant;
		hero.transform.position = merchant.conversation.transform.position;
		for (int i = 0; i < 10 && !hero.ui.massiveGui.gameObject.activeSelf; i++) Press(KeyCode.E);
		o.WriteLine("menu " + hero.ui.massiveGui.gameObject.activeSelf + " wares " + merchant.itemsForSale.Count);
		GameObject ware = merchant.itemsForSale.Find(g => g.GetComponent<Weapon2>() != null);
		int price = ware.GetComponent<MerchantValue>().coins + MassiveGui.GetExtraCoinCostWhenBuyingSomething(ware.GetComponent<EquipmentAttributes>());
		StandIn.Exceptions.Clear();
		hero.coins = price + 5;
		Choose(merchant.merchantItemsCat, ware);
		o.WriteLine("coins " + hero.coins + " " + ware.name + " items " + string.Join(",", hero.inventory.items.ConvertAll(i => i.name)));
		Dump();
	}
	[Fact]
	public void Wand() { for (int i = 0; i < 6; i++) Wand1(); }
	void Wand1()
	{
		Hero hero = GameStart.Run();
		GameObject w = Object.Instantiate((GameObject)Resources.Load("Prefabs/Weapons/IceWand"));
		w.AddComponent<EquipmentAttributes>().AssignRandomAttributes(1, hero);
		TreasureChest.InitLootForHero(null, w, hero, true);
		StandIn.RunFrames(0.2f);
		Monster m = Object.Instantiate(hero.ui.prefabMaster.archer, hero.transform.position + new Vector3(6f, 0f), Quaternion.identity).GetComponent<Monster>();
		Monster.InitMonster(m, hero, false);
		hero.levelCreator.AddToCurrentLevel(m.gameObject);
		StandIn.RunFrames(0.5f);
		StandIn.Exceptions.Clear();
		o.WriteLine("equipped " + hero.inventory.equippedItem.name + " hero " + hero.transform.position + " v " + hero.GetComponent<Rigidbody2D>().velocity + " monster " + m.transform.position + " health " + m.health);
		var cols = Physics2D.OverlapCircleAll(hero.transform.position, 11, 256);
		o.WriteLine("cols " + string.Join(",", System.Array.ConvertAll(cols, c => c.name + ":" + c.gameObject.layer + ":" + (c.GetComponent<Monster>() != null))) + " arrow " + hero.ui.redArrows[0].gameObject.activeSelf + " walk " + hero.GetComponent<HeroIsWalking>().enabled + " spin " + hero.GetComponent<HeroIsSpinning>().enabled + " cando " + hero.CanDoStuff());
		Press(KeyCode.LeftArrow);
		o.WriteLine("bolts " + Object.FindObjectsOfType<IceWandBolt>().Length);
		StandIn.RunFrames(1f);
		o.WriteLine("health " + m.health + " monster " + m.transform.position);
		Dump();
	}
	[Fact]
	public void Axe()
	{
		Hero hero = GameStart.Run();
		Monster m = Object.Instantiate(hero.ui.prefabMaster.archer, hero.transform.position + new Vector3(1.5f, 0f), Quaternion.identity).GetComponent<Monster>();
		Monster.InitMonster(m, hero, false);
		hero.levelCreator.AddToCurrentLevel(m.gameObject);
		StandIn.RunFrames(0.2f);
		StandIn.Exceptions.Clear();
		Axe axe = hero.inventory.equippedItem.GetComponent<Axe>();
		o.WriteLine("hero " + hero.transform.position + " monster " + m.transform.position + " health " + m.health + " layer " + m.gameObject.layer + " tag " + m.tag);
		StandIn.SetKey(KeyCode.LeftArrow, true); StandIn.RunFrame();
		foreach (var c in axe.circles) o.WriteLine(c.name + " at " + c.transform.position + " r " + c.radius);
		StandIn.SetKey(KeyCode.LeftArrow, false); StandIn.RunFrames(0.3f);
		o.WriteLine("health " + m.health);
		Dump();
	}
	[Fact]
	public void Potion()
	{
		Hero hero = GameStart.Run();
		StandIn.Exceptions.Clear();
		HealthPotion potion = hero.inventory.items.Find(i => i is HealthPotion) as HealthPotion;
		hero.health = 10;
		hero.inventory.Equip(potion.gameObject);
		Press(KeyCode.LeftArrow);
		StandIn.RunFrames(3.5f);
		o.WriteLine("health " + hero.health + " items " + hero.inventory.items.Count);
		Dump();
	}
}
