// Prefabs only the developer console loads: the shrine, the controller name overlay, the bow and the flag.
using UnityEngine;
using UnityEngine.UI;
using static GameAssets;

/// <summary>
/// Register maps four resource paths to factories that build their objects on demand. Scene adds
/// two debug overlays to the UI and leaves both inactive.
/// </summary>
public static class PrefabsConsole
{
	public static void Register()
	{
		StandIn.RegisterPrefab("Prefabs/Shrine", Shrine);
		StandIn.RegisterPrefab("ControllerNameDebugger", ControllerNames);
		StandIn.RegisterPrefab("Prefabs/Weapons/Bow", Bow);
		StandIn.RegisterPrefab("Prefabs/Weapons/FlagBanner", Flag);
	}

	// The console's debug overlays on the scene's UI object: the decal counter and the right trigger readout, both hidden.
	public static void Scene(MyUI ui, LevelCreator lc)
	{
		DecalCounter c = Add<DecalCounter>("DecalCounter", ui.transform);
		c.levelCreator = lc;
		// The decal counter gets its own GUIText on the same object and holds the level creator
		// for its count.
		c.gameObject.AddComponent<GUIText>();
		(ui.decalCounter = c.gameObject).SetActive(false);
		(ui.debugRightTrigger = Text("DebugRightTrigger", ui.transform).gameObject).SetActive(false);
	}

	static GameObject Shrine()
	{
		Shrine s = Add<Shrine>("Shrine", null, "Shrine");
		// Layer 23 is also given to the flag's interaction trigger in this file.
		s.gameObject.layer = 23;
		s.boxCollider2D = s.gameObject.AddComponent<BoxCollider2D>();
		s.boxCollider2D.isTrigger = true;
		s.boxCollider2D.size = new Vector2(2f, 3f); // up to a standing hero's middle, as a room places it at floor level
		s.popUpPoint = Obj("PopUpPoint", s.transform).transform;
		s.stoneContainer = Obj("Stones", s.transform);
		s.stoneDuration = 1f;
		// The loop walks the enum from Regen up to Fire. It names each stone and writes its shrine
		// name and description from the enum value.
		for (ShrineStoneType t = ShrineStoneType.Regen; t <= ShrineStoneType.Fire; t++)
		{
			ShrineStone st = Add<ShrineStone>(t + "Stone", s.stoneContainer.transform);
			st.type = t;
			st.shrineName = t + " Shrine";
			st.fontColor = Color.white;
			st.description = t + " for 60 seconds.";
			st.popUpIconTexture = new Texture();
			st.particles = Particles("Particles", st.transform);
			// The small stone is parented to the shrine, not to the stone, and starts hidden.
			st.smallStoneObject = Obj("SmallStone", s.transform);
			st.smallStoneObject.SetActive(false);
			st.spriteRenderer = st.gameObject.AddComponent<SpriteRenderer>();
			st.glow = Add<SpriteRenderer>("Glow", st.transform);
			st.shadow = Add<SpriteRenderer>("Shadow", st.transform);
			// Every stone starts inactive.
			st.gameObject.SetActive(false);
			s.shrineStones.Add(st);
		}
		// The named stones are taken by list index, in the order the loop added them. So index 0
		// is the Regen stone, and the range must give at least six entries.
		s.healthRegenStone = s.shrineStones[0];
		s.doubleDamageStone = s.shrineStones[1];
		s.hasteStone = s.shrineStones[2];
		s.wealthStone = s.shrineStones[3];
		s.coldStone = s.shrineStones[4];
		s.fireStone = s.shrineStones[5];
		return s.gameObject;
	}

	static GameObject ControllerNames()
	{
		ControllerNameDebugger c = Add<ControllerNameDebugger>("ControllerNameDebugger");
		c.textComponent = Add<Text>("Text", c.transform);
		return c.gameObject;
	}

	static GameObject Bow()
	{
		// The bow's SpriteRenderer is read back from the object that PrefabsItems.Weapon returns.
		Bow b = PrefabsItems.Weapon<Bow>("Bow", "FriendlyBow", WeaponType.Axe);
		b.spriteRenderer = b.GetComponent<SpriteRenderer>();
		b.fakeArrow = Obj("FakeArrow", b.transform);
		// The fake arrow rests at x 3 and is pulled back to x 2.5, half a unit.
		b.fakeArrowBasePosition = new Vector2(3f, 0f);
		b.fakeArrowPulledPosition = new Vector2(2.5f, 0f);
		b.pullbackSound = Sound("Pullback", b.transform);
		b.fireSound = Sound("Fire", b.transform);
		return b.gameObject;
	}

	static GameObject Flag()
	{
		FlagBanner f = PrefabsItems.Weapon<FlagBanner>("Flag", "FlagBanner", WeaponType.Axe);
		GameObject g = f.gameObject;
		// The flag's root is on layer 12 with a non-kinematic Rigidbody2D.
		g.layer = 12;
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<PolygonCollider2D>();
		f.flagSpriteRenderer = Add<SpriteRenderer>("Flag", f.transform);
		f.interactionTrigger = Add<BoxCollider2D>("InteractionTrigger", f.transform, "FlagBanner");
		// The interaction trigger is on layer 23 with a 2 by 3 box, the same as the shrine's
		// trigger.
		f.interactionTrigger.gameObject.layer = 23;
		f.interactionTrigger.isTrigger = true;
		f.interactionTrigger.size = new Vector2(2f, 3f);
		f.returnSpeech = new AudioClip();
		return g;
	}
}
