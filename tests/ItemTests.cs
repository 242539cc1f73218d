using UnityEngine;
using Xunit;

public class ItemTests
{
	/// <summary>
	/// Holds the key for hold seconds, but never less than one 60 Hz frame, so a zero hold still
	/// registers as a press. It then lets 0.3 s of frames pass after the release before the caller
	/// checks anything.
	/// </summary>
	static void Press(KeyCode key, float hold = 0f)
	{
		StandIn.SetKey(key, true);
		StandIn.RunFrames(Mathf.Max(hold, 1 / 60f));
		StandIn.SetKey(key, false);
		StandIn.RunFrames(0.3f);
	}

	/// <summary>
	/// The 0.2 s of frames after the handover let the weapon settle into the hero's inventory
	/// before the test goes on.
	/// </summary>
	static void Give(Hero hero, string path)
	{
		GameObject w = Object.Instantiate((GameObject)Resources.Load(path));
		w.AddComponent<EquipmentAttributes>().AssignRandomAttributes(1, hero);
		TreasureChest.InitLootForHero(null, w, hero, true);
		StandIn.RunFrames(0.2f);
	}

	/// <summary>
	/// dx is a world-x offset from the hero, so a negative value places the archer to the hero's
	/// left.
	/// </summary>
	static Monster Spawn(Hero hero, float dx)
	{
		Monster m = Object.Instantiate(hero.ui.prefabMaster.archer, hero.transform.position + new Vector3(dx, 0f), Quaternion.identity).GetComponent<Monster>();
		Monster.InitMonster(m, hero, false);
		hero.levelCreator.AddToCurrentLevel(m.gameObject);
		return m;
	}

	// Selects the menu entry for the item in the merchant's category and confirms it, as the player does with Return.
	static void Choose(MassiveGuiCategory cat, GameObject item)
	{
		cat.SetAsCurrentCategory();
		cat.SetSelectedItem(cat.items.Find(i => i.correspondingGameObject == item));
		Press(KeyCode.Return);
	}

	[Fact]
	public void BuyingTakesThePriceAndPutsTheItemInTheInventoryAndSellingGivesTheReducedPriceBack()
	{
		Random.InitState(1);
		Hero hero = GameStart.Run();
		Merchant merchant = hero.homeTownMerchant;
		hero.transform.position = merchant.conversation.transform.position;
		// Presses E until the merchant's menu is active, up to ten times. The limit stops a menu
		// that never opens from looping forever; the later assertions then fail instead.
		for (int i = 0; i < 10 && !hero.ui.massiveGui.gameObject.activeSelf; i++) Press(KeyCode.E);
		GameObject ware = merchant.itemsForSale.Find(g => g.GetComponent<Weapon2>() != null);
		// What the hero pays is the merchant value plus the extra cost for the ware's attributes.
		// For example, 40 coins plus 6 extra makes 46.
		int price = ware.GetComponent<MerchantValue>().coins + MassiveGui.GetExtraCoinCostWhenBuyingSomething(ware.GetComponent<EquipmentAttributes>());
		// One coin short: the purchase must be refused, so the coins stay at price - 1.
		hero.coins = price - 1;
		Choose(merchant.merchantItemsCat, ware);
		Assert.Equal(price - 1, hero.coins);
		// With price + 5 coins, a successful buy leaves exactly 5.
		hero.coins = price + 5;
		Choose(merchant.merchantItemsCat, ware);
		Assert.Equal(5, hero.coins);
		Assert.Contains(ware.GetComponent<InventoryItem>(), hero.inventory.items);
		// The refund is the home-merchant purchase price scaled by MerchantSellReduction and
		// rounded. For example, a price of 46 and a factor of 0.5 would give 23.
		int back = Mathf.RoundToInt(Merchant.GetPurchasePriceOfObject(ware, MerchantType.Home) * MassiveGui.MerchantSellReduction);
		Choose(merchant.heroItemsCat, ware);
		Assert.Equal(5 + back, hero.coins);
		Assert.DoesNotContain(ware.GetComponent<InventoryItem>(), hero.inventory.items);
	}

	[Fact]
	public void AChestOpenedWithAForcedRarityYieldsLootOfThatRarity()
	{
		Hero hero = GameStart.Run();
		hero.transform.position += new Vector3(1f, 0f);
		// The forced rarity 4 is the value the assertion then looks for on the axe that lands in
		// the inventory.
		hero.ui.devConsole.forceItemRarity = 4;
		hero.ui.devConsole.SpawnChestWithAxe();
		Press(KeyCode.E);
		StandIn.RunFrames(1.5f);
		Press(KeyCode.E);
		Assert.Contains(hero.inventory.items, i => i.CompareTag("Axe") && i.GetComponent<EquipmentAttributes>().rarity == 4);
	}

	[Fact]
	public void AHealthPotionHealsAndIsUsedUp()
	{
		Hero hero = GameStart.Run();
		HealthPotion potion = hero.inventory.items.Find(i => i is HealthPotion) as HealthPotion;
		hero.health = 10;
		hero.inventory.Equip(potion.gameObject);
		Press(KeyCode.LeftArrow);
		StandIn.RunFrames(3.5f);
		// The check accepts any healing of at least a third of max health, rounded up. From 10
		// health with maxHealth 100, the hero needs at least 10 + 33 = 43.
		Assert.True(hero.health >= 10 + Mathf.CeilToInt(hero.maxHealth * 0.33f), "health " + hero.health);
		Assert.DoesNotContain(hero.inventory.items, i => i is HealthPotion);
	}

	[Fact]
	public void AnAxeSwingHitsAMonsterInFrontOnce()
	{
		Hero hero = GameStart.Run();
		Monster monster = Spawn(hero, 1.5f);
		StandIn.RunFrames(0.2f);
		int health = monster.health, dealt = hero.stats.damageDealt;
		Press(KeyCode.LeftArrow, 0.3f);
		Assert.True(monster.health < health);
		// The hero's damage counter must grow by exactly the health the monster lost, so the two
		// tallies of the swing agree.
		Assert.Equal(hero.stats.damageDealt - dealt, health - monster.health);
	}

	[Fact]
	public void AnIceWandBoltHomesOntoTheMonsterAhead()
	{
		Hero hero = GameStart.Run();
		Give(hero, "Prefabs/Weapons/IceWand");
		Monster monster = Spawn(hero, 2f);
		StandIn.RunFrames(0.5f);
		int health = monster.health;
		Press(KeyCode.LeftArrow);
		StandIn.RunFrames(1f);
		Assert.True(monster.health < health);
	}

	[Fact]
	public void AMonsterStandingInTheFlameKeepsBurningAndBurnsOutOnceTheFlameStops()
	{
		Hero hero = GameStart.Run();
		Give(hero, "Prefabs/Weapons/Flamethrower");
		Monster monster = Spawn(hero, 1.5f);
		// Raised health keeps the monster from dying during the long burn, so its health can still
		// be compared afterwards.
		monster.maxHealth = monster.health = 1000;
		// The key stays held through the 7 s run. Press then sets it again, holds it 3 s more and
		// releases it, and the health drop is measured over those 3 s.
		StandIn.SetKey(KeyCode.LeftArrow, true);
		StandIn.RunFrames(7f);
		int health = monster.health;
		Press(KeyCode.LeftArrow, 3f);
		Assert.True(monster.health < health);
		// Eight seconds after the release, the monster's onFire must be null again, and no
		// exception may have been logged.
		StandIn.RunFrames(8f);
		Assert.Null(monster.onFire);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void ACriticalArrowDealsTwiceItsBaseDamage()
	{
		Hero hero = GameStart.Run();
		Give(hero, "Prefabs/Weapons/Bow");
		hero.passives.critChance = 100;
		Monster monster = Spawn(hero, 3f);
		monster.maxHealth = monster.health = 1000;
		int dealt = hero.stats.damageDealt;
		Press(KeyCode.LeftArrow, 0.5f);
		Bow bow = hero.inventory.equippedItem.GetComponent<Bow>();
		// With critChance 100, every arrow is critical. Example: hero base 2, bow 5 and gear
		// bonuses 1 and 0 give 2 × 8 = 16. The equality also means exactly one such arrow's damage
		// was counted during the 0.5 s press.
		Assert.Equal(2 * (hero.baseDamage + bow.baseDamage + hero.passives.gear_bowDamage + hero.passives.gear_baseDamage), hero.stats.damageDealt - dealt);
	}

	[Fact]
	public void ARocketsBlastHurtsMonstersNearItsImpactButNotOnesFarAway()
	{
		Hero hero = GameStart.Run();
		Give(hero, "Prefabs/Weapons/RocketLauncher");
		// Two monsters stand 2 and 3 units to the right and one stands 8 units to the left, so the
		// rocket's blast can reach only the right-hand pair.
		Monster near = Spawn(hero, 2f), beside = Spawn(hero, 3f), far = Spawn(hero, -8f);
		StandIn.RunFrames(0.5f);
		int nearHealth = near.health, besideHealth = beside.health, farHealth = far.health;
		Press(KeyCode.LeftArrow);
		StandIn.RunFrames(1f);
		Assert.True(near.health < nearHealth && beside.health < besideHealth);
		Assert.Equal(farHealth, far.health);
	}

	[Fact]
	public void TheEmeraldDaggersHolderFadesStandingStillAndBackstabsForTheMonstersFullHealth()
	{
		Hero hero = GameStart.Run();
		Give(hero, "Prefabs/Weapons/EmeraldDagger");
		StandIn.RunFrames(3f);
		Assert.True(hero.isStealthed);
		Monster monster = Spawn(hero, 1.5f);
		// With health 50, a backstab for the monster's full health makes the expected damage
		// exactly 50.
		monster.maxHealth = monster.health = 50;
		StandIn.RunFrame();
		int dealt = hero.stats.damageDealt;
		Press(KeyCode.LeftArrow, 0.3f);
		Assert.Equal(50, hero.stats.damageDealt - dealt);
		Assert.False(hero.isStealthed);
		Assert.Empty(StandIn.Exceptions);
	}

	[Fact]
	public void AKatanaLyingLooseWithNoParentRunsItsFramesWithoutAnError()
	{
		Hero hero = GameStart.Run();
		// The katana prefab is copied with no parent and activated, then left to run a few frames
		// on its own.
		Object.Instantiate(hero.ui.prefabMaster.katana).SetActive(true);
		StandIn.RunFrames(0.1f);
		Assert.Empty(StandIn.Exceptions);
	}
}
