// Local co-op in the dungeon: the hero prefab, the player column, the player HUD, indicators, revive parts and the input device popup the co-op start binds.
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using static GameAssets;

/// <summary>
/// Scene adds the co-op parts to the scene's hero and UI, then copies the hero. The "Prefabs/Hero"
/// factory hands back that copy.
/// </summary>
public static class PrefabsCoop
{
	/// <summary>
	/// This field is set only at the end of Scene. Until then, the "Prefabs/Hero" factory returns
	/// null.
	/// </summary>
	static GameObject hero;

	public static void Register()
	{
		StandIn.RegisterPrefab("Prefabs/Hero", () => hero);
		StandIn.RegisterPrefab("Prefabs/PlayerColumn", Column);
	}

	// Run last in the dungeon's build, before anything wakes: the hero's co-op parts, the HUDs, and an unwoken copy of the hero kept as its prefab.
	public static void Scene(MyUI ui)
	{
		Add<GameModeInitialiser>("GameModeInitialiser");
		Hero h = ui.hero;
		h.gameObject.AddComponent<AudioListener>();
		// revivingAHero is given a back-reference to its hero.
		h.revivingAHero.hero = h;
		h.player.indicatorPoint = Obj("IndicatorPoint", h.transform);
		h.player.indicatorPointNonMelee = Obj("IndicatorPointNonMelee", h.transform);
		h.multiplayerGlow = Add<HeroMultiplayerGlow>("MultiplayerGlow", h.transform);
		h.multiplayerGlow.sr = h.multiplayerGlow.gameObject.AddComponent<SpriteRenderer>();
		h.multiplayerGlow.gameObject.SetActive(false);
		h.reviveBar = Add<ReviveBar>("ReviveBar", h.transform);
		h.reviveBar.background = Texture("Background", h.reviveBar.transform);
		h.reviveBar.gradient = Texture("Gradient", h.reviveBar.transform);
		h.reviveBar.gameObject.SetActive(false);
		// The revive trigger is retagged "DeadHero", put on layer 23, and given a trigger box and
		// an audio source.
		GameObject t = h.reviveTrigger;
		t.tag = "DeadHero";
		t.layer = 23;
		t.AddComponent<BoxCollider2D>().isTrigger = true;
		t.AddComponent<AudioSource>();
		ui.inputDeviceReassigner = Add<InputDeviceReassigner>("InputDeviceReassigner", ui.newCanvas.transform);
		ui.inputDeviceReassigner.text = Add<Text>("Text", ui.inputDeviceReassigner.transform);
		ui.inputDeviceReassigner.gameObject.SetActive(false);
		ui.revivalSplash = Particles("RevivalSplash", ui.transform);
		ui.fontManager = Add<FontManager>("FontManager", ui.transform);
		// Every public field of type Material on FontManager gets a new Material, whatever the
		// field is named.
		foreach (FieldInfo f in typeof(FontManager).GetFields())
			if (f.FieldType == typeof(Material)) f.SetValue(ui.fontManager, new Material());

		PlayerHudManager m = ui.playerHudManager = Add<PlayerHudManager>("PlayerHudManager", ui.transform);
		// Only one HUD is built, and its manager starts inactive.
		m.huds.Add(Hud(m.transform, ui));
		m.gameObject.SetActive(false);
		ui.playerIndicators = new PlayerIndicator[4];
		// This makes four indicators, named PlayerIndicator1 to PlayerIndicator4. Each is filled
		// and then hidden.
		for (int i = 0; i < 4; i++)
		{
			PlayerIndicator p = ui.playerIndicators[i] = Add<PlayerIndicator>("PlayerIndicator" + (i + 1), ui.playerIndicatorsContainer.transform);
			Fill(p);
			p.gameObject.SetActive(false);
		}

		// The copy is taken only after every co-op part above has been added, so it carries them.
		// It is then parented under a holder kept inactive.
		GameObject holder = Obj("HeroPrefab");
		holder.SetActive(false);
		hero = Object.Instantiate(h.gameObject);
		hero.name = "Hero";
		hero.transform.parent = holder.transform;
	}

	static PlayerHud Hud(Transform parent, MyUI ui)
	{
		PlayerHud p = Add<PlayerHud>("Player1HUD", parent);
		Fill(p);
		p.soul = Obj("Soul", p.transform);
		p.interactionText = Add<InteractionText>("InteractionText", p.transform);
		p.interactionText.gameObject.AddComponent<GUIText>();
		// The HUD's interaction text is linked to the canvas's singleplayerInteractionText.
		p.interactionText.canvasText = ui.newCanvas.singleplayerInteractionText;
		Fill(p.interactionText);
		p.interactionText.gameObject.SetActive(false);
		p.itemPopUp = Add<PlayerHudItemPopUp>("ItemPopUp", p.transform);
		p.itemPopUp.gameObject.AddComponent<GUIText>();
		p.itemPopUp.playerHud = p;
		Fill(p.itemPopUp);
		p.isShaking = p.gameObject.AddComponent<PlayerHudIsShaking>();
		p.isShaking.hud = p;
		// The shake component starts disabled.
		p.isShaking.enabled = false;
		return p;
	}

	static GameObject Column()
	{
		PlayerColumn c = Add<PlayerColumn>("PlayerColumn");
		Fill(c);
		// The borders list is built from the four border fields after Fill has run on the column.
		c.borders.AddRange(new[] { c.borderTop, c.borderBottom, c.borderLeft, c.borderRight });
		PlayerColumnOption o = Add<PlayerColumnOption>("Ready", c.transform);
		Fill(o);
		c.options.Add(o);
		return c.gameObject;
	}

	// One child per GUIText / GUITexture field, named after the field.
	static void Fill(Component c)
	{
		// Only public fields are visited. Each GUIText or GUITexture field gets a child named
		// after the field, and fields of any other type are left as they are.
		foreach (FieldInfo f in c.GetType().GetFields())
			if (f.FieldType == typeof(GUIText)) f.SetValue(c, Text(f.Name, c.transform));
			else if (f.FieldType == typeof(GUITexture)) f.SetValue(c, Texture(f.Name, c.transform));
	}
}
