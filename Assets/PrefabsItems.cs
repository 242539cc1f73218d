// Prefabs of the weapons, equipment, chest and effects that chests, the merchant and the dev console's "give" hand out.
using System.Collections.Generic;
using UnityEngine;
using static GameAssets;

/// <summary>
/// Registers builders for the loot weapons, headgear, outfits, shields, the treasure chest, the
/// friendly arrow and the block spark. It also gives the UI, the hero and the weapon wheel the item
/// parts they reference. Shared helpers do the common assembly: Weapon builds the body, Names adds
/// rarity names and the description type, Item adds the wheel icon and, for weapons, the shrine
/// effect objects, and Reach and Circle add disabled trigger circles. The Hats, Outfits and Shields
/// arrays drive both registration and Loot. Loot resolves every entry through Load, so each path it
/// asks for must already be registered, including the axe and potions that PrefabsHeroGear
/// registers.
/// </summary>
public static class PrefabsItems
{
	/// <summary>
	/// Each name in Hats, Outfits and Shields becomes both a registered equipment path and a Loot
	/// entry.
	/// </summary>
	static readonly string[] Hats = { "AdventurerHat", "DarsonsHelm", "GhoulhideMask", "MercenaryHelm" };
	static readonly string[] Outfits = { "AdventurerOutfit", "DarsonsArmour", "Ghoulhide", "MercenarySuit" };
	static readonly string[] Shields = { "DarsonsShield", "GhoulhideShield" };
	/// <summary>
	/// Only Loot reads this list. Each weapon still needs its own registration: in Register or, for
	/// the axe, in PrefabsHeroGear.
	/// </summary>
	static readonly string[] Weapons = { "Axe", "Katana", "SpikedClub", "EmeraldDagger", "Flamethrower", "BaseballGrenade", "IceWand", "RocketLauncher" };

	public static void Register()
	{
		StandIn.RegisterPrefab("Prefabs/Weapons/Katana", Katana);
		StandIn.RegisterPrefab("Prefabs/Weapons/SpikedClub", SpikedClub);
		StandIn.RegisterPrefab("Prefabs/Weapons/EmeraldDagger", EmeraldDagger);
		StandIn.RegisterPrefab("Prefabs/Weapons/Flamethrower", Flamethrower);
		StandIn.RegisterPrefab("Prefabs/Weapons/BaseballGrenade", BaseballGrenade);
		StandIn.RegisterPrefab("Prefabs/Weapons/IceWand", IceWand);
		StandIn.RegisterPrefab("Prefabs/Weapons/RocketLauncher", RocketLauncher);
		StandIn.RegisterPrefab("Prefabs/Weapons/MrBiggunsWeapon", MrBigguns);
		StandIn.RegisterPrefab("Prefabs/FriendlyArrow", FriendlyArrow);
		StandIn.RegisterPrefab("Prefabs/TreasureChest", TreasureChest);
		StandIn.RegisterPrefab("Prefabs/ShieldBlockSpark", () => Obj("ShieldBlockSpark"));
		// A C# foreach variable is a new variable on each pass, so each lambda keeps its own n.
		// These paths must match the ones Loot loads.
		foreach (string n in Hats) StandIn.RegisterPrefab("Prefabs/Equipment/" + n, () => Garment<Hat>(n).gameObject);
		foreach (string n in Outfits) StandIn.RegisterPrefab("Prefabs/Equipment/" + n, () => Garment<Outfit>(n).gameObject);
		foreach (string n in Shields) StandIn.RegisterPrefab("Prefabs/Equipment/" + n, () => Shield(n));
	}

	// The scene's item parts on the UI, built before the hero so that a pop-up's hiding runs before the hero shows it again: the pop-ups over chests and shrines, and effect particles.
	public static void Ui(MyUI ui)
	{
		Transform u = ui.transform;
		ui.treasureChestPopUp = Popup<TreasureChestPopUp>("TreasureChestPopUp", u);
		ui.treasureChestPopUp.triangle = Texture("Triangle", ui.treasureChestPopUp.transform);
		ui.shrinePopUp = Popup<ShrinePopUp>("ShrinePopUp", u);
		ui.shrinePopUp.triangle = Texture("Triangle", ui.shrinePopUp.transform);
		ui.redArrows = new SpriteRenderer[4];
		// Makes and hides each of the four red arrow sprites in one statement; the array length of
		// 4 fixes how many exist.
		for (int i = 0; i < 4; i++) (ui.redArrows[i] = Add<SpriteRenderer>("RedArrow", u)).gameObject.SetActive(false);
		ui.icicleShattering = Particles("IcicleShattering", u);
		ui.iceWandBoltExplosion = Particles("IceWandBoltExplosion", u);
		ui.spikedClubExplosionParticles = Particles("SpikedClubExplosion", u);
		ui.healthPotionEffectForGui = Particles("HealthPotionEffectForGui", u);
		ui.healthPotionEffectForGui.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		ui.heartIconGlow = Add<SpriteRenderer>("HeartIconGlow", u);
		ui.heartIconGlow.gameObject.SetActive(false);
	}

	// The hero's item parts: the shrine buffs and their manager, the potion swirls, and the points and sounds items use.
	public static void Gear(Hero h)
	{
		// The manager is a top-level object, not a child of the hero, and it links back only
		// through its hero field.
		Add<ShrineEffectsManager>("ShrineEffectsManager").hero = h;
		h.hasteEffect = Off("HasteEffect", h.transform);
		h.wealthEffect = Off("WealthEffect", h.transform);
		h.shrineHealthRegenParticles = Particles("ShrineHealthRegen", h.transform);
		h.shrineHealthRegenParticles.gameObject.SetActive(false);
		h.antiStunRings = Particles("AntiStunRings", h.transform);
		h.antiStunRingFlakes = Particles("AntiStunRingFlakes", h.transform);
		h.feetPosition = Obj("FeetPosition", h.transform);
		// Both points are in the hero's local space: the feet 1.25 below its pivot here, and the
		// empty grenade target 6 ahead along x below.
		h.feetPosition.transform.localPosition = new Vector3(0f, -1.25f);
		h.baseballGrenadeEmptyTarget = Obj("BaseballGrenadeEmptyTarget", h.transform);
		h.baseballGrenadeEmptyTarget.transform.localPosition = new Vector3(6f, 0f);
		// Load needs Prefabs/ShieldBlockSpark to be registered already, so Register must run
		// before Gear.
		h.shieldBlockSparkPrefab = Load("Prefabs/ShieldBlockSpark");
		h.coinSound = Sound("Coin", h.transform);
		h.keyRequiredSound = Sound("KeyRequired", h.transform);
		HealthPotionSwirls s = h.healthPotionSwirls = Add<HealthPotionSwirls>("HealthPotionSwirls", h.transform);
		s.hero = h;
		s.particles = Particles("Particles", s.transform);
		// The swirls and the glow both start disabled. The glow is a sibling under the hero, not a
		// child of the swirls.
		s.enabled = false;
		s.glow = Add<HealthPotionEffectGlow>("HealthPotionGlow", h.transform);
		s.glow.hero = h;
		s.glow.glow = s.glow.gameObject.AddComponent<SpriteRenderer>();
		s.glow.enabled = false;
	}

	// The weapon wheel's parts: eight slots with their glows, the mode boxes and texts, its sounds and a finished zoom timer.
	public static void Wheel(WeaponWheel w)
	{
		// The slots, glows, angle helper and mode boxes go under the wheel's rect transform; the
		// sounds go under the wheel's own transform.
		Transform t = w.wheelObjectRectTransform;
		w.ssh = new SmoothStepHelperRealTime();
		w.normalScale = Vector3.one;
		w.smoothStepDuration = 0.15f;
		w.mousePositionMinThreshold = 10f;
		w.mousePositionMaxThreshold = 100f;
		w.axisDelay = 0.2f;
		w.oneSecondOrSo = 1f;
		w.allowNewItems = true;
		// slotGlow must already be set on the wheel; only its Image is added here.
		w.slotGlow.gameObject.AddComponent<UnityEngine.UI.Image>();
		w.angleHelper = Obj("AngleHelper", t);
		w.glows = new List<UnityEngine.UI.Image>();
		// Slot i and Glow i are added in the same pass, so slots and glows stay index-aligned,
		// with Slot1 at index 0 through Slot8 at index 7. The slots list is filled but not created
		// here, so it must already exist.
		for (int i = 1; i <= 8; i++)
		{
			WeaponWheelSlot slot = Add<WeaponWheelSlot>("Slot" + i, t);
			slot.gameObject.AddComponent<RectTransform>();
			slot.weaponWheel = w;
			w.slots.Add(slot);
			w.glows.Add(Add<UnityEngine.UI.Image>("Glow" + i, t));
		}
		w.editModeBox = Obj("EditModeBox", t);
		w.editModeText = Add<UnityEngine.UI.Text>("EditModeText", w.editModeBox.transform);
		// The edit-mode box starts hidden while the normal-mode box stays shown.
		w.editModeBox.SetActive(false);
		w.normalModeBox = Obj("NormalModeBox", t);
		w.normalModeText = Add<UnityEngine.UI.Text>("NormalModeText", w.normalModeBox.transform);
		w.openSound = Sound("Open", w.transform);
		w.closeSound = Sound("Close", w.transform);
		w.slotSelectSound = Sound("SlotSelect", w.transform);
		w.editStartSound = Sound("EditStart", w.transform);
		w.editEndSound = Sound("EditEnd", w.transform);
	}

	// An item pop-up: its own text, the background, title, stars, description and icon; hidden until shown.
	public static T Popup<T>(string name, Transform parent) where T : HeroEquipmentText
	{
		T p = Add<T>(name, parent);
		p.gameObject.AddComponent<GUIText>();
		p.background = Texture("Background", p.transform);
		p.title = Text("Title", p.transform);
		p.stars = Text("Stars", p.transform);
		p.description = Text("Description", p.transform);
		p.icon = Texture("Icon", p.transform);
		p.gameObject.SetActive(false);
		return p;
	}

	// What chests hold and the merchant sells: every weapon, headgear, outfit and shield, and the two potions for chests.
	public static List<GameObject> Loot(bool potions)
	{
		// Entries come in a fixed order: eight weapons, four hats, four outfits, two shields, then
		// the two potions. That gives 18 items, or 20 with potions. Every path must be registered
		// before Load is called for it.
		List<GameObject> l = new List<GameObject>();
		foreach (string n in Weapons) l.Add(Load("Prefabs/Weapons/" + n));
		foreach (string n in Hats) l.Add(Load("Prefabs/Equipment/" + n));
		foreach (string n in Outfits) l.Add(Load("Prefabs/Equipment/" + n));
		foreach (string n in Shields) l.Add(Load("Prefabs/Equipment/" + n));
		if (potions) { l.Add(Load("Prefabs/Consumables/HealthPotion")); l.Add(Load("Prefabs/Consumables/AntiStunPotion")); }
		return l;
	}

	// The parts every held item needs: its weapon wheel icon and, on a weapon, the shrine effects (off) and wall-hit sound.
	public static void Item(InventoryItem i)
	{
		// The icon is a separate top-level object, named after the item's object plus SlotItem,
		// and is kept only as weaponWheelSlotItemPrefab.
		WeaponWheelSlotItem s = Add<WeaponWheelSlotItem>(i.name + "SlotItem");
		s.gameObject.AddComponent<RectTransform>();
		// Eight zero vectors, one for each of the eight slots that Wheel builds.
		s.localPositions = new List<Vector3>(new Vector3[8]);
		s.quantityText = Add<UnityEngine.UI.Text>("Quantity", s.transform);
		i.weaponWheelSlotItemPrefab = s.gameObject;
		// Anything that is not a Weapon2 stops here with only its icon.
		if (!(i is Weapon2 w)) return;
		w.armToUse = ArmToUse.Right;
		// These three effect objects start inactive. RocketLauncher later attaches togglers to
		// them, so Item must run before that.
		w.doubleDamageEffect = Off("DoubleDamageEffect", w.transform);
		w.coldEffect = Off("ColdEffect", w.transform);
		w.fireEffect = Off("FireEffect", w.transform);
		w.hitWallSound = Sound("HitWall", w.transform);
		w.sparksPoint = Obj("SparksPoint", w.transform);
	}

	// A potion's drinking parts (kept inactive until equipped, as it drinks on attack): its wheel icon, the drink sound and, for the health potion, the healing effect.
	public static void Potion(Consumable c)
	{
		// Item runs first so the icon exists, then the object is deactivated. Only the anti-stun
		// and health potions get a Consume sound; any other consumable gets none.
		Item(c);
		c.gameObject.SetActive(false);
		if (c is AntiStunPotion a) a.consumeSound = Sound("Consume", a.transform);
		if (!(c is HealthPotion h)) return;
		h.consumeSound = Sound("Consume", h.transform);
		// One Sprite instance serves as both the default and the empty sprite.
		h.defaultSprite = h.emptySprite = new Sprite();
		// The healing effect is a separate top-level object, held by reference.
		h.healthPotionEffectPrefab = Add<HealthPotionEffect>("HealthPotionEffect").gameObject;
	}

	// Melee reach: a big and a small circle around a point ahead of the hand (in the weapon's own space, as it swings).
	public static void Reach(Weapon2 w, List<CircleCollider2D> circles, Vector3 at, float radius, out GameObject point, out CircleCollider2D big, out CircleCollider2D small)
	{
		point = Obj("Point", w.transform);
		point.transform.localPosition = at;
		big = Circle("BigCircle", w.transform, at, radius);
		// The small circle sits at 1.2 times the offset with a third of the radius. Both circles
		// go into the given list even when a caller discards one of the out values.
		small = Circle("SmallCircle", w.transform, at * 1.2f, radius / 3f);
		circles.Add(big);
		circles.Add(small);
	}

	static CircleCollider2D Circle(string name, Transform parent, Vector3 at, float radius)
	{
		CircleCollider2D c = Add<CircleCollider2D>(name, parent);
		c.transform.localPosition = at;
		c.radius = radius;
		// Each circle starts as a disabled trigger, so it reports no overlaps until something
		// enables it.
		c.isTrigger = true;
		c.enabled = false;
		return c;
	}

	// The name each rarity of the item is called by (its own name, a space before each inner capital) and the item type its description shows.
	public static GameObject Names(GameObject g, string type)
	{
		RarityNames n = g.AddComponent<RarityNames>();
		// Each of the seven rarity lists gets the same string, made from the object's name with a
		// space wherever a lowercase letter meets a capital. DarsonsHelm becomes Darsons Helm,
		// while the already spaced Spiked Club stays unchanged. The lists are appended to, not
		// replaced.
		foreach (List<string> l in new[] { n.names1, n.names2, n.names3, n.names4, n.names5, n.names6, n.names7 }) l.Add(System.Text.RegularExpressions.Regex.Replace(g.name, "(?<=[a-z])(?=[A-Z])", " "));
		g.AddComponent<MassiveGuiPanelItemVars>().itemType = type;
		return g;
	}

	static GameObject Off(string name, Transform parent)
	{
		GameObject g = Obj(name, parent);
		g.SetActive(false);
		return g;
	}

	// A weapon prefab is kept inactive, as Init activates it once it hangs on the hero's arm.
	public static T Weapon<T>(string name, string tag, WeaponType type) where T : Weapon2
	{
		// The tag is separate from the object name, so the object Spiked Club carries the tag
		// SpikedClub.
		T w = Add<T>(name, null, tag);
		w.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		w.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		w.weaponType = type;
		w.equipSound = Sound("Equip", w.transform);
		// Names and Item run before deactivation, and Item names the wheel icon after this
		// object's name.
		Names(w.gameObject, "Weapon");
		Item(w);
		w.gameObject.SetActive(false);
		return w;
	}

	static GameObject Katana()
	{
		Katana k = Weapon<Katana>("Katana", "Katana", WeaponType.Katana);
		// PointA stays at the weapon's origin; only PointB is moved, to (8, 18).
		k.pointA = Obj("PointA", k.transform);
		k.pointB = Obj("PointB", k.transform);
		k.pointB.transform.localPosition = new Vector3(8f, 18f);
		// The smoke is a separate top-level object, held by reference.
		k.smokePrefab = Obj("KatanaSmoke");
		return k.gameObject;
	}

	static GameObject SpikedClub()
	{
		SpikedClub c = Weapon<SpikedClub>("Spiked Club", "SpikedClub", WeaponType.SpikedClub);
		// Offset (2.5, 4.5) and radius 6 give a big circle of radius 6 there and a small one of
		// radius 2 at (3, 5.4). The big circle is discarded through out _, yet Reach still builds
		// it and adds it to circles.
		Reach(c, c.circles, new Vector3(2.5f, 4.5f), 6f, out c.point, out _, out c.smallCircle);
		c.upSound = Sound("Up", c.transform);
		c.completeSound = Sound("Complete", c.transform);
		c.dealDamageSound = Sound("DealDamage", c.transform);
		c.heroJumpAmount = 10f;
		c.resetDelay = 0.3f;
		c.physicsMaterials = new List<PhysicsMaterial2D>();
		// Ten distinct materials, each a new default PhysicsMaterial2D.
		for (int i = 0; i < 10; i++) c.physicsMaterials.Add(new PhysicsMaterial2D());
		return c.gameObject;
	}

	static GameObject EmeraldDagger()
	{
		EmeraldDagger d = Weapon<EmeraldDagger>("Emerald Dagger", "EmeraldDagger", WeaponType.EmeraldDagger);
		// The dagger's point is itself a disabled trigger circle of radius 1 at (3, 6), stored by
		// its GameObject.
		d.point = Circle("Point", d.transform, new Vector3(3f, 6f), 1f).gameObject;
		d.backstabSound = Sound("Backstab", d.transform);
		d.armDuration = 1f;
		return d.gameObject;
	}

	static GameObject Flamethrower()
	{
		Flamethrower f = Weapon<Flamethrower>("Flamethrower", "Flamethrower", WeaponType.Flamethrower);
		f.tip = Obj("Tip", f.transform);
		f.flameInactive = Particles("FlameInactive", f.transform);
		f.flameActive = Particles("FlameActive", f.transform);
		f.coldFlameParticles = Particles("ColdFlame", f.transform);
		f.throwingSound = Sound("Throwing", f.transform);
		f.clipTimeMin = 0.2f;
		f.clipTimeMax = 0.4f;
		// The trigger component sits on the weapon itself and starts disabled. Its box lives on
		// the FlameTrigger child, on layer 14, the same layer as rockets and friendly arrows.
		f.trigger = f.gameObject.AddComponent<FlamethrowerTrigger>();
		f.trigger.enabled = false;
		f.triggerCollider = Add<FlamethrowerTriggerCollider>("FlameTrigger", f.transform);
		f.triggerCollider.flamethrower = f;
		f.triggerCollider.gameObject.layer = 14;
		f.trigger.triggerCollider = f.triggerCollider.gameObject.AddComponent<BoxCollider2D>();
		f.trigger.triggerCollider.isTrigger = true;
		// The box is 10 by 2, and the next lines disable it and move its child to x 5.172916. The
		// box then spans about 0.17 to 10.17 along the weapon's x, and 1 above and below.
		f.trigger.triggerCollider.size = new Vector2(10f, 2f);
		f.trigger.triggerCollider.enabled = false;
		f.triggerCollider.transform.localPosition = new Vector3(5.172916f, 0f);
		return f.gameObject;
	}

	static GameObject BaseballGrenade()
	{
		BaseballGrenade b = Weapon<BaseballGrenade>("Grenades", "BaseballGrenade", WeaponType.BaseballGrenade);
		GameObject g = b.gameObject;
		// The grenade's prefab field points at its own object, and the sprite renderer is the one
		// Weapon already added.
		b.baseballGrenadePrefab = g;
		b.spriteRenderer = g.GetComponent<SpriteRenderer>();
		b.bounceSound = Sound("Bounce", b.transform);
		b.throwSound = Sound("Throw", b.transform);
		b.rotator = g.AddComponent<BaseballGrenadeRotator>();
		b.rotator.enabled = false;
		Rigidbody2D rb = g.AddComponent<Rigidbody2D>();
		// The body starts kinematic with both colliders disabled, so gravityScale 2 only acts once
		// the body is made dynamic.
		rb.isKinematic = true;
		rb.gravityScale = 2f;
		g.AddComponent<CircleCollider2D>().enabled = false;
		g.AddComponent<PolygonCollider2D>().enabled = false;
		g.layer = 10;
		// The explosion is a top-level object, kept inactive and held only through
		// explosionPrefab.
		BaseballGrenadeExplosion e = Add<BaseballGrenadeExplosion>("BaseballGrenadeExplosion");
		e.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		e.circle = Add<SpriteRenderer>("Circle", e.transform);
		e.gameObject.SetActive(false);
		b.explosionPrefab = e.gameObject;
		return g;
	}

	static GameObject IceWand()
	{
		IceWand w = Weapon<IceWand>("Ice Wand", "IceWand", WeaponType.IceWand);
		w.boltSpawnPoint = Obj("BoltSpawnPoint", w.transform);
		w.readyToFireShine = Particles("ReadyToFireShine", w.transform);
		w.circleGradient = Add<SpriteRenderer>("CircleGradient", w.transform);
		w.boltSpawnSound = Sound("BoltSpawn", w.transform);
		w.readyToFireSound = Sound("ReadyToFire", w.transform);
		w.noTargetSound = Sound("NoTarget", w.transform);
		w.floatySparkles = Particles("FloatySparkles", w.transform);
		w.launchParticles = Particles("LaunchParticles", w.transform);
		// The bolt is a top-level object with double-damage and fire effects but no cold effect.
		IceWandBolt b = Add<IceWandBolt>("IceWandBolt");
		b.movementSpeed = 15f;
		b.distanceThreshold = 0.5f;
		b.explosionClip = new AudioClip();
		b.particleTrail = Particles("Trail", b.transform);
		b.doubleDamageEffect = Off("DoubleDamageEffect", b.transform);
		b.fireEffect = Off("FireEffect", b.transform);
		w.boltPrefab = b.gameObject;
		return w.gameObject;
	}

	static GameObject RocketLauncher()
	{
		RocketLauncher r = Weapon<RocketLauncher>("Rocket Launcher", "RocketLauncher", WeaponType.RocketLauncher);
		r.tip = Obj("Tip", r.transform);
		r.launchSound = Sound("Launch", r.transform);
		r.smokeFront = Particles("SmokeFront", r.transform);
		r.smokeBack = Particles("SmokeBack", r.transform);
		r.smokeFrontPrefab = Add<RocketLauncherSmoke>("RocketSmokeFront").gameObject;
		r.smokeBackPrefab = Add<RocketLauncherSmoke>("RocketSmokeBack").gameObject;
		// Rocket builds the rocket first. The loop below relies on the three effect objects that
		// Item created through Weapon.
		r.rocketPrefab = Rocket();
		// Each shrine effect object on the launcher passes its effect on to the loaded rocket.
		GameObject[] effects = { r.doubleDamageEffect, r.coldEffect, r.fireEffect };
		// effects and stones are paired by index: DoubleDamage, Cold, Fire.
		ShrineStoneType[] stones = { ShrineStoneType.DoubleDamage, ShrineStoneType.Cold, ShrineStoneType.Fire };
		for (int i = 0; i < 3; i++)
		{
			RocketLauncherDoubleDamageToggler d = effects[i].AddComponent<RocketLauncherDoubleDamageToggler>();
			d.rocketLaucher = r;
			d.stoneEffectToToggle = stones[i];
		}
		return r.gameObject;
	}

	static GameObject Rocket()
	{
		RocketLauncherRocket r = Add<RocketLauncherRocket>("Rocket", null, "RocketLauncherRocket");
		GameObject g = r.gameObject;
		g.layer = 14;
		g.AddComponent<SpriteRenderer>().sprite = new Sprite();
		g.AddComponent<Rigidbody2D>().isKinematic = true;
		// Fetches back the Rigidbody2D added on the line before, leaving it kinematic with no
		// gravity.
		g.GetComponent<Rigidbody2D>().gravityScale = 0f;
		// The rocket's collider and its own component both start disabled.
		g.AddComponent<BoxCollider2D>().enabled = false;
		r.enabled = false;
		r.carrot = Obj("Carrot", r.transform);
		// The carrot sits 1000 units along the rocket's local x.
		r.carrot.transform.localPosition = new Vector3(1000f, 0f);
		r.flame = Particles("Flame", r.transform);
		r.doubleDamageEffect = Off("DoubleDamageEffect", r.transform);
		r.coldEffect = Off("ColdEffect", r.transform);
		// Only the cold effect gets an extra component, with its own gradient and particles; the
		// fire effect gets two particle systems directly.
		RocketColdEffect c = r.coldEffect.AddComponent<RocketColdEffect>();
		c.circleGradient = Obj("CircleGradient", c.transform);
		c.particles = Particles("Particles", c.transform);
		r.fireEffect = Off("FireEffect", r.transform);
		r.fireEffectParticles1 = Particles("Particles1", r.fireEffect.transform);
		r.fireEffectParticles2 = Particles("Particles2", r.fireEffect.transform);
		RocketLauncherExplosion e = Add<RocketLauncherExplosion>("RocketExplosion");
		e.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		e.circleGradient = Add<SpriteRenderer>("CircleGradient", e.transform);
		r.explosionPrefab = e.gameObject;
		return g;
	}

	static GameObject MrBigguns()
	{
		// Uses WeaponType.Axe but its own inventory item type. Because it is absent from Weapons,
		// Loot never hands it out.
		MrBiggunsWeapon m = Weapon<MrBiggunsWeapon>("MrBiggunsWeapon", "MrBiggunsWeapon", WeaponType.Axe);
		m.inventoryItemType = InventoryItemType.MrBigguns;
		m.biggunsNeck = Obj("BiggunsNeck", m.transform);
		m.biggunsNeckPositionUp = new Vector3(0f, 0.5f);
		m.neckUpDuration = 0.5f;
		return m.gameObject;
	}

	static GameObject FriendlyArrow()
	{
		FriendlyArrow a = Add<FriendlyArrow>("FriendlyArrow");
		GameObject g = a.gameObject;
		// Layer 14, no gravity, a dynamic body and a solid box. The carrot sits 10 along local x,
		// and the arrow starts inactive.
		g.layer = 14;
		a.arrowRenderer = g.AddComponent<SpriteRenderer>();
		a.shadowRenderer = Add<SpriteRenderer>("Shadow", a.transform);
		a.thisRigidbody = g.AddComponent<Rigidbody2D>();
		a.thisRigidbody.gravityScale = 0f;
		a.thisCollider = g.AddComponent<BoxCollider2D>();
		a.carrot = Obj("Carrot", a.transform).transform;
		a.carrot.localPosition = new Vector3(10f, 0f);
		a.movespeed = 20f;
		a.collidedSound = Sound("Collided", a.transform);
		g.SetActive(false);
		return g;
	}

	static T Garment<T>(string name) where T : Garment
	{
		T g = Add<T>(name);
		g.textID = name;
		g.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		g.prefab = g.gameObject;
		// A Hat gets the Headgear description and every other garment gets Outfit; the garment's
		// prefab field points back at the garment itself.
		Names(g.gameObject, g is Hat ? "Headgear" : "Outfit");
		if (g is Outfit o) o.sleeve = new Sprite();
		return g;
	}

	static GameObject Shield(string name)
	{
		// Built like PrefabsHeroGear's DefaultShield, plus a sprite, rarity names and deactivation
		// at the end. The collider is again a separate top-level object on layer 20.
		Shield s = Add<Shield>(name, null, "Shield");
		s.textID = name;
		(s.spriteRenderer = s.gameObject.AddComponent<SpriteRenderer>()).sprite = new Sprite();
		s.shadow = Add<SpriteRenderer>("Shadow", s.transform);
		s.prefabLocalScale = Vector3.one;
		Names(s.gameObject, "Shield");
		s.raisedLocalPosition = new Vector3(0.6f, 0f, 0f);
		s.raiseAudioSource = Sound("Raise", s.transform);
		s.lowerAudioSource = Sound("Lower", s.transform);
		s.blockAudioSource = Sound("Block", s.transform);
		ShieldCollider c = Add<ShieldCollider>("ShieldCollider", null, "Shield");
		c.gameObject.layer = 20;
		c.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		s.shieldColliderPrefab = c.gameObject;
		s.gameObject.SetActive(false);
		return s.gameObject;
	}

	static GameObject TreasureChest()
	{
		TreasureChest t = Add<TreasureChest>("TreasureChest", null, "TreasureChest");
		GameObject g = t.gameObject;
		// Layer 23, with a 2 by 3 trigger box.
		g.layer = 23;
		BoxCollider2D box = g.AddComponent<BoxCollider2D>();
		box.isTrigger = true;
		box.size = new Vector2(2f, 3f);
		t.sprites = Obj("Sprites", t.transform);
		t.lid = Add<SpriteRenderer>("Lid", t.sprites.transform);
		t.glow = Add<SpriteRenderer>("Glow", t.transform);
		t.glow.gameObject.SetActive(false);
		t.unbossedGlow = Add<SpriteRenderer>("UnbossedGlow", t.transform);
		t.sparkles = Particles("Sparkles", t.transform);
		t.shine2 = Particles("Shine", t.transform);
		t.bossParticles = Particles("BossParticles", t.transform);
		t.bossParticlesFinale = Particles("BossParticlesFinale", t.transform);
		t.openingSound = Sound("Opening", t.transform);
		t.closingSound = Sound("Closing", t.transform);
		t.unbossedSound = Sound("Unbossed", t.transform);
		t.contents = Add<TreasureChestContents>("Contents", t.transform, "TreasureChestContents");
		// The contents and the chest component both start disabled. possibleContents holds the 20
		// entries of Loot(true), so every weapon, garment, shield and both potions must be
		// registered when this builder runs.
		t.contents.enabled = false;
		t.possibleContents = Loot(true);
		t.enabled = false;
		return g;
	}
}
