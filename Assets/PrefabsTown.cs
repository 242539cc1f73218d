// Prefabs of the home town's talk, quests and cutscenes, and of souls and level-ups: speech bubble, marker, kittens, laxative, cutscene controllers, kidnapping rooms, cage, soul group, vials.
using UnityEngine;
using static GameAssets;

/// <summary>
/// Builds the home town's characters, cutscene controllers, special rooms and level-up props, and
/// wires the UI and hero fields they rely on. Register pairs each resource path with its builder,
/// while Scene runs separately on an existing MyUI and Hero. Talk, Event and the per-character
/// methods QuestGiver, OldMan and RhinoCat are public so PrefabsPeople can finish its people with
/// them, and each of those three leaves its character inactive. Npc repeats PrefabsPeople's body
/// setup for people built here, and Cc gives each cutscene controller an Anchor child and leaves it
/// disabled.
/// </summary>
public static class PrefabsTown
{
	public static void Register()
	{
		StandIn.RegisterPrefab("Prefabs/ExclamationMark", ExclamationMark);
		StandIn.RegisterPrefab("Prefabs/PixelKittenBasket", Basket);
		StandIn.RegisterPrefab("Prefabs/People/Versionia", Versionia);
		StandIn.RegisterPrefab("Prefabs/Laxative", Laxative);
		StandIn.RegisterPrefab("Prefabs/GoGetLaxativeFromTownCC", GoGetLaxative);
		StandIn.RegisterPrefab("Prefabs/HeroGotLaxativeCC", () => Cc<HeroGotLaxativeCC>("HeroGotLaxativeCC").gameObject);
		StandIn.RegisterPrefab("Prefabs/GiveLaxativeToBiggunsCC", GiveLaxative);
		StandIn.RegisterPrefab("Prefabs/KidnappingCutsceneController", Kidnapping);
		StandIn.RegisterPrefab("Prefabs/HumanCage", HumanCage);
		// Both kidnapping rooms come from the shared Room helper, each with its own marker tag.
		StandIn.RegisterPrefab("Prefabs/LevelCreator/KidnappingRoom/LevelCreatorRoom Kidnapping", () => Room("Kidnapping", "KidnappingScene"));
		StandIn.RegisterPrefab("Prefabs/LevelCreator/KidnappingBossRoom/LevelCreatorRoom KidnappingBoss", () => Room("KidnappingBoss", "KidnappingBossRoom"));
		StandIn.RegisterPrefab("Prefabs/SoulGroup", SoulGroup);
		StandIn.RegisterPrefab("Prefabs/LevelUpVial", Vial);
		StandIn.RegisterPrefab("Prefabs/LevelUpStatue", Statue);
	}

	// On the scene: the cutscene's letterbox bars, typed line and speaker hop, the flag that shows the version clerk,
	// the objective line's colour fade, and the hero's parts that talk, kittens, the laxative and souls use.
	public static void Scene(MyUI ui, Hero h)
	{
		Transform u = ui.transform;
		// The marker object is created only for its name and tag; nothing keeps a reference to it.
		Obj("SHOW_VERSIONIA", null, "SHOW_VERSIONIA");
		// The chained assignment sets both home-town flags to true.
		ui.homeTownManager.showLadyT = ui.homeTownManager.showMrBigguns = true;
		ui.cutsceneBlackBars = Obj("CutsceneBlackBars", u);
		Cutscene c = ui.cutscene = Add<Cutscene>("Cutscene", u);
		c.blackBarTop = Texture("BlackBarTop", ui.cutsceneBlackBars.transform);
		c.blackBarBottom = Texture("BlackBarBottom", ui.cutsceneBlackBars.transform);
		c.dialogue = Text("Dialogue", ui.cutsceneBlackBars.transform);
		c.rigidbodyJumper = c.gameObject.AddComponent<CutsceneRigidbodyJumper>();
		// The cutscene component starts disabled and its bars hidden until a cutscene turns them
		// on.
		c.enabled = false;
		ui.cutsceneBlackBars.SetActive(false);
		// The instructions component goes onto the collectables text's existing instructions
		// object and shares that text's background.
		HeroCollectablesInstructions i = ui.heroCollectablesInstructions = ui.collectablesText.instructionsText.gameObject.AddComponent<HeroCollectablesInstructions>();
		i.background = ui.collectablesText.instructionsBackground;
		i.hero = h;
		i.enabled = false;
		ui.newObjectiveSound = Sound("NewObjective", u);
		ui.maxHealthIncreasedSparkles = Particles("MaxHealthIncreasedSparkles", u);
		ui.maxSoulsIncreasedSparkles = Particles("MaxSoulsIncreasedSparkles", u);
		ui.levelUpSoulExplosion = Add<LevelUpSoulExplosion>("LevelUpSoulExplosion", u);
		// The one-shot player starts with an empty list of audio sources.
		Add<OneShotAudioPlayer>("OneShotAudioPlayer", u).audioSources = new System.Collections.Generic.List<AudioSource>();
		ui.bloodOverlay = Add<BloodOverlay>("BloodOverlay", u);
		ui.bloodOverlay.overlay = Texture("Overlay", ui.bloodOverlay.transform);
		ui.bloodOverlay.gameObject.SetActive(false);
		ui.damageIndicator = Add<DamageIndicator>("DamageIndicator", u);
		ui.damageIndicator.redTexture = Texture("Red", ui.damageIndicator.transform);
		ui.damageIndicator.gameObject.SetActive(false);
		Transform t = h.transform;
		// Every integer value from CritChance to AcidResistance inclusive is appended to the
		// hero's passive types, after any already there.
		for (PassiveType v = PassiveType.CritChance; v <= PassiveType.AcidResistance; v++) h.passives.passiveTypes.Add(v);
		// GetComponent, not AddComponent, is used here, so the hero must already carry
		// HeroIsFlinching.
		h.GetComponent<HeroIsFlinching>().hero = h;
		h.GetComponent<HeroIsFlinching>().neck = h.neck;
		h.skinSpriteFlasher = h.gameObject.AddComponent<SpriteHitFlasher>();
		// The hit flasher covers one sprite, the head's renderer.
		h.skinSpriteFlasher.spriteDatas = new[] { new SpriteData { spriteRenderer = h.head } };
		// soulGroupPoint is an existing object on the hero, and the point sits at (-1, 1) from its
		// parent.
		SoulGroupPoint p = h.soulGroupPoint.AddComponent<SoulGroupPoint>();
		p.transform.localPosition = new Vector3(-1f, 1f);
		p.hero = h;
		p.goingToDoorSound = Sound("GoingToDoor", p.transform);
		HeroItemGet g = h.itemGet = Add<HeroItemGet>("ItemGet", t);
		g.transform.localPosition = new Vector3(0f, 1.5f);
		g.hero = h;
		// A CreatureNeck is added onto the hero's neck object, the same object HeroIsFlinching
		// received above, and the item-get component drives it for one second.
		g.neck = h.neck.AddComponent<CreatureNeck>();
		g.neck.hero = h;
		g.neck.duration = 1f;
		g.rightArm = h.rightArm;
		g.leftArm = h.leftArm;
		g.getSound = Sound("Get", g.transform);
		g.rays = Particles("Rays", g.transform);
		g.sunburst = Add<SpriteRenderer>("Sunburst", g.transform);
		g.circleGradient = Add<SpriteRenderer>("CircleGradient", g.transform);
		// The sunburst and gradient start hidden and the item-get component disabled, so nothing
		// shows until an item is picked up.
		g.sunburst.gameObject.SetActive(false);
		g.circleGradient.gameObject.SetActive(false);
		g.enabled = false;
	}

	// A person's conversation: found by the hero's interact check (layer 23), with its speech bubble.
	public static void Talk(Conversation c)
	{
		// Layer 23 and a radius of 1.5 on the caller's trigger circle set how near the hero must
		// be to talk; the collider must already exist or this line fails.
		c.gameObject.layer = 23;
		c.gameObject.GetComponent<CircleCollider2D>().radius = 1.5f;
		// The bubble is built as its own root object and kept only as the conversation's
		// speechBubblePrefab.
		SpeechBubble s = Add<SpeechBubble>("SpeechBubble");
		s.spawnPoint = Obj("SpawnPoint", s.transform);
		s.text = Text("Text", s.transform);
		// T makes each texture a child of the bubble and records it in guiTextures, so the list
		// holds ten textures in the order they are assigned below, starting with Tail and ending
		// with TopLeft.
		GUITexture T(string n) { GUITexture t = Texture(n, s.transform); s.guiTextures.Add(t); return t; }
		s.tail = T("Tail"); s.white = T("White"); s.right = T("Right"); s.left = T("Left"); s.bot = T("Bot"); s.top = T("Top");
		s.topRight = T("TopRight"); s.botRight = T("BotRight"); s.botLeft = T("BotLeft"); s.topLeft = T("TopLeft");
		c.speechBubblePrefab = s.gameObject;
	}

	public static T Event<T>(Conversation c) where T : ConversationEvent
	{
		// Each event is a disabled child of the conversation, named after its type, such as
		// "HealHero".
		T e = Add<T>(typeof(T).Name, c.transform);
		e.enabled = false;
		return e;
	}

	public const string QuestGiverName = "Lady Tallowmere";

	public static void QuestGiver(QuestGiver q)
	{
		// The constant name replaces the one Person set; the apparition uses the same constant.
		q.GetComponent<NPC>().npcName = QuestGiverName;
		q.healHero = Event<HealHero>(q.conversation);
		q.awardSouls = Event<AwardSouls>(q.conversation);
		q.kidnappingTearsLeftEye = Particles("TearsLeft", q.transform);
		q.kidnappingTearsRightEye = Particles("TearsRight", q.transform);
		// The cage-unlock trigger is on the interact layer but starts inactive.
		q.cageUnlockTrigger = Obj("CageUnlockTrigger", q.transform, "CageUnlockTrigger");
		q.cageUnlockTrigger.layer = 23;
		q.cageUnlockTrigger.AddComponent<BoxCollider2D>().isTrigger = true;
		q.cageUnlockTrigger.SetActive(false);
		// The thrashing arms hang under a Shoulders child and the thrashing starts disabled.
		KidnappingThrashing k = q.gameObject.AddComponent<KidnappingThrashing>();
		GameObject shoulders = Obj("Shoulders", q.transform);
		k.leftArm = Obj("LeftArm", shoulders.transform).transform;
		k.rightArm = Obj("RightArm", shoulders.transform).transform;
		k.enabled = false;
		q.cageUnlockSound = Sound("CageUnlock", q.transform);
		q.landingSound = Sound("Landing", q.transform);
		q.jumpSound = Sound("Jump", q.transform);
		// The quest giver is left inactive, as are the old man and the rhino cat below.
		q.gameObject.SetActive(false);
	}

	public static void OldMan(OldMan1 o)
	{
		o.GetComponent<NPC>().npcName = "Old Man Mazaar";
		o.stickTip = Obj("StickTip", o.transform);
		o.laxativeSpawnPoint = Obj("LaxativeSpawnPoint", o.transform);
		// The laxative spawns from a point 1.5 above the old man's origin.
		o.laxativeSpawnPoint.transform.localPosition = new Vector3(0f, 1.5f);
		o.maxSoulsIncreasedSound = Sound("MaxSoulsIncreased", o.transform);
		// GiveLaxativeToHero sits on the conversation's object, points back at the old man and
		// starts disabled.
		GiveLaxativeToHero g = o.conversation.gameObject.AddComponent<GiveLaxativeToHero>();
		g.oldMan = o;
		g.enabled = false;
		o.gameObject.SetActive(false);
	}

	public static void RhinoCat(RhinoCat r)
	{
		r.GetComponent<NPC>().npcName = "Mr Bigguns";
		// Replaces Person's 1 by 2.5 box with a 1.5 by 1 box raised 0.25, so it spans from 0.25
		// below the origin to 0.75 above it.
		r.GetComponent<BoxCollider2D>().size = new Vector2(1.5f, 1f);
		r.GetComponent<BoxCollider2D>().offset = new Vector2(0f, 0.25f);
		// The head is a child with its own sprite renderer, and it and the cat point at each
		// other.
		RhinoCatHead h = Add<RhinoCatHead>("Head", r.transform);
		h.gameObject.AddComponent<SpriteRenderer>();
		h.mrBigguns = r;
		r.head = h.gameObject;
		r.jumpSound = Sound("Jump", r.transform);
		r.jumpParticles = Particles("JumpParticles", r.transform);
		r.gameObject.SetActive(false);
	}

	static GameObject ExclamationMark()
	{
		ExclamationMark e = Add<ExclamationMark>("ExclamationMark");
		e.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		// The mark starts inactive.
		e.gameObject.SetActive(false);
		return e.gameObject;
	}

	static GameObject Basket()
	{
		PixelKittenBasket b = Add<PixelKittenBasket>("PixelKittenBasket", null, "PixelKittenBasket");
		// The basket is a 4 by 4 trigger on the interact layer.
		b.gameObject.layer = 23;
		b.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(4f, 4f);
		b.GetComponent<BoxCollider2D>().isTrigger = true;
		// The kitten is a separate root object that the basket keeps only as kittenPrefab; S makes
		// each sprite a child of the kitten, and the gibs are another empty root object.
		PixelKitten k = Add<PixelKitten>("PixelKitten");
		SpriteRenderer S(string n) => Add<SpriteRenderer>(n, k.transform);
		k.bodySprite = S("Body"); k.headSprite = S("Head"); k.tailSprite = S("Tail");
		k.bodyShadowSprite = S("BodyShadow"); k.headShadowSprite = S("HeadShadow"); k.tailShadowSprite = S("TailShadow");
		k.mewSound = Sound("Mew", k.transform);
		k.mewShakeSound = Sound("MewShake", k.transform);
		k.deathClip = new AudioClip();
		k.gibsPrefab = Obj("KittenGibs");
		b.kittenPrefab = k.gameObject;
		return b.gameObject;
	}

	// A person placed outside PrefabsPeople: a body, a talking point and a conversation named for the hero's interact check.
	static T Npc<T>(string name, out TalkingPoint tp, out Conversation c) where T : Component
	{
		// Unlike Person, this always adds a new NPC component, leaves the layer unchanged and does
		// not link the looking-at-target component; it returns the talking point and conversation
		// through out parameters.
		T p = Add<T>(name, null, "NPC");
		GameObject g = p.gameObject;
		g.AddComponent<NPC>().npcName = name;
		g.AddComponent<SpriteRenderer>().sprite = new Sprite();
		g.AddComponent<Rigidbody2D>();
		g.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2.5f);
		g.AddComponent<ObjectIsFlipping>();
		g.AddComponent<ObjectAlwaysFacesHero>().spriteRenderer = g.GetComponent<SpriteRenderer>();
		tp = Add<TalkingPoint>("TalkingPoint", p.transform);
		tp.gameObject.AddComponent<TalkingPointCharacterIsLookingAtTarget>();
		tp.vocalSource = Sound("Vocal", tp.transform);
		c = Add<Conversation>("Conversation " + name, p.transform, "Conversation");
		c.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		c.enabled = false;
		Talk(c);
		return p;
	}

	static GameObject Versionia()
	{
		// No sentences are added, so the conversation starts with none.
		Versionia v = Npc<Versionia>("Versionia", out TalkingPoint tp, out Conversation c);
		v.talkingPoint = tp;
		v.conversation = c;
		return v.gameObject;
	}

	// The audiophile stands in the home room as one of its required people.
	public static GameObject Audiophile()
	{
		Audiophile a = Npc<Audiophile>("Audiophile", out TalkingPoint tp, out Conversation c);
		a.talkingPoint = tp;
		a.conversation = c;
		// The audiophile has one sentence with five vocal plays.
		c.sentences.Add(new ConversationSentence { talkingPoint = tp, words = "Music makes the dungeon go round!", vocalPlays = 5 });
		a.neck = Obj("Neck", a.transform);
		a.musicNotes = Particles("MusicNotes", a.transform);
		a.soundEffectNotes = Particles("SoundEffectNotes", a.transform);
		a.ssh = new SmoothStepHelper();
		return a.gameObject;
	}

	static GameObject Laxative()
	{
		Laxative l = Add<Laxative>("Laxative");
		l.gameObject.AddComponent<Rigidbody2D>();
		l.gameObject.AddComponent<SpriteRenderer>().sprite = new Sprite();
		l.spawnSound = Sound("Spawn", l.transform);
		l.throwSound = Sound("Throw", l.transform);
		return l.gameObject;
	}

	static T Cc<T>(string name, string tag = null) where T : CutsceneController
	{
		// With no tag given, the default null is passed on to Add; every controller gets an Anchor
		// child and starts disabled.
		T c = Add<T>(name, null, tag);
		c.anchor = Obj("Anchor", c.transform);
		c.enabled = false;
		return c;
	}

	static GameObject GoGetLaxative()
	{
		GoGetLaxativeFromTownCC c = Cc<GoGetLaxativeFromTownCC>("GoGetLaxativeFromTownCC", "GoGetLaxativeFromTownCC");
		// The trigger is a child tagged MrBigguns, a 3 by 3 box on the interact layer that links
		// back to the controller.
		c.trigger = Add<BoxCollider2D>("Trigger", c.transform, "MrBigguns");
		c.trigger.gameObject.layer = 23;
		c.trigger.isTrigger = true;
		c.trigger.size = new Vector2(3f, 3f);
		c.trigger.gameObject.AddComponent<GoGetLaxativeFromTownCCTrigger>().cutsceneController = c;
		return c.gameObject;
	}

	static GameObject GiveLaxative()
	{
		GiveLaxativeToBiggunsCC c = Cc<GiveLaxativeToBiggunsCC>("GiveLaxativeToBiggunsCC");
		c.enlargeSound = Sound("Enlarge", c.transform);
		c.rhinoCatDrinkSound = Sound("Drink", c.transform);
		return c.gameObject;
	}

	static GameObject Kidnapping()
	{
		Kidnapping k = Cc<Kidnapping>("KidnappingCutsceneController");
		// The kidnapping starts from a child trigger circle of radius 3 that points back at its
		// controller.
		k.trigger = Add<KidnappingTrigger>("Trigger", k.transform);
		k.trigger.cutsceneController = k;
		k.trigger.gameObject.AddComponent<CircleCollider2D>().isTrigger = true;
		k.trigger.GetComponent<CircleCollider2D>().radius = 3f;
		return k.gameObject;
	}

	static GameObject HumanCage()
	{
		GameObject g = Obj("HumanCage");
		GameObject cage = Obj("TheCage", g.transform);
		cage.AddComponent<SpriteRenderer>().sprite = new Sprite();
		// The cage sprite hangs 4.5 below the empty root.
		cage.transform.localPosition = new Vector3(0f, -4.5f);
		return g;
	}

	static GameObject Room(string name, string tag)
	{
		// For "Kidnapping" the object is "LevelCreatorRoom Kidnapping" and roomName is
		// "Kidnapping", and the marker object is named and tagged with the tag, such as
		// "KidnappingScene".
		LevelCreatorRoom r = Add<LevelCreatorRoom>("LevelCreatorRoom " + name);
		r.roomName = name;
		r.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		r.requiredObjects.Add(Obj(tag, null, tag));
		foreach (LevelCreatorPassageSide side in new[] { LevelCreatorPassageSide.Left, LevelCreatorPassageSide.Right })
		{
			LevelCreatorPassage p = Add<LevelCreatorPassage>("Passage " + side, null, "Passage");
			p.side = side;
			// Only the left passage is a sister of the previous room's passage.
			p.createSisterPassageFromPreviousRoom = side == LevelCreatorPassageSide.Left;
			r.requiredObjects.Add(p.gameObject);
		}
		return r.gameObject;
	}

	static GameObject SoulGroup()
	{
		SoulGroup s = Add<SoulGroup>("SoulGroup");
		for (int i = 0; i < 5; i++)
		{
			GameObject soul = Obj("Soul", s.transform);
			// x is i*0.3 - 0.6 and y is (i % 2)*0.3, so the five souls sit at x -0.6, -0.3, 0,
			// 0.3, 0.6 and y 0, 0.3, 0, 0.3, 0, a zigzag centred on the group.
			soul.transform.localPosition = new Vector3(i * 0.3f - 0.6f, i % 2 * 0.3f);
			soul.AddComponent<SoulGroupSoul>();
			s.souls.Add(soul);
		}
		// The group starts inactive.
		s.gameObject.SetActive(false);
		return s.gameObject;
	}

	static GameObject Vial()
	{
		LevelUpVial v = Add<LevelUpVial>("LevelUpVial", null, "LevelUpVial");
		// The vial is a trigger on the interact layer, and its sprite renderer is stored for later
		// use.
		v.gameObject.layer = 23;
		v.spriteRenderer = v.gameObject.AddComponent<SpriteRenderer>();
		v.gameObject.AddComponent<BoxCollider2D>().isTrigger = true;
		return v.gameObject;
	}

	static GameObject Statue()
	{
		LevelUpStatue s = Add<LevelUpStatue>("LevelUpStatue", null, "LevelUpStatue");
		s.gameObject.layer = 23;
		// The statue's trigger is 1 wide and 3 high, and souls spawn from a point 1 above its
		// origin.
		s.gameObject.AddComponent<BoxCollider2D>().size = new Vector2(1f, 3f);
		s.GetComponent<BoxCollider2D>().isTrigger = true;
		s.soulSpawnPoint = Obj("SoulSpawnPoint", s.transform);
		s.soulSpawnPoint.transform.localPosition = new Vector3(0f, 1f);
		return s.gameObject;
	}
}
