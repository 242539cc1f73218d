// The platform parts: the desktop's framerate counter, window positioner and joystick overlay; the scene "Dungeon-Day14-Android"
// (the dungeon on a phone: its tag and the touch controls) and "Dungeon-Day14-Demo" (the dungeon with the demo timer).
using UnityEngine;
using UnityEngine.UI;
using static GameAssets;

public static class PlatformObjects
{
	/// <summary>
	/// Only the two platform scenes are registered here; the desktop parts come in through AddTo.
	/// </summary>
	public static void Register()
	{
		StandIn.RegisterScene("Dungeon-Day14-Android", Phone);
		StandIn.RegisterScene("Dungeon-Day14-Demo", Demo);
	}

	/// <summary>
	/// Runs inside DungeonScene.Build after Hud and DevConsole, because it parents objects under
	/// ui.newCanvas and ui.devConsole.title.
	/// </summary>
	public static void AddTo(MyUI ui)
	{
		FpsManager f = Add<FpsManager>("FpsManager", ui.transform);
		f.fpsCounter = Add<FpsCounter>("FpsCounter", ui.newCanvas.transform);
		// The counter's Text sits on the counter's own object, with green and red set as its two
		// colours.
		f.fpsCounter.text = f.fpsCounter.gameObject.AddComponent<Text>();
		f.fpsCounter.greenColor = Color.green;
		f.fpsCounter.redColor = Color.red;
		Add<WindowPositioner>("WindowPositioner", ui.transform);
		// The joystick names overlay hangs under the console title and draws through its own
		// GUIText.
		DevJoystickNamesOverlay j = Add<DevJoystickNamesOverlay>("JoystickNames", ui.devConsole.title.transform);
		j.thisGuiText = j.gameObject.AddComponent<GUIText>();
	}

	// The builds' own reloads of "Dungeon-Day14" build the demo (or phone) dungeon again for the rest of the run.
	static void Demo()
	{
		StandIn.RegisterScene("Dungeon-Day14", Demo);
		// Build runs after the re-registration. The DemoManager is added afterwards, found through
		// the UI and Hero tags that Build created.
		DungeonScene.Build();
		DemoManager d = Add<DemoManager>("DemoManager", GameObject.FindWithTag("UI").GetComponent<MyUI>().newCanvas.transform);
		d.gameObject.AddComponent<Text>();
		d.secondsAllowed = 60f;
		d.heroObject = GameObject.FindWithTag("Hero");
	}

	// The touch UI: the buttons sit at fixed screen pixels of the 1280 x 720 screen, as the stand-in lays out no canvas.
	static void Phone()
	{
		// The phone objects are made around the dungeon: the screen-size info, IS_ANDROID and the
		// button area before Build, and the rest after it, found through the Hero and UI tags.
		StandIn.RegisterScene("Dungeon-Day14", Phone);
		Add<ScreenSizeInfo>("ScreenSizeInfo");
		Obj("IS_ANDROID", null, "IS_ANDROID"); // in place of the desktop's platform object; no Steam objects, achievements kept locally
		MobileButtonArea b = Add<MobileButtonArea>("MobileButtonArea"); // made first, so each frame its flags are set before the screens read them
		DungeonScene.Build();
		Hero h = GameObject.FindWithTag("Hero").GetComponent<Hero>();
		MyUI ui = GameObject.FindWithTag("UI").GetComponent<MyUI>();
		Transform c = ui.newCanvas.transform;
		MobileInputTypeHandler t = Add<MobileInputTypeHandler>("MobileInputTypeHandler", c, "MobileInputTypeHandler");
		t.hero = h;
		t.mobileStuffContainer = Obj("MobileStuff", c);
		t.mobilePauseIcon = Obj("MobilePauseIcon", c);
		Transform s = t.mobileStuffContainer.transform;

		// The movement area is made at the scene root, not under the canvas, and gets a trigger
		// box.
		MobileMovementArea m = h.mobileMovementArea = Add<MobileMovementArea>("MobileMovementArea");
		m.gameObject.layer = 2;
		m.hero = h;
		m.box = m.gameObject.AddComponent<BoxCollider2D>();
		m.box.isTrigger = true;
		m.thumbRollThreshold = 0.1f;
		m.movementTrianglesSlider = Add<RectTransform>("MovementTrianglesSlider", s);
		m.movementTrianglesStatic = Add<RectTransform>("MovementTrianglesStatic", s);
		m.staticMovementArrowLeftImage = Add<Image>("Left", m.movementTrianglesStatic);
		m.staticMovementArrowRightImage = Add<Image>("Right", m.movementTrianglesStatic);
		// Both sets of movement triangles start hidden.
		m.movementTrianglesSlider.gameObject.SetActive(false);
		m.movementTrianglesStatic.gameObject.SetActive(false);

		// The hero and the movement area share the one button area made before Build; only now is
		// it moved under MobileStuff.
		h.mobileButtonArea = m.mobileButtonArea = b;
		b.transform.parent = s;
		Transform bt = b.transform;
		b.movementArea = m;
		b.buttonsHorizontalPercentage = 0.85f;
		b.interactButtonVerticalPercentage = 0.6f;
		b.buttonGroupVerticalPercentage = 0.3f;
		b.interactContainer = Add<RectTransform>("InteractContainer", bt);
		b.groupContainer = Add<RectTransform>("GroupContainer", bt);
		// Interact sits in interactContainer, the four combat buttons in groupContainer and the
		// rest directly under the button area, so moving a container moves its whole group.
		b.interactButton = Button("Interact", b.interactContainer, 1180, 430);
		b.jumpButton = Button("Jump", b.groupContainer, 1180, 100);
		b.attackButton = Button("Attack", b.groupContainer, 1050, 100);
		b.shieldButton = Button("Shield", b.groupContainer, 1180, 230);
		b.shieldText = Add<Text>("Text", b.shieldButton);
		b.nextItemButton = Button("NextItem", b.groupContainer, 1050, 230);
		b.changeItemIcon = Add<Image>("Icon", b.nextItemButton);
		b.inventoryButton = Button("Inventory", bt, 900, 660);
		b.inventoryIcon = Add<Image>("Icon", b.inventoryButton);
		b.wheelButton = Button("Wheel", bt, 1040, 660);
		b.pauseButton = Button("Pause", bt, 1180, 660);
		b.pauseText = Add<Text>("Text", b.pauseButton);
		b.pauseText.gameObject.SetActive(false);
		b.backButton = Button("Back", bt, 100, 660);
		b.upButton = Button("Up", bt, 240, 660);
		b.downButton = Button("Down", bt, 380, 660);
		b.confirmButton = Button("Confirm", bt, 520, 660);
		b.youAcquiredAGarment = Obj("YouAcquiredAGarment", bt);
		b.youAcquiredAGarment.SetActive(false);
		// The high score buttons are parented under ui.highScoresGUI, which Build must have set;
		// otherwise hs.transform throws.
		HighScoresGUI hs = ui.highScoresGUI;
		b.highScoreLeftButton = Button("HighScoreLeft", hs.transform, 440, 600);
		b.highScoreRightButton = Button("HighScoreRight", hs.transform, 840, 600);
		hs.mobileQuickRestart = Obj("MobileQuickRestart", hs.transform);
		// Each of the two restart buttons also gets a GUIText, which is added to
		// hs.mobileButtonGUITexts.
		hs.mobileButtonGUITexts.Add((b.returnHomeButton = Button("ReturnHome", hs.mobileQuickRestart.transform, 500, 160)).gameObject.AddComponent<GUIText>());
		hs.mobileButtonGUITexts.Add((b.quickRestartButton = Button("QuickRestart", hs.mobileQuickRestart.transform, 780, 160)).gameObject.AddComponent<GUIText>());
		hs.mobileQuickRestart.SetActive(false);

		// The position editor works on the button area's containers. Its groupContainer is the
		// button group itself, while its interactContainer is a new EditorInteract child inside
		// interactContainer.
		MobileButtonPositionEditor e = b.mobileButtonPositionEditor = Add<MobileButtonPositionEditor>("MobileButtonPositionEditor", s);
		e.hero = h;
		e.mobileButtonArea = b;
		e.interactCircle = Add<Image>("InteractCircle", b.interactContainer);
		e.interactContainer = Obj("EditorInteract", b.interactContainer);
		e.interactText = Add<Text>("Text", e.interactContainer.transform);
		e.groupCircle = Add<Image>("GroupCircle", b.groupContainer);
		e.groupContainer = b.groupContainer.gameObject;
		e.staticMovementCircle = Add<Image>("StaticMovementCircle", m.movementTrianglesStatic);
		e.pauseUnpauseRectTransform = Add<RectTransform>("PauseUnpause", e.transform);
		// Pause/unpause sits 100 below the editor's anchor and Apply 200 below it, so the two
		// stack 100 apart.
		e.pauseUnpauseRectTransform.anchoredPosition = new Vector2(0f, -100f);
		e.pauseUnpauseText = Add<Text>("Text", e.pauseUnpauseRectTransform);
		e.applyRectTransform = Add<RectTransform>("Apply", e.transform);
		e.applyRectTransform.anchoredPosition = new Vector2(0f, -200f);
		e.sound = Sound("Sound", e.transform);
		e.doneSound = Sound("DoneSound", e.transform);
		// The editor's circles, its interact container and the editor itself all start hidden.
		foreach (Image i in new[] { e.interactCircle, e.groupCircle, e.staticMovementCircle }) i.gameObject.SetActive(false);
		e.interactContainer.SetActive(false);
		e.gameObject.SetActive(false);
	}

	/// <summary>
	/// Makes a RectTransform child and sets its world position to the given pixel point.
	/// </summary>
	static RectTransform Button(string name, Transform parent, float x, float y)
	{
		RectTransform r = Add<RectTransform>(name, parent);
		r.position = new Vector3(x, y);
		return r;
	}
}
