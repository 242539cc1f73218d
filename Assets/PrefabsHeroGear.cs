// Prefabs of the hero's starting gear: hair, outfit, shield (with its collider), axe, health potion.
using UnityEngine;
using static GameAssets;

/// <summary>
/// Registers a builder under a resource path for each of the hero's starting items: hair, outfit,
/// shield, axe and two potions. Each builder creates a new GameObject with the components and child
/// sounds that item needs. The outfit, potions and axe are finished by PrefabsItems helpers (Names,
/// Potion, Item, Reach), so the rules kept in those helpers apply here too.
/// </summary>
public static class PrefabsHeroGear
{
	public static void Register()
	{
		StandIn.RegisterPrefab("Prefabs/Equipment/DefaultHair", () => Garment<Hair>("DefaultHair"));
		StandIn.RegisterPrefab("Prefabs/Equipment/TreasureHunterOutfit", () => PrefabsItems.Names(Garment<Outfit>("TreasureHunterOutfit"), "Outfit"));
		StandIn.RegisterPrefab("Prefabs/Equipment/DefaultShield", DefaultShield);
		StandIn.RegisterPrefab("Prefabs/Weapons/Axe", Axe);
		StandIn.RegisterPrefab("Prefabs/Consumables/HealthPotion", () => Potion<HealthPotion>("HealthPotion"));
		StandIn.RegisterPrefab("Prefabs/Consumables/AntiStunPotion", () => Potion<AntiStunPotion>("AntiStunPotion"));
	}

	/// <summary>
	/// Unlike PrefabsItems.Garment, the garment's prefab field points at a separate top-level
	/// object named with a Sprite suffix, which has its own renderer; rarity names come only from
	/// the Names call in Register.
	/// </summary>
	static GameObject Garment<T>(string name) where T : Garment
	{
		T g = Add<T>(name);
		g.textID = name;
		g.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		g.prefab = Obj(name + "Sprite");
		g.prefab.AddComponent<SpriteRenderer>().sprite = new Sprite();
		return g.gameObject;
	}

	static GameObject Potion<T>(string name) where T : Consumable
	{
		T p = Add<T>(name, null, name);
		p.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		p.quantity = 1;
		// GetItemName is read here, while the object is still active and before
		// PrefabsItems.Potion adds the wheel icon and deactivates it.
		p.gameObject.AddComponent<MassiveGuiPanelItemVars>().itemName = p.GetItemName();
		p.equipSound = Sound("Equip", p.transform);
		PrefabsItems.Potion(p);
		return p.gameObject;
	}

	static GameObject DefaultShield()
	{
		Shield s = Add<Shield>("DefaultShield", null, "Shield");
		s.textID = "DefaultShield";
		s.gameObject.AddComponent<MassiveGuiPanelItemVars>().itemType = "Shield";
		s.spriteRenderer = s.gameObject.AddComponent<SpriteRenderer>();
		s.prefabLocalScale = Vector3.one;
		s.raisedLocalPosition = new Vector3(0.6f, 0f, 0f);
		s.shadow = Add<SpriteRenderer>("Shadow", s.transform);
		s.raiseAudioSource = Sound("Raise", s.transform);
		s.lowerAudioSource = Sound("Lower", s.transform);
		s.blockAudioSource = Sound("Block", s.transform);
		// The collider is its own top-level object, a trigger box on layer 20, and the shield only
		// holds it as shieldColliderPrefab.
		ShieldCollider c = Add<ShieldCollider>("ShieldCollider", null, "Shield");
		c.gameObject.layer = 20;
		c.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		s.shieldColliderPrefab = c.gameObject;
		return s.gameObject;
	}

	static GameObject Axe()
	{
		Axe a = Add<Axe>("Axe", null, "Axe");
		a.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		a.weaponType = WeaponType.Axe;
		a.equipSound = Sound("Equip", a.transform);
		PrefabsItems.Names(a.gameObject, "Weapon");
		a.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		PrefabsItems.Item(a);
		// Offset (5, 5) and radius 1.5 put the big circle at (5, 5) with radius 1.5, and the small
		// one at (6, 6) with radius 0.5.
		PrefabsItems.Reach(a, a.circles, new Vector3(5f, 5f), 1.5f, out a.point, out a.bigCircle, out a.smallCircle);
		return a.gameObject;
	}
}
