// The scene "Dungeon-Day14": only the objects, tags, components and fields that the game's code looks up on the start path.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using static GameAssets;

public static class DungeonScene
{
	/// <summary>
	/// Builds the dungeon in a fixed order, because later steps look up objects by tag or read
	/// fields filled earlier. MenuScene.AddTo finds the hero by its Hero tag, so Hero must run
	/// first, and PlatformObjects.AddTo reads ui.newCanvas and ui.devConsole, which are made by Hud
	/// and DevConsole.
	/// </summary>
	public static void Build()
	{
		// IS_DESKTOP is made only when no IS_ANDROID object exists; the phone build makes
		// IS_ANDROID before it calls Build, so on the phone this object is skipped.
		if (GameObject.FindWithTag("IS_ANDROID") == null) Obj("IS_DESKTOP", null, "IS_DESKTOP");
		Obj("SHIELD_COLLIDERS", null, "SHIELD_COLLIDERS");
		Add<SettingsManager>("SettingsManager");
		ChallengeManager cm = Add<ChallengeManager>("ChallengeManager", null, "ChallengeManager");
		// A challenge of type None is set, so currentChallenge is not null from the start.
		cm.currentChallenge = new Challenge { type = ChallengeType.None };

		// The UI tag is how the demo and phone builds find this MyUI after Build returns.
		MyUI ui = Add<MyUI>("UI", null, "UI");
		Transform u = ui.transform;
		ui.waypointManager = ui.gameObject.AddComponent<WaypointManager>();
		ui.homeTownManager = ui.gameObject.AddComponent<HomeTownManager>();
		ui.gameInfo = ui.gameObject.AddComponent<GameInfo>();
		// The game is set to one player, and one entry, Keyboard, is added to PlayerInputTypes to
		// go with that count.
		ui.gameInfo.gameMode = GameMode.Singleplayer;
		ui.gameInfo.totalPlayers = 1;
		ui.gameInfo.PlayerInputTypes.Add(LocalCoopSetupInputType.Keyboard);
		ui.gameObject.AddComponent<GameSaver>();
		ui.prefabMaster = Add<PrefabMaster>("PrefabMaster", u, "PrefabMaster");
		// bloodSplats holds exactly one sprite, so it is not empty.
		ui.prefabMaster.bloodSplats = new[] { new Sprite() };
		// Load returns null when no resource exists at the path, so a missing prefab makes this
		// GetComponent call throw a NullReferenceException.
		ui.prefabMaster.commonGibContainers.Add(Load("Prefabs/Gibs/SoldierGibs").GetComponent<GibContainer>());
		ui.vm = Add<VolumeManager>("VolumeManager", u);
		// The volume manager keeps a link back to the UI and starts with an empty voice clip list
		// and its own Voice source.
		ui.vm.ui = ui;
		ui.vm.voiceClipsToPlay = new List<AudioClip>();
		ui.vm.voiceAudioSource = Sound("Voice", ui.vm.transform);
		Add<ShrineEffectsManager>("ShrineEffectsManager", u);
		SoundHelper sh = ui.soundHelper = Add<SoundHelper>("SoundHelper", u);
		sh.soulSpawnSound = Sound("SoulSpawn", sh.transform);
		sh.coinHitBlockSound = Sound("CoinHitBlock", sh.transform);
		sh.gibLandingSound = Sound("GibLanding", sh.transform);
		sh.bloatGibLandingSound = Sound("BloatGibLanding", sh.transform);
		sh.bloatExplosionSound = Sound("BloatExplosion", sh.transform);
		sh.critSound = Sound("Crit", sh.transform);
		ui.combatLog = CombatLog(u);
		ui.loadingBar = Add<LoadingBar>("LoadingBar", u);
		ui.loadingBar.bar = Texture("Bar", ui.loadingBar.transform);
		ui.bigBlackScreenOverlay = Overlay(u);
		ui.devConsole = DevConsole(u);
		ui.massiveGui = Menu(u);
		ui.cameraContainer = Camera();
		Hud(ui);
		LevelCreator lc = Add<LevelCreator>("LevelCreator", null, "LevelCreator");
		lc.gameObject.AddComponent<AudioSource>();
		lc.wallPrefab = Load("Prefabs/LevelCreator/WallBlock");
		lc.backgroundRoomTilePrefab = Load("Prefabs/LevelCreator/BackgroundRoomTile");
		lc.fadeToBlackPrefab = Load("Prefabs/LevelCreator/FadeToBlack");
		lc.fadeToBlackCornerPrefab = Load("Prefabs/LevelCreator/FadeToBlackCorner");
		lc.passageFadeToBlackPrefab = Load("Prefabs/LevelCreator/PassageFadeToBlack");
		lc.lockedBlockPrefab = Load("Prefabs/LevelCreator/LockedBlock");
		lc.smallKeyPrefab = Load("Prefabs/SmallKey");
		lc.oldMan1Prefab = Load("Prefabs/People/OldMan1");
		lc.lockedDoorDesaturatedSprite = new Sprite();
		lc.archerStats = new MonsterStats(); lc.conductorStats = new MonsterStats(); lc.fireMageStats = new MonsterStats();
		lc.ogreStats = new MonsterStats(); lc.zaerieStats = new MonsterStats(); lc.leaperStats = new MonsterStats();
		lc.flailKnightStats = new MonsterStats(); lc.feelerStats = new MonsterStats(); lc.bloatStats = new MonsterStats();
		lc.hydraStats = new MonsterStats(); lc.jazzaStats = new MonsterStats(); lc.biggunsStats = new MonsterStats();
		lc.poisonTrapStats = new MonsterStats(); lc.spikeTrapStats = new MonsterStats(); lc.pinwheelStats = new MonsterStats();
		// Instantiate makes a scene copy of the encampment room prefab, and roomToCreate points at
		// that copy's LevelCreatorRoom, not at the asset.
		lc.roomToCreate = Object.Instantiate(Load("Prefabs/LevelCreator/Encampment/LevelCreatorRoom Encampment")).GetComponent<LevelCreatorRoom>();

		// The prefab groups add their parts to the finished UI and level creator. PrefabsItems.Ui
		// runs before Hero, and Hero runs before MenuScene.AddTo, whose tag lookup needs the hero.
		PrefabsItems.Ui(ui);
		Hero(ui);
		MenuScene.AddTo(ui);
		PrefabsMonsters.Scene(ui, lc);
		PrefabsDungeon.Scene(ui, lc);
		ScoreScene.AddTo(ui);
		PrefabsConsole.Scene(ui, lc);
		PlatformObjects.AddTo(ui);
		PrefabsBosses.Scene(ui, lc);
		PrefabsCoop.Scene(ui); // last: it copies the finished hero as the co-op heroes' prefab
	}

	/// <summary>
	/// The controller and the log are sibling objects under the UI; the log is stored in the
	/// controller and is also returned for ui.combatLog.
	/// </summary>
	static CombatLog CombatLog(Transform u)
	{
		CombatLogController cc = Add<CombatLogController>("CombatLogController", u);
		cc.showSound = Sound("Show", cc.transform);
		cc.hideSound = Sound("Hide", cc.transform);
		CombatLog c = cc.combatLog = Add<CombatLog>("CombatLog", u);
		c.thisGuiText = Text("Entries", c.transform);
		c.times = Text("Times", c.transform);
		c.background = Texture("Background", c.transform);
		c.iconGroupPrefab = Load("Prefabs/GUI/CombatLogIconGroup");
		c.iconGroupContainer = Obj("IconGroups", c.transform);
		// Reflection fills each public field whose declared type is exactly Texture with a new
		// Texture. A field declared as a subclass of Texture fails this equality test and is left
		// as it was.
		foreach (System.Reflection.FieldInfo f in typeof(CombatLog).GetFields())
			if (f.FieldType == typeof(Texture)) f.SetValue(c, new Texture());
		// The log is deactivated only after all its fields are set.
		c.gameObject.SetActive(false);
		return c;
	}

	static BigBlackScreenOverlay Overlay(Transform u)
	{
		BigBlackScreenOverlay o = Add<BigBlackScreenOverlay>("BigBlackScreenOverlay", u);
		o.spriteRenderer = o.gameObject.AddComponent<SpriteRenderer>();
		o.canvasOverlay = Add<Image>("CanvasOverlay", o.transform);
		o.state = BigBlackScreenOverlayState.ShowingOverlay;
		o.ssh = new SmoothStepHelper();
		return o;
	}

	// The corner HUD: coins, souls, keys, room name, challenge line, interaction prompt, the canvas texts.
	static void Hud(MyUI ui)
	{
		GameObject hud = ui.singleplayerHUD = Obj("SingleplayerHUD", ui.transform);
		ui.cornerGUIs = Obj("CornerGUIs", hud.transform);
		// The collectables object carries its own GUIText besides the six text children added
		// under it.
		HeroCollectablesText t = ui.collectablesText = Add<HeroCollectablesText>("Collectables", ui.cornerGUIs.transform);
		t.gameObject.AddComponent<GUIText>();
		t.coinText = Text("CoinText", t.transform);
		t.soulText = Text("SoulText", t.transform);
		t.smallKeyText = Text("SmallKeyText", t.transform);
		t.kittenText = Text("KittenText", t.transform);
		t.punishmentsText = Text("PunishmentsText", t.transform);
		t.instructionsText = Text("InstructionsText", t.transform);
		t.instructionsBackground = Texture("InstructionsBackground", t.transform);
		t.instructionsText.gameObject.SetActive(false);
		t.coin = Texture("Coin", t.transform);
		t.soul = Obj("Soul", t.transform);
		t.smallKeyTexture = Texture("SmallKey", t.transform);
		t.smallKeyBackground = Texture("SmallKeyBackground", t.transform);
		t.kittenTexture = Texture("Kitten", t.transform);
		t.punishmentsTexture = Texture("Punishments", t.transform);
		// One camera is stored twice, as the collectables text's aboveTheUiCamera and as
		// ui.aboveTheGuiCamera.
		t.aboveTheUiCamera = ui.aboveTheGuiCamera = Add<Camera>("AboveTheGuiCamera", ui.transform);
		ui.coinIconGlow = Glow("CoinIconGlow", t.transform);
		ui.keyIconGlow = Glow("KeyIconGlow", t.transform);
		ui.soulIconGlow = Glow("SoulIconGlow", t.transform);
		// Unlike the three glows above it, the heart glow is a bare SpriteRenderer with no
		// GuiIconGlow.
		ui.heartIconGlow = Add<SpriteRenderer>("HeartIconGlow", t.transform);
		ui.roomName = Label("RoomName", ui.cornerGUIs.transform);
		ui.challengeInfo = Label("ChallengeInfo", ui.cornerGUIs.transform);
		ui.challengeInfo.SetActive(false);
		NewCanvas c = ui.newCanvas = Add<NewCanvas>("NewCanvas", ui.transform);
		WeaponWheel w = ui.weaponWheel = Add<WeaponWheel>("WeaponWheel", c.transform);
		// wheelObjectRectTransform and wheelObject are the same inactive Wheel object, and slots
		// is created empty before PrefabsItems.Wheel receives the wheel.
		w.wheelObjectRectTransform = Add<RectTransform>("Wheel", w.transform);
		w.wheelObjectRectTransform.gameObject.SetActive(false);
		w.wheelObject = w.wheelObjectRectTransform.gameObject;
		w.slots = new List<WeaponWheelSlot>();
		w.slotGlow = Add<RectTransform>("SlotGlow", w.wheelObjectRectTransform);
		PrefabsItems.Wheel(w);
		c.roomCornerInfoText = Add<Text>("RoomCornerInfoText", c.transform);
		c.singleplayerHealthText = Add<Text>("HealthText", c.transform);
		c.singleplayerAttackPowerText = Add<Text>("AttackPowerText", c.transform);
		c.singleplayerHealthBoxImage = Add<Image>("HealthBox", c.transform);
		HeroEquipmentText e = Add<HeroEquipmentText>("HeroEquipmentText", hud.transform);
		// ui.heroEquipmentText keeps the GameObject, not the HeroEquipmentText component.
		ui.heroEquipmentText = e.gameObject;
		e.background = Texture("Background", e.transform);
		e.title = e.gameObject.AddComponent<GUIText>();
		e.stars = Text("Stars", e.transform);
		e.description = Text("Description", e.transform);
		e.icon = Texture("Icon", e.transform);
		// The fade-out starts disabled and shares the same background, icon and three GUITexts as
		// the equipment text built just above, so it acts on exactly what that text shows.
		HeroEquipmentTextFadeOut f = ui.heroEquipmentTextFadeOut = e.gameObject.AddComponent<HeroEquipmentTextFadeOut>();
		f.enabled = false;
		f.bg = e.background;
		f.icon = e.icon;
		f.guiTexts.AddRange(new[] { e.title, e.stars, e.description });
		c.singleplayerInteractionBox = Obj("InteractionBox", c.transform);
		c.singleplayerInteractionText = Add<Text>("InteractionText", c.singleplayerInteractionBox.transform);
		c.singleplayerInteractionBox.SetActive(false);
		// The interaction prompt exists twice: a GUIText version under the HUD that starts
		// inactive, and a canvas Text inside InteractionBox. canvasText links the first to the
		// second.
		ui.interactionText = Add<InteractionText>("InteractionText", hud.transform);
		ui.interactionText.gameObject.SetActive(false);
		ui.interactionText.canvasText = c.singleplayerInteractionText;
		ui.interactionText.gameObject.AddComponent<GUIText>();
		ui.interactionText.background = Texture("Background", ui.interactionText.transform);
		ui.interactionText.controllerButton = Text("ControllerButton", ui.interactionText.transform);
		// The button image is added after the box was deactivated, so it starts hidden along with
		// its parent.
		c.singleplayerInteractionButtonImage = Add<Image>("ButtonImage", c.singleplayerInteractionBox.transform);
		BigRoomText b = ui.bigRoomText = Add<BigRoomText>("BigRoomText", ui.transform);
		b.roomText = Text("RoomText", b.transform);
		b.roomTextShadow = Text("RoomTextShadow", b.transform);
		b.roomTextBackground = Texture("RoomTextBackground", b.transform);
		b.subtitle = Text("Subtitle", b.transform);
		b.subtitleShadow = Text("SubtitleShadow", b.transform);
		b.subtitleBackground = Texture("SubtitleBackground", b.transform);
		b.gameObject.SetActive(false);
		Tutorial tu = ui.tutorial = Add<Tutorial>("Tutorial", ui.transform);
		tu.ui = ui;
		tu.instructionText = Text("InstructionText", tu.transform);
		tu.instructionText.gameObject.SetActive(false);
		// The background is a child of instructionText, so hiding that text hides the background
		// with it.
		tu.instructionBackground = Texture("InstructionBackground", tu.instructionText.transform);
	}

	/// <summary>
	/// Makes a disabled GuiIconGlow with its own SpriteRenderer in sprite and a duration of 1.
	/// </summary>
	static GuiIconGlow Glow(string name, Transform parent)
	{
		GuiIconGlow g = Add<GuiIconGlow>(name, parent);
		g.sprite = g.gameObject.AddComponent<SpriteRenderer>();
		g.duration = 1f;
		g.enabled = false;
		return g;
	}

	/// <summary>
	/// Makes a GUIText with a RoomNumber component whose background is a Background child. The
	/// GameObject is returned so callers can toggle it, as Hud does for the challenge line.
	/// </summary>
	static GameObject Label(string name, Transform parent)
	{
		GUIText t = Text(name, parent);
		t.gameObject.AddComponent<RoomNumber>().background = Texture("Background", t.transform);
		return t.gameObject;
	}

	static DevConsole DevConsole(Transform u)
	{
		DevConsole d = Add<DevConsole>("DevConsole", u);
		d.input = Text("Input", d.transform);
		d.output = Text("Output", d.transform);
		d.title = Text("Title", d.transform);
		d.title.text = "Developer Console";
		d.lastEntry = "";
		d.inputBorder = Texture("InputBorder", d.transform);
		d.invalidSound = Sound("Invalid", d.transform);
		d.keyDownSound = Sound("KeyDown", d.transform);
		d.showConsoleSound = Sound("Show", d.transform);
		d.hideConsoleSound = Sound("Hide", d.transform);
		d.confirmSound = Sound("Confirm", d.transform);
		d.cheatLines = Obj("CheatLines", d.transform);
		// CheatLines starts hidden, with its Cheats used label already set.
		Text("Text", d.cheatLines.transform).text = "Cheats used";
		d.cheatLines.SetActive(false);
		// The console accepts 37 key codes: 26 letters, 10 digits and Space, one more than the
		// co-op setup's name box.
		for (KeyCode k = KeyCode.A; k <= KeyCode.Z; k++) d.inputKeyCodes.Add(k);
		for (KeyCode k = KeyCode.Alpha0; k <= KeyCode.Alpha9; k++) d.inputKeyCodes.Add(k);
		d.inputKeyCodes.Add(KeyCode.Space);
		return d;
	}

	static MassiveGui Menu(Transform u)
	{
		MassiveGui m = Add<MassiveGui>("MassiveGui", u);
		Transform t = m.transform;
		m.categoryPrefab = Load("Prefabs/GUI/MassiveGuiCategory");
		m.categoriesContainer = Obj("Categories", t);
		// panelItemBackgroundRarityColors gets a single entry, black.
		m.panelItemBackgroundRarityColors.Add(Color.black);
		m.errorSound = Sound("Error", t);
		m.slideUpSound = Sound("SlideUp", t);
		m.slideDownSound = Sound("SlideDown", t);
		m.actions = Text("Actions", t);
		m.actionsShadow = Text("ActionsShadow", t);
		m.titleText = Text("Title", t);
		m.titleTextShadow = Text("TitleShadow", t);
		m.titleIcon = Texture("TitleIcon", t);
		m.background = Texture("Background", t);
		m.defaultShieldTexture = new Texture();
		m.axeTexture = new Texture();
		m.alert = Add<MassiveGuiAlert>("Alert", t);
		m.alert.text = Text("Text", m.alert.transform);
		m.alert.gameObject.SetActive(false);
		m.breadcrumbTrail = Add<MassiveGuiBreadcrumbTrail>("Breadcrumb", t);
		m.breadcrumbTrail.text = Text("Text", m.breadcrumbTrail.transform);
		m.breadcrumbTrail.textShadow = Text("Shadow", m.breadcrumbTrail.transform);
		MassiveGuiPanelLeft l = m.leftPanel = Panel<MassiveGuiPanelLeft>("LeftPanel", m);
		l.itemPrefab = Load("Prefabs/GUI/MassiveGuiPanelItem");
		l.pageIndicator = Text("PageIndicator", l.transform);
		l.itemSelectSound = Sound("Select", l.transform);
		l.itemUpDownSound = Sound("UpDown", l.transform);
		l.backSound = Sound("Back", l.transform);
		// The selector links back to its left panel and draws through a GUITexture on its own
		// object.
		l.selector = Add<MassiveGuiPanelItemSelector>("Selector", l.transform);
		l.selector.panel = l;
		l.selector.texture = l.selector.gameObject.AddComponent<GUITexture>();
		MassiveGuiPanelRight r = m.rightPanel = Panel<MassiveGuiPanelRight>("RightPanel", m);
		r.text = Text("Text", r.transform);
		r.text2 = Text("Text2", r.transform);
		r.picture = Texture("Picture", r.transform);
		// The whole menu, panels included, is built inactive.
		m.gameObject.SetActive(false);
		return m;
	}

	/// <summary>
	/// Does the setup both panel types share: it places the panel under the menu's object, links it
	/// back to the menu and gives it a Background GUITexture child.
	/// </summary>
	static T Panel<T>(string name, MassiveGui m) where T : MassiveGuiPanel
	{
		T p = Add<T>(name, m.transform);
		p.massiveGui = m;
		p.background = Texture("Background", p.transform);
		return p;
	}

	static CameraContainer Camera()
	{
		// The container is tagged CameraContainer. It holds a CameraTarget object at the scene
		// root, a StealthKillZoom linked back to it, and the MainCamera-tagged camera, both as a
		// child and in cameras.
		CameraContainer c = Add<CameraContainer>("CameraContainer", null, "CameraContainer");
		c.target = Obj("CameraTarget");
		c.stealthKillZoom = c.gameObject.AddComponent<StealthKillZoom>();
		c.stealthKillZoom.cameraContainer = c;
		Camera cam = Add<Camera>("Main Camera", c.transform, "MainCamera");
		c.cameras.Add(cam);
		return c;
	}

	/// <summary>
	/// Builds the single hero, tagged Hero, at the scene root, with its components and its child
	/// sound, effect, body-part and probe objects, and links it into the UI. PrefabsItems.Gear and
	/// PrefabsTown.Scene then receive the finished hero.
	/// </summary>
	static void Hero(MyUI ui)
	{
		Hero h = Add<Hero>("Hero", null, "Hero");
		GameObject g = h.gameObject;
		g.layer = 13;
		h.player = new Player { number = 1 };
		h.input = new HeroInput();
		h.maxHealth = 100;
		h.passives.hero = h;
		h.feelers = new List<Feeler>();
		g.AddComponent<Rigidbody2D>();
		// The box is 1 wide and 2.5 tall around the hero's origin, so its bottom edge lies at y =
		// -1.25.
		g.AddComponent<BoxCollider2D>().size = new Vector2(1f, 2.5f);
		g.AddComponent<SpriteRenderer>().sprite = new Sprite();
		g.AddComponent<AudioSource>();
		h.inventory = g.AddComponent<Inventory>();
		h.inventory.hero = h;
		h.inventory.acquiredSpeech = Sound("AcquiredSpeech", h.transform);
		h.stats = g.AddComponent<HeroStats>();
		h.em = g.AddComponent<EquipmentManager>();
		g.AddComponent<HeroIsWalking>().enabled = false;
		g.AddComponent<ObjectIsFlipping>();
		h.vibrator = g.AddComponent<Vibrator>();
		h.vibrator.hero = h;
		h.buffs = g.AddComponent<HeroBuffs>();
		h.buffs.hero = h;
		h.stealthComponent = g.AddComponent<HeroIsStealthed>();
		h.stealthComponent.hero = h;
		// Each of these six behaviours, the stealth component included, starts disabled.
		foreach (Behaviour b in new Behaviour[] { h.stealthComponent, g.AddComponent<HeroIsSpinning>(), g.AddComponent<HeroIsWaypointing>(), g.AddComponent<HeroIsFlinching>(), g.AddComponent<HeroIsStunned>(), g.AddComponent<ScreenIsShaking>() }) b.enabled = false;
		g.AddComponent<HeroHealthWarning>().enabled = false;
		h.healthWarningThreshold = 0.25f;
		g.AddComponent<HeroHealthRegen>().hero = h;
		// fadeOutSound is a field of the stealth component, so the reflection loop below does not
		// reach it. That loop gives each public Hero field declared exactly as AudioSource or
		// ParticleSystem a new child, replacing any value the field held.
		h.stealthComponent.fadeOutSound = Sound("StealthFadeOut", h.transform);
		h.hasteEffect = Obj("HasteEffect", h.transform);
		h.hasteEffect.SetActive(false);
		// The hero's sounds and particle effects: one child each, named after the field that binds it.
		foreach (System.Reflection.FieldInfo f in typeof(Hero).GetFields())
			if (f.FieldType == typeof(AudioSource)) f.SetValue(h, Sound(f.Name, h.transform));
			else if (f.FieldType == typeof(ParticleSystem)) f.SetValue(h, Particles(f.Name, h.transform));
		h.floatingTextSpawnPoint = Obj("FloatingTextSpawnPoint", h.transform);
		h.soulGroupPoint = Obj("SoulGroupPoint", h.transform);
		h.heartGradient = Add<SpriteRenderer>("HeartGradient", h.transform);
		h.soulGradient = Add<SpriteRenderer>("SoulGradient", h.transform);
		h.neck = Obj("Neck", h.transform);
		h.rightArm = Add<SpriteRenderer>("RightArm", h.transform).gameObject;
		h.leftArm = Obj("LeftArm", h.transform);
		// Head hangs under Neck and EyesWhite under Head, so moving the neck carries the head and
		// eyes along.
		h.head = Add<SpriteRenderer>("Head", h.neck.transform);
		h.eyesWhite = Add<SpriteRenderer>("EyesWhite", h.head.transform);
		h.emeraldDaggerGlow = Add<SpriteRenderer>("EmeraldDaggerGlow", h.transform);
		h.eyesWhite.gameObject.SetActive(false);
		h.emeraldDaggerGlow.gameObject.SetActive(false);
		h.rightSleeve = Add<SpriteRenderer>("RightSleeve", h.transform);
		h.leftSleeve = Add<SpriteRenderer>("LeftSleeve", h.transform);
		h.interactionText = ui.interactionText;
		h.revivingAHero = g.AddComponent<RevivingAHero>();
		h.revivingAHero.enabled = false;
		h.reviveTrigger = Obj("ReviveTrigger", h.transform);
		h.reviveTrigger.SetActive(false);
		// All three calls reach the one HeroIsWalking added disabled earlier. The Feet circle is a
		// trigger at y = -1.25, the bottom edge of the 2.5-tall box.
		g.GetComponent<HeroIsWalking>().feetFloorCollider = Add<CircleCollider2D>("Feet", h.transform);
		g.GetComponent<HeroIsWalking>().feetFloorCollider.transform.localPosition = new Vector3(0f, -1.25f);
		g.GetComponent<HeroIsWalking>().feetFloorCollider.isTrigger = true;
		// ui.hero and ui.newCanvas.hero are the same hero.
		ui.newCanvas.hero = ui.hero = h;
		ui.heroBloodRadiusOverlay = Add<HeroBloodRadiusOverlay>("HeroBloodRadiusOverlay", ui.transform);
		ui.heroBloodRadiusOverlay.spriteRenderer = ui.heroBloodRadiusOverlay.gameObject.AddComponent<SpriteRenderer>();
		ui.heroBloodRadiusOverlay.hero = h;
		ui.heroBloodRadiusOverlay.gameObject.SetActive(false);
		h.cornerBlockStuckFixerAirPoint = Obj("CornerAirPoint", h.transform).transform;
		// The two corner points share x = 0.6; the block point sits 0.6 below the air point, at y
		// = -1.2 against -0.6.
		h.cornerBlockStuckFixerAirPoint.localPosition = new Vector3(0.6f, -0.6f);
		h.cornerBlockStuckFixerBlockPoint = Obj("CornerBlockPoint", h.transform).transform;
		h.cornerBlockStuckFixerBlockPoint.localPosition = new Vector3(0.6f, -1.2f);
		h.futureWallCheck = Obj("FutureWallCheck", h.transform);
		// The two wall checks mirror each other at x = 0.75 and x = -0.75, level with the hero's
		// origin.
		h.futureWallCheck.transform.localPosition = new Vector3(0.75f, 0f);
		h.futureWallBackCheck = Obj("FutureWallBackCheck", h.transform);
		h.futureWallBackCheck.transform.localPosition = new Vector3(-0.75f, 0f);
		PrefabsItems.Gear(h);
		PrefabsTown.Scene(ui, h);
	}
}
