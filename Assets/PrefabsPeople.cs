// Prefabs of the home room's people and props that RoomCreator places, and the helpers the start loads (news, version check).
using System.Text.RegularExpressions;
using UnityEngine;
using static GameAssets;

/// <summary>
/// Builds the home room's people and props in code, and Register pairs each resource path with the
/// method that builds it. Most people go through Person, which gives them a shared body, a talking
/// point and a trigger-collider conversation. Each per-type method then points the component's
/// fields at those children, and several hand on to PrefabsTown for town-specific parts. Merchant,
/// Punisher and ChallengeKeeper set their conversation's ending to a component that shows their
/// shop, punishments or challenges. The rest are single props: a terminal, the news parser, the
/// version checker, GUI pieces, gibs and a decal.
/// </summary>
public static class PrefabsPeople
{
	// the people's bodies: a layer the game's code uses for nothing else, colliding only with the level (GameAssets.Register)
	public const int Layer = 15;

	/// <summary>
	/// Each path is paired with a method rather than an already built object, so a builder's code
	/// runs only when StandIn invokes it, as the lambda for MassiveGuiCategory also shows.
	/// </summary>
	public static void Register()
	{
		StandIn.RegisterPrefab("Prefabs/People/OldMan1", OldMan);
		StandIn.RegisterPrefab("Prefabs/People/QuestGiver", QuestGiver);
		StandIn.RegisterPrefab("Prefabs/People/QuestGiverApparition", QuestGiverApparition);
		StandIn.RegisterPrefab("Prefabs/People/Punisher", Punisher);
		StandIn.RegisterPrefab("Prefabs/RhinoCat", RhinoCat);
		StandIn.RegisterPrefab("Prefabs/People/Merchant", Merchant);
		StandIn.RegisterPrefab("Prefabs/People/Guard", Guard);
		StandIn.RegisterPrefab("Prefabs/People/ChallengeKeeper", ChallengeKeeper);
		StandIn.RegisterPrefab("Prefabs/People/CatLady", CatLady);
		StandIn.RegisterPrefab("Prefabs/VsyncTerminal", VsyncTerminal);
		StandIn.RegisterPrefab("Prefabs/NewsParser", NewsParser);
		// The news bundled with the game, read when the news request fails; it holds no items.
		StandIn.RegisterText("LocalNews", "");
		StandIn.RegisterPrefab("Prefabs/VersionChecker", VersionChecker);
		StandIn.RegisterPrefab("Prefabs/GUI/CombatLogIconGroup", IconGroup);
		StandIn.RegisterPrefab("Prefabs/Gibs/SoldierGibs", SoldierGibs);
		StandIn.RegisterPrefab("Prefabs/BloodSplat3", BloodSplat);
		StandIn.RegisterPrefab("Prefabs/GUI/MassiveGuiCategory", () => Add<MassiveGuiCategory>("MassiveGuiCategory").gameObject);
		StandIn.RegisterPrefab("Prefabs/GUI/MassiveGuiPanelItem", PanelItem);
	}

	// A person: the named component, a body that stands on the floor, and a conversation child with a talking point.
	static T Person<T>(string name, params string[] lines) where T : Component
	{
		// Add puts T on a new root object tagged NPC. If T is itself an NPC the cast reuses it,
		// otherwise a separate NPC is added; either way npcName starts equal to name, and
		// PrefabsTown later overrides it for the town's named characters.
		T p = Add<T>(name, null, "NPC");
		GameObject g = p.gameObject;
		// Every person built through this helper gets the people layer, so per-type methods need
		// not set it.
		g.layer = Layer;
		(p as NPC ?? g.AddComponent<NPC>()).npcName = name;
		g.AddComponent<SpriteRenderer>().sprite = new Sprite();
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2.5f);
		g.AddComponent<ObjectIsFlipping>();
		// The facing component is handed the sprite renderer added two lines up, so that renderer
		// must exist before this line runs.
		g.AddComponent<ObjectAlwaysFacesHero>().spriteRenderer = g.GetComponent<SpriteRenderer>();
		TalkingPoint tp = Add<TalkingPoint>("TalkingPoint", p.transform);
		// The looking-at-target component links the child talking point back to the body's
		// ObjectIsFlipping, so both must already be present when the link is made.
		TalkingPointCharacterIsLookingAtTarget look = tp.gameObject.AddComponent<TalkingPointCharacterIsLookingAtTarget>();
		look.talkingPoint = tp;
		look.character = g.GetComponent<ObjectIsFlipping>();
		tp.vocalSource = Sound("Vocal", tp.transform);
		Conversation c = Add<Conversation>("Conversation " + name, p.transform, "Conversation");
		// Talk reads this same CircleCollider2D to set its radius, so the collider has to be added
		// before the Talk call below.
		c.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		c.enabled = false;
		PrefabsTown.Talk(c);
		// Each line becomes one sentence spoken from the body's talking point with three vocal
		// plays; Merchant passes two lines and gets two sentences, while QuestGiverApparition
		// passes none and its list stays as Conversation created it.
		foreach (string words in lines)
			c.sentences.Add(new ConversationSentence { talkingPoint = tp, words = words, vocalPlays = 3 });
		return p;
	}

	static GameObject OldMan()
	{
		OldMan1 o = Person<OldMan1>("OldMan1", "Hello.");
		// GetComponentInChildren also searches the object itself, and Person made exactly one
		// Conversation and one TalkingPoint, so these lookups find that pair.
		o.conversation = o.GetComponentInChildren<Conversation>();
		o.talkingPoint = o.GetComponentInChildren<TalkingPoint>();
		PrefabsTown.OldMan(o);
		return o.gameObject;
	}

	static GameObject QuestGiver()
	{
		QuestGiver q = Person<QuestGiver>("QuestGiver", "Hello.");
		q.conversation = q.GetComponentInChildren<Conversation>();
		q.talkingPoint = q.GetComponentInChildren<TalkingPoint>();
		// The finale trigger is a 6 by 30 trigger box offset 13 downward, so it spans from 2 above
		// the giver's origin to 28 below it; it stays inactive until something turns it on.
		q.finaleTrigger = Obj("FinaleTrigger", q.transform, "FinaleTrigger");
		q.finaleTrigger.layer = 23;
		BoxCollider2D f = q.finaleTrigger.AddComponent<BoxCollider2D>();
		f.isTrigger = true;
		f.size = new Vector2(6f, 30f);
		f.offset = new Vector2(0f, -13f);
		q.finaleTrigger.SetActive(false);
		// PrefabsTown.QuestGiver replaces the name set by Person and deactivates the whole object,
		// so it runs last.
		PrefabsTown.QuestGiver(q);
		return q.gameObject;
	}

	// The quest giver's apparition in the special rooms: her conversation heals on its last line (HealHero two levels below her), then she floats away.
	static GameObject QuestGiverApparition()
	{
		QuestGiverApparition a = Person<QuestGiverApparition>("QuestGiverApparition");
		// No lines were passed, so this conversation starts with no sentences; the apparition
		// shares the quest giver's name through the constant.
		a.GetComponent<NPC>().npcName = PrefabsTown.QuestGiverName;
		a.conversation = a.GetComponentInChildren<Conversation>();
		a.talkingPoint = a.GetComponentInChildren<TalkingPoint>();
		// Event adds HealHero as a disabled child of the conversation, named after its type.
		a.healHero = PrefabsTown.Event<HealHero>(a.conversation);
		a.healHero.isForApparition = true;
		a.fadeSound = Sound("Fade", a.transform);
		FireMageIsFloating f = a.gameObject.AddComponent<FireMageIsFloating>();
		f.isForQuestGiverApparition = true;
		f.floatDuration = 1f;
		f.spriteContainer = Obj("SpriteContainer", a.transform);
		return a.gameObject;
	}

	static GameObject Punisher()
	{
		// Two lines give this conversation two sentences before the punishments are shown.
		Punisher p = Person<Punisher>("Punisher", "Hello.", "Hello.");
		p.conversation = p.GetComponentInChildren<Conversation>();
		p.finalPunishments = new Punishments { punisher = p };
		p.deactivatedColor = "#808080";
		// The loop walks every integer value from EnemiesAttackTwiceAsFast to NoPurpleLevelUpVials
		// inclusive. Its prefName is "Punishment_" plus the value's name, and the regex inserts a
		// space at each lower-to-upper case boundary, so "EnemiesAttackTwiceAsFast" gives "Enemies
		// Attack Twice As Fast".
		for (PunishmentType t = PunishmentType.EnemiesAttackTwiceAsFast; t <= PunishmentType.NoPurpleLevelUpVials; t++)
			p.punishments.Add(new Punishment { type = t, prefName = "Punishment_" + t, description = Regex.Replace(t.ToString(), "(?<=[a-z])(?=[A-Z])", " ") });
		ShowPunishments show = p.conversation.gameObject.AddComponent<ShowPunishments>();
		show.punisher = p;
		// The conversation's ending is the component that shows punishments; Merchant and
		// ChallengeKeeper use the same pattern with their own components.
		p.conversation.ending = show;
		return p.gameObject;
	}

	static GameObject RhinoCat()
	{
		RhinoCat r = Person<RhinoCat>("RhinoCat", "Meow.");
		r.conversation = r.GetComponentInChildren<Conversation>();
		r.talkingPoint = r.GetComponentInChildren<TalkingPoint>();
		PrefabsTown.RhinoCat(r);
		return r.gameObject;
	}

	static GameObject Merchant()
	{
		Merchant m = Person<Merchant>("Merchant", "Hello.", "Have a look.");
		m.conversation = m.GetComponentInChildren<Conversation>();
		// AddRange appends the loot list to whatever possibleItems already holds instead of
		// replacing it.
		m.possibleItems.AddRange(PrefabsItems.Loot(false));
		ShowMerchantInventory shop = m.conversation.gameObject.AddComponent<ShowMerchantInventory>();
		shop.merchant = m;
		m.conversation.ending = shop;
		return m.gameObject;
	}

	static GameObject Guard()
	{
		Guard g = Person<Guard>("Guard", "Hello.");
		g.conversation = g.GetComponentInChildren<Conversation>();
		// The guard reuses the facing-the-hero component Person added and also gets a second
		// component for facing another object.
		g.objectAlwaysFacesHero = g.GetComponent<ObjectAlwaysFacesHero>();
		g.objectAlwaysFacesObject = g.gameObject.AddComponent<ObjectAlwaysFacesObject>();
		return g.gameObject;
	}

	static GameObject ChallengeKeeper()
	{
		ChallengeKeeper k = Person<ChallengeKeeper>("ChallengeKeeper", "Hello.");
		k.conversation = k.GetComponentInChildren<Conversation>();
		ShowChallenges show = k.conversation.gameObject.AddComponent<ShowChallenges>();
		show.challengeKeeper = k;
		k.conversation.ending = show;
		return k.gameObject;
	}

	static GameObject CatLady()
	{
		CatLady c = Person<CatLady>("CatLady", "Hello.");
		c.conversation = c.GetComponentInChildren<Conversation>();
		c.talkingPoint = c.GetComponentInChildren<TalkingPoint>();
		return c.gameObject;
	}

	static GameObject VsyncTerminal()
	{
		VsyncTerminal v = Add<VsyncTerminal>("VsyncTerminal", null, "VsyncTerminal");
		// Layer 23 puts the terminal where the hero's interact check looks, and its trigger box is
		// what gets found.
		v.gameObject.layer = 23;
		v.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		v.dot = v.gameObject.AddComponent<SpriteRenderer>();
		v.enableSound = Sound("Enable", v.transform);
		v.disableSound = Sound("Disable", v.transform);
		return v.gameObject;
	}

	static GameObject NewsParser()
	{
		NewsParser n = Add<NewsParser>("NewsParser", null, "NewsParser");
		n.desktopUrl = n.iosUrl = "http://www.game-updates.example/News.txt";
		return n.gameObject;
	}

	static GameObject VersionChecker()
	{
		VersionChecker v = Add<VersionChecker>("VersionChecker");
		v.thisVersion = 1;
		v.subPoint = "";
		return v.gameObject;
	}

	static GameObject IconGroup()
	{
		CombatLogIconGroup g = Add<CombatLogIconGroup>("CombatLogIconGroup");
		g.icon1 = Texture("Icon1", g.transform);
		g.icon2 = Texture("Icon2", g.transform);
		g.icon3 = Texture("Icon3", g.transform);
		return g.gameObject;
	}

	static GameObject PanelItem()
	{
		MassiveGuiPanelItem i = Add<MassiveGuiPanelItem>("MassiveGuiPanelItem");
		i.background = Texture("Background", i.transform);
		i.text = Text("Text", i.transform);
		i.textShadow = Text("TextShadow", i.transform);
		i.icon = Texture("Icon", i.transform);
		i.iconShadow = Texture("IconShadow", i.transform);
		// Both icon textures start hidden, so a new panel item shows only its background and text
		// until something turns them on.
		i.icon.gameObject.SetActive(false);
		i.iconShadow.gameObject.SetActive(false);
		return i.gameObject;
	}

	// The dead soldier by the guard: a gib container with one gib.
	static GameObject SoldierGibs()
	{
		GibContainer c = Add<GibContainer>("SoldierGibs");
		// The container and its gib each carry their own AudioSource.
		c.gameObject.AddComponent<AudioSource>();
		Gib g = Add<Gib>("Gib", c.transform);
		// The gib points back at its container, and its centre point is an empty child at the
		// gib's origin.
		g.gibContainer = c;
		g.gameObject.AddComponent<AudioSource>();
		g.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		g.gameObject.AddComponent<Rigidbody2D>();
		g.gameObject.AddComponent<BoxCollider2D>();
		g.centerPoint = Obj("Center", g.transform);
		return c.gameObject;
	}

	static GameObject BloodSplat()
	{
		Decal d = Add<Decal>("BloodSplat3");
		d.gameObject.AddComponent<SpriteRenderer>();
		// thisDecal refers back to the same component it sits on.
		d.thisDecal = d;
		return d.gameObject;
	}
}
