// The death screen, the high scores table, the achievement helper and the Steam objects the scoring code finds (on the phone,
// which has no store service, the local achievement manager instead).
using UnityEngine;
using static GameAssets;

/// <summary>
/// Builds the death screen and the high score table as child objects of the given UI and stores
/// each piece in the fields the UI and these screens hold.
/// </summary>
public static class ScoreScene
{
	/// <summary>
	/// The scene must already contain an object tagged Hero, because the shoulders object is
	/// parented to that object's transform.
	/// </summary>
	public static void AddTo(MyUI ui)
	{
		// The platform is chosen by tag. With no IS_ANDROID object in the scene, the Steam objects
		// are added; otherwise the local achievement list is built.
		if (GameObject.FindWithTag("IS_ANDROID") == null) SteamObjects.AddTo(ui);
		else LocalAchievements();
		// The UI keeps the helper's GameObject, not the component.
		ui.achievementHelper = Add<AchievementHelper>("AchievementHelper", ui.transform).gameObject;
		ui.combatLog.skullTexture = new Texture();
		ui.youHaveDiedSound = Sound("YouHaveDiedSound", ui.transform);
		ui.playerIndicatorsContainer = Obj("PlayerIndicators", ui.transform);
		Add<CreatureShoulders>("Shoulders", GameObject.FindWithTag("Hero").transform);

		YouHaveDied d = ui.youHaveDied = Add<YouHaveDied>("YouHaveDied", ui.transform, "YouHaveDied");
		// t is reused as the parent for each group of children, first the death screen and later
		// the score table.
		Transform t = d.transform;
		d.blackBackground = Texture("BlackBackground", t);
		d.detailSound = Sound("Detail", t);
		d.quickRestartSound = Sound("QuickRestart", t);
		// Each stat text is assigned to its field on the death screen and also gathered into one
		// array, so the loop below can switch off all seven at once.
		GUIText[] stats = { d.roomsCleared = Text("RoomsCleared", t), d.soulsAcquired = Text("SoulsAcquired", t), d.enemiesSlain = Text("EnemiesSlain", t),
			d.eventsCompleted = Text("EventsCompleted", t), d.timePlayed = Text("TimePlayed", t), d.kittensSacrificed = Text("KittensSacrificed", t),
			d.punishmentsActivated = Text("PunishmentsActivated", t) };
		foreach (GUIText s in stats) s.gameObject.SetActive(false);
		// The seven stats and the death screen itself all start switched off.
		d.gameObject.SetActive(false);

		HighScoresGUI h = ui.highScoresGUI = Add<HighScoresGUI>("HighScoresGUI", ui.transform);
		t = h.transform;
		h.gameObject.AddComponent<AudioSource>().clip = new AudioClip();
		h.kittens = Text("Kittens", t);
		h.kittensFadedColor = "#808080";
		h.rowsContainer = Obj("Rows", t);
		// Makes room for ten score lists but fills none of them here.
		h.highScoreLists = new HighScoreList[10];
		// -1 matches no row index, so no row is highlighted at the start.
		h.rowToHighlight = -1;
		h.highlightColor = Color.yellow;
		h.quickRestart = Text("QuickRestart", t);
		// The shadow is a child of the restart text, so switching that text off on the next line
		// hides the shadow as well.
		h.quickRestartShadow = Text("QuickRestartShadow", h.quickRestart.transform);
		h.quickRestart.gameObject.SetActive(false);
		// Builds one template row, numbered 1. Its label "1." sits on the row object itself, with
		// one text child per column. It is the only row added to highScoreRows here.
		HighScoreRow r = Add<HighScoreRow>("Row", h.rowsContainer.transform);
		r.gameObject.AddComponent<GUIText>().text = "1.";
		r.rowNumber = 1;
		r.roomsCleared = Text("RoomsCleared", r.transform);
		r.timePlayed = Text("TimePlayed", r.transform);
		r.soulsAcquired = Text("SoulsAcquired", r.transform);
		r.enemiesSlain = Text("EnemiesSlain", r.transform);
		r.eventsCompleted = Text("EventsCompleted", r.transform);
		r.punishmentsActivated = Text("PunishmentsActivated", r.transform);
		r.coinsLeftover = Text("CoinsLeftover", r.transform);
		r.dateAchieved = Text("DateAchieved", r.transform);
		h.highScoreRows.Add(r);
		h.gameObject.SetActive(false);
	}

	// The titles AchievementHelper earns by name (all but the rescue's, whose title names the product); art and descriptions are blank.
	static void LocalAchievements()
	{
		LocalAchievementManager m = Add<LocalAchievementManager>("LocalAchievementManager", null, "LOCAL_ACHIEVEMENT_MANAGER");
		// Fifteen fixed titles: six room milestones from 10 to 60, then nine named feats.
		foreach (string t in new[] { "Room 10", "Room 20", "Room 30", "Room 40", "Room 50", "Room 60", "Death by Grenades", "Death by Rocket Launcher",
			"Stealthy Backstab", "Hydra Slayer", "Nightmare Begone", "Flag Fetcher", "Flag Runner", "Mmm, Tasty", "Heal Please" })
			m.achievements.Add(new LocalAchievement { title = t });
		// Each tier string ends in a space, so the titles read like "Legendary Weaponry". Four
		// kinds times three tiers adds twelve more entries, 27 in all.
		foreach (string kind in new[] { "Weaponry", "Outfit", "Headgear", "Shieldbearer" })
			foreach (string tier in new[] { "Legendary ", "Mythical ", "Otherworldly " }) m.achievements.Add(new LocalAchievement { title = tier + kind });
	}
}
