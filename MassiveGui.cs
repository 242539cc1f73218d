/*
 * Builds and drives a slide-in menu of nested categories for a hero. Init creates the fixed
 * categories and panel items and wires each item either to a category to open or to an action to
 * run. The inventory Update*Items methods rebuild their categories from the hero's gear through
 * CreatePanelItemForEquippableObject, which also prices items when a merchant owns the root
 * category. Each frame, Update eases the menu between y = -1 and 0 after SlideUp or SlideDown,
 * lays everything out through UpdatePositions, and turns input into one selection move or action.
 * Init must run before the first Update.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// The menu object's own transform y is the slide offset: 0 shows the menu and -1 puts it a full
/// screen below. The object is switched off at the end of each slide-down and switched back on by
/// SlideUp. The GUITexture and GUIText fields below are placed by pixel insets and offsets, which
/// UpdatePositions recomputes every frame.
/// </summary>
public class MassiveGui : MonoBehaviour {

    // Colors.
    public string flavourStringColor;

    // Utility.
    public NewsParser newsParser;

    public string equippedColor;

    /// <summary>
    /// The fraction of the Home merchant price that the hero receives when selling, also used in
    /// every sell label. It is static, so one value applies to every MassiveGui at once and changes
    /// both the shown price and the payout. With 0.4, an item whose Home price is 250 sells for 100
    /// coins.
    /// </summary>
    public static float MerchantSellReduction = 0.4f;

    // Sound effects.
    public AudioSource errorSound;

    // Alert.
    public MassiveGuiAlert alert;

    // Actions text.
    public GUIText actions;
    /// <summary>
    /// Drop shadow for the actions text. UpdatePositions keeps it 2 px right of and 2 px below
    /// actions on every pass, so only actions needs to be moved by hand.
    /// </summary>
    public GUIText actionsShadow;

    // LocalCoopGame.
    public bool loadLocalCoopScene = false;

    // Categories.
    public GameObject categoriesContainer;
    /// <summary>
    /// Instantiated by CreateCategory for every category. It must carry a MassiveGuiCategory
    /// component, because the result of GetComponent is used at once without a null check.
    /// </summary>
    public GameObject categoryPrefab;

    /// <summary>
    /// The category whose items are shown, navigated and laid out. CreateCategory sets it to the
    /// very first category made. Update, UpdatePositions and UpdateActionsText read it every frame
    /// without a null check, so at least one category must exist before the object first updates.
    /// </summary>
    public MassiveGuiCategory currentCategory;

    /// <summary>
    /// Every category made by CreateCategory, in creation order. In this class only its count is
    /// read, to decide which category becomes current first.
    /// </summary>
    public List<MassiveGuiCategory> categories = new List<MassiveGuiCategory>();
    /// <summary>
    /// Root of the main menu tree. Init makes it current once its own items exist, and the news,
    /// achievements, options and new-game categories use it as their parent, so ReturnToParentMenu
    /// from them lands here.
    /// </summary>
    public MassiveGuiCategory mainCat;
    /// <summary>
    /// Opened from the New Game item on the main menu. It holds the singleplayer item and, on
    /// desktop or when ThisPlatform.IsWiiU, the co-op start items.
    /// </summary>
    public MassiveGuiCategory newGameCat;
    /// <summary>
    /// Created first in Init, so CreateCategory makes it current for the short time until mainCat
    /// is made current.
    /// </summary>
    public MassiveGuiCategory challengesCat;

    // Panel items.
    public List<Color> panelItemBackgroundRarityColors = new List<Color>();

    // News GUI.
    public MassiveGuiCategory newsCat;
    /// <summary>
    /// The main-menu entry that opens newsCat. UpdateUnreadNewsCount rewrites its label and color
    /// with the number of unread items.
    /// </summary>
    public MassiveGuiPanelItem newsPanelItem;

    // Sound effects.
    public AudioSource slideUpSound;
    /// <summary>
    /// Played through hero.ui.vm by SlideDown, as slideUpSound is played by SlideUp.
    /// </summary>
    public AudioSource slideDownSound;

    // Background.
    public GUITexture background;

    // Borders.
    public GUITexture borderTop;
    /// <summary>
    /// The width of borderLeft also sets how far borderTop and the outer shadows reach past the
    /// background on each side, so the side border textures should share one width.
    /// </summary>
    public GUITexture borderRight;
    /// <summary>
    /// In UpdatePositions, borderBottom gets a negative width and borderLeft a negative height, so
    /// each is drawn mirrored from its anchor point. Code that reads them back uses Mathf.Abs.
    /// </summary>
    public GUITexture borderBottom;
    public GUITexture borderLeft;

    // Inner shadows.
    public GUITexture innerShadowTop;
    /// <summary>
    /// The inner shadows lie just inside the background's edges. The right, left and bottom ones
    /// start above the bottom border's height rather than at the background's bottom.
    /// </summary>
    public GUITexture innerShadowRight;
    public GUITexture innerShadowBottom;
    public GUITexture innerShadowLeft;

    // Outer shadows.
    public GUITexture outerShadowTop;
    /// <summary>
    /// The outer shadows and the four corner pieces are placed from the border rects.
    /// UpdatePositions therefore has to place the borders before any of these.
    /// </summary>
    public GUITexture outerShadowRight;
    public GUITexture outerShadowBottom;
    public GUITexture outerShadowLeft;
    public GUITexture cornerShadowTopRight;
    public GUITexture cornerShadowBottomRight;
    public GUITexture cornerShadowBottomLeft;
    public GUITexture cornerShadowTopLeft;

    // Title text.
    public GUIText titleText;
    /// <summary>
    /// Copy of titleText that UpdatePositions places 2 px right of and 2 px below it on every
    /// layout pass.
    /// </summary>
    public GUIText titleTextShadow;

    // Title icon.
    public GUITexture titleIcon;

    // Left panel.
    public MassiveGuiBreadcrumbTrail breadcrumbTrail;
    /// <summary>
    /// Factory for every panel item: CreateItem(label, hex color, detail text, GameObject or null,
    /// category, owning hero or null). It also provides the select and up/down sounds, and the left
    /// panel's own background, borders and shadows that UpdatePositions lays out.
    /// </summary>
    public MassiveGuiPanelLeft leftPanel;

    // Right panel.
    public MassiveGuiPanelRight rightPanel;

    // Screen size.
    public int lastScreenWidth;
    public int lastScreenHeight;

    // Misc.
    public float lastTimeMovedUp;
    /// <summary>
    /// Both timestamps are in Time.realtimeSinceStartup seconds, so held-key repeat still works
    /// while timeScale is 0. After a fresh press the value is set 0.18 s ahead (delay 0.08 × 2.25).
    /// Holding the key then first repeats 0.26 s after the press, and every 0.08 s after that.
    /// </summary>
    public float lastTimeMovedDown;
    /// <summary>
    /// Owner of the menu, set by Init. Input bindings, sounds, settings, coins and inventory all go
    /// through it, and Update asks it for the player's input type every frame.
    /// </summary>
    public Hero hero;

    // Title textures.
    public Texture titleTextureInventory;
    /// <summary>
    /// Compared by reference in UpdatePositions against currentCategory.iconTexture, to choose how
    /// the title text and the icon are nudged for the Inventory, Shields and Weapons pages.
    /// </summary>
    public Texture titleTextureShields;
    public Texture titleTextureWeapons;
    public Texture axeTexture;
    public Texture defaultShieldTexture;
    public Texture darsonsShieldTexture;

    // Sliding.
    public SmoothStepHelperRealTime sshSlide;
    /// <summary>
    /// Set by SlideUp and cleared by Update once the slide timer is done. Update tests slidingUp
    /// before slidingDown, so a slide-down does not advance while this flag is set.
    /// </summary>
    public bool slidingUp = false;
    /// <summary>
    /// Set by SlideDown. When Update finishes this slide, it also hides any alert, restores the
    /// static movement triangles where they apply, and switches off the whole object.
    /// </summary>
    public bool slidingDown = false;

    // Inventory GUI.
    public MassiveGuiCategory shieldsCat;
    /// <summary>
    /// The five inventory categories are filled by the Update*Items methods. Each call destroys the
    /// category's panel items and creates them again from the hero's current gear.
    /// </summary>
    public MassiveGuiCategory weaponsCat;
    public MassiveGuiCategory outfitCat;
    public MassiveGuiCategory headgearCat;
    public MassiveGuiCategory potionsCat;
    /// <summary>
    /// Items on the Inventory page that open the categories above. The matching Update*Items
    /// methods reset their labels to the plain text on every rebuild.
    /// </summary>
    public MassiveGuiPanelItem weaponsPanelItem;
    public MassiveGuiPanelItem shieldsPanelItem;
    public MassiveGuiPanelItem outfitsPanelItem;
    public MassiveGuiPanelItem headgearPanelItem;

    // Display punishments GUI.
    public int slideDownFrameNumber;

    // Options GUI.
    public MassiveGuiPanelItem musicPanelItem;
    /// <summary>
    /// Matched by reference in Update. Left, Right and confirm on this item change the sound effect
    /// level instead of running an action, and UpdateActionsText shows a Left/Right hint for it.
    /// </summary>
    public MassiveGuiPanelItem soundEffectsPanelItem;

    // Character GUI.
    public MassiveGuiPanelItem traitsPanelItem;
    public MassiveGuiPanelItem statsPanelItem;

    // About GUI.
    public MassiveGuiPanelItem aboutPanelItem;

    // Max decals GUI.
    public MassiveGuiPanelItem decalLimitPanelItem;

    // Auto-equip & item comparison.
    public MassiveGuiCategory autoEquipCat;
    /// <summary>
    /// The Game Options entry that opens autoEquipCat, where the on/off switch and the comparison
    /// attributes are listed.
    /// </summary>
    public MassiveGuiPanelItem autoEquipPanelItem;

    // Controls.
    public MassiveGuiCategory inventoryCat;
    /// <summary>
    /// Created in Init before inputOptionsCat exists, and made its child once that category has
    /// been created.
    /// </summary>
    public MassiveGuiCategory playerInputSetupCat;
    /// <summary>
    /// Stays null on touch builds and whenever the IS_AMAZON_FIRE_TV tag is present, because Init
    /// creates it only outside those cases.
    /// </summary>
    public MassiveGuiPanelItem autoSelectControllerInputPanelItem;
    /// <summary>
    /// Created under the same conditions as autoSelectControllerInputPanelItem, so it can be null
    /// on the same builds.
    /// </summary>
    public MassiveGuiPanelItem upDownNavigatesWeaponWheelPanelItem;

    /// <summary>
    /// Set only when CreatePanelItemForEditControls runs in a scene with a KEYBOARD_COOP object.
    /// Each such run makes a new category and replaces the reference.
    /// </summary>
    public MassiveGuiCategory keyboardCoopControls_ChoosePlayerCat;

    // For quick switching to next/previous weapon item.
    public float timeLastPressedKeyDown;
    /// <summary>
    /// Minimum seconds between accepted Up or Down presses for input types other than Keyboard. Its
    /// value is not set in this class. With 0, every press is accepted.
    /// </summary>
    public float keyDownTimeLimit;

    // Touch input.
    public MassiveGuiCategory inputOptionsCat;
    /// <summary>
    /// The Device Type category. CreatePanelItemForEditControls links an item to it, so Init must
    /// have created it before that method runs.
    /// </summary>
    public MassiveGuiCategory inputTypeCat;

    // Other stuff.
    public bool editControlsItemHasBeenCreatedForMobile = false;

    // Are we using the Amazon TV version? If so we're not allowed to show video options.
    public bool AllowVideoOptionsOnMobile() {
        // Android qualifies unless it is Fire TV. iOS qualifies unless the mobile screen has been
        // halved.
        if ((GameObject.FindWithTag("IS_ANDROID") != null && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null) || (GameObject.FindWithTag("IS_IOS") != null && !ScreenSizeInfo.mobileScreenHasBeenHalved)) {
            return true;
        }
        // A scene with neither an IS_ANDROID nor an IS_IOS tag always ends here. Init tests the
        // IS_DESKTOP tag on its own before it falls back to this method.
        return false;
    }

    // Is the current screen's aspect ratio 4:3 or squarer?
    public static bool ScreenIsFourThree() {
        // Height divided by width, at 0.70 or more. 1024×768 gives 0.75 (true), and 1920×1080
        // gives 0.5625 (false).
        return ((float)Screen.height / (float)Screen.width) >= 0.70f;
    }

    // Update unread news count.
    public void UpdateUnreadNewsCount() {
        // Counts items whose read marker is missing. The marker key is the prefix plus
        // newsUpdateId, so two items with the same id share one marker and are read or unread
        // together.
        int unreadNewsCount = 0;
        if (newsCat.items.Count > 0) {
            foreach (MassiveGuiPanelItem panelItem in newsCat.items) {
                // A news item counts as read once a PlayerPrefs key with its id exists. With no
                // news items the label is left as it is.
                if (!PlayerPrefs.HasKey ("NewsUpdate_" + panelItem.newsUpdateId)) {
                    unreadNewsCount++;
                }
            }
            if (unreadNewsCount > 0) {
                // For example, three unread items give the label "Tips & Tricks... (3 new)" in the
                // highlight color. SetText takes the label and a hex color.
                newsPanelItem.SetText ("Tips & Tricks... (" + unreadNewsCount + " new)", "#ffea00");
            } else {
                // Once every item has its marker, the label goes back to the plain text in white.
                newsPanelItem.SetText ("Tips & Tricks...", "#ffffff");
            }
        }
    }

    // Slide up by 100%, over a period of ~0.3 seconds.
    public void SlideUp() {
        // Make savedGameLoadedOkay's UI element disappear.
        if (hero.ui.savedGameLoadedOkay.activeSelf) {
            // The saved-game notice is hidden whenever the menu opens, whether or not it has timed
            // out.
            hero.ui.savedGameLoadedOkay.SetActive (false);
        }

        // Tutorial: inventory has been shown.
        if (currentCategory == inventoryCat && hero.ui.tutorial.enabled && hero.ui.tutorial.position == TutorialPosition.INVENTORY) {
            // The flag is set only when the menu opens on the inventory category while an enabled
            // tutorial is at its inventory step. Opening any other category leaves it unchanged.
            hero.ui.tutorial.inventoryHasBeenShown = true;
        }

        // On touch builds an open button-position editor is closed. mobileButtonArea is null on
        // other builds, which skips both touch blocks here.
        if (hero.mobileButtonArea != null && hero.mobileButtonArea.mobileButtonPositionEditor.gameObject.activeSelf) {
            hero.mobileButtonArea.mobileButtonPositionEditor.gameObject.SetActive(false);
        }

        // Unity's object-to-bool conversion works as the null check. The static movement triangles
        // are hidden while the menu is up. Update turns them back on only after a finished
        // slide-down, and only in Static mode.
        if (hero.mobileButtonArea && hero.mobileButtonArea.movementArea.movementTrianglesStatic.gameObject.activeSelf) {
            hero.mobileButtonArea.movementArea.movementTrianglesStatic.gameObject.SetActive(false);
        }

        // Once this flag is set and the object is active, Update eases the y position upward,
        // starting on the next frame.
        slidingUp = true;
        // The menu starts fully below the screen before it is shown, so the first visible frame is
        // already at the start of the slide.
        Vector3 newPosition = transform.position;
        newPosition.y = -1f;
        transform.position = newPosition;
        // A new 0.3 s timer is made on every call, so a repeated SlideUp restarts the easing from
        // the beginning.
        sshSlide = SmoothStepHelperRealTime.CreateWithDuration(0.3f);
        // The object is inactive after a finished slide-down, which stops Update. Activating it
        // here lets the slide and the input handling run again.
        gameObject.SetActive(true);
        hero.ui.vm.PlaySoundEffect(slideUpSound);

        // Fade out 'Equipped: <item name>' text.
        if (hero.ui.heroEquipmentText.activeSelf && !hero.ui.heroEquipmentTextFadeOut.enabled) {
            // The fade starts only when the text is showing and not already fading, so opening the
            // menu again during a fade does not restart it.
            hero.ui.heroEquipmentTextFadeOut.FadeOut();
        }

        // Hide big room text.
        if (hero.ui.bigRoomText.gameObject.activeSelf && hero.ui.bigRoomText.isShowing) {
            hero.ui.bigRoomText.Hide();
        }

        if (hero.mobileButtonArea != null) {
            // On touch builds the pause label shows while the menu is open. SlideDown hides it
            // again.
            hero.mobileButtonArea.pauseText.gameObject.SetActive(true);
        }
    }

    // Slide down by 100%, over a period of ~0.3 seconds.
    public void SlideDown() {
        // The position is not reset here. Update eases y from 0 to -1 with the new timer and then
        // switches the object off.
        slidingDown = true;
        sshSlide = SmoothStepHelperRealTime.CreateWithDuration(0.3f);
        hero.ui.vm.PlaySoundEffect(slideDownSound);
        // The frame the slide-down began is recorded, so it can be compared with later frames.
        slideDownFrameNumber = Time.frameCount;

        if (hero.mobileButtonArea != null) {
            // On touch builds the equipment text is refreshed with a false argument as the menu
            // closes, and the pause label is hidden.
            hero.inventory.UpdateEquipmentText(false);
            hero.mobileButtonArea.pauseText.gameObject.SetActive(false);
        }
    }

    /// <summary>
    /// Adds the edit-controls entries to inputOptionsCat, so inputOptionsCat and inputTypeCat must
    /// already exist. In a KEYBOARD_COOP scene it builds a player-choice category with one item per
    /// hero. Otherwise it adds a Device Type item on desktop and one Edit Controls item for the
    /// menu's own hero. Each call creates new items and categories, so two calls list the entries
    /// twice.
    /// </summary>
    public void CreatePanelItemForEditControls() {
        // Co-op: create menu for choosing a player to edit.
        if (GameObject.FindWithTag("KEYBOARD_COOP") != null) {
            // The player list gets its own category. No parentCategory is set for it here, so
            // ReturnToParentMenu from it needs one assigned elsewhere.
            keyboardCoopControls_ChoosePlayerCat = CreateCategory("Controls", "Controls");

            // This entry has no action. Confirming it only opens the player list through
            // categoryToActivate, which is set two lines below.
            MassiveGuiPanelItem editControlsForAllPlayersPanelItem = leftPanel.CreateItem("Edit Controls...", "#ffffff", "Edit the keyboard mappings for a player.", null, inputOptionsCat, null);
            editControlsForAllPlayersPanelItem.actionText = "Choose a player...";
            editControlsForAllPlayersPanelItem.mobileActionText = "Choose a Player";
            editControlsForAllPlayersPanelItem.categoryToActivate = keyboardCoopControls_ChoosePlayerCat;

            foreach (Hero coopHero in hero.ui.gameInfo.heroes) {
                // Player numbers are 1-based list positions. For example, the third hero is Player
                // 3.
                int playerIndex = hero.ui.gameInfo.heroes.IndexOf(coopHero) + 1;
                // Labels use the 1-based number: the second hero gets "Edit Controls for Player
                // 2..." and the matching detail text.
                MassiveGuiPanelItem editControlsPanelItem = leftPanel.CreateItem("Edit Controls for Player " + playerIndex + "...", "#ffffff", "Edit the keyboard mappings for Player " + playerIndex + ".", null, keyboardCoopControls_ChoosePlayerCat, null);
                editControlsPanelItem.actionText = "Edit controls for Player " + playerIndex;
                editControlsPanelItem.mobileActionText = "Edit Controls";
                editControlsPanelItem.action = MassiveGuiPanelItemAction.EditControlsForKeyboardCoopPlayer;
                // Each item keeps its own hero, so the EditControlsForKeyboardCoopPlayer action
                // opens that player's bindings rather than those of the hero who owns the menu.
                editControlsPanelItem.keyboardCoopHero = coopHero;
            }
        }
        // Singleplayer: either go to control type choice, or edit control mappings.
        else {
            if (GameObject.FindWithTag("IS_DESKTOP") != null) {
                // The detail text lists the three choices that inputTypeCat offers. The item
                // itself has no action and only opens that category.
                MassiveGuiPanelItem deviceTypeItem = leftPanel.CreateItem("Device Type...", "#ffffff", "Choose between:\n • Keyboard and mouse\n • Xbox gamepad\n • PlayStation gamepad", null, inputOptionsCat, null);
                deviceTypeItem.actionText = "Choose device type";
                deviceTypeItem.mobileActionText = "Choose Device Type";
                deviceTypeItem.categoryToActivate = inputTypeCat;
            }

            string editControlsDescription = null;
            // Only the detail text depends on the platform tag. The item and its EditControls
            // action are the same either way.
            if (GameObject.FindWithTag("IS_AMAZON_FIRE_TV") != null) {
                editControlsDescription = "Edit your Fire Game Controller's button actions.";
            }
            else {
                editControlsDescription = "Edit your key bindings or gamepad button actions.";
            }
            MassiveGuiPanelItem editControlsPanelItem = leftPanel.CreateItem("Edit Controls...", "#ffffff", editControlsDescription, null, inputOptionsCat, null);
            // EditControls opens the bindings of the menu's own hero and slides the menu down.
            editControlsPanelItem.action = MassiveGuiPanelItemAction.EditControls;
            editControlsPanelItem.actionText = "Edit controls";
            editControlsPanelItem.mobileActionText = "Edit Controls";
        }
    }

    /// <summary>
    /// Builds the menu tree for newHero in a fixed order. Items are often made before the category
    /// they open, and their categoryToActivate is patched once the target exists. Platform tags and
    /// hero.mobileButtonArea decide which items exist, so several fields stay null on some builds.
    /// Every run creates new categories and items.
    /// </summary>
    public void Init(Hero newHero) {
        // Set first, because nearly every branch below reads hero.mobileButtonArea or hero.ui.
        hero = newHero;

        // =================================================================================================
        // Challenges.
        challengesCat = CreateCategory("Challenges", "Samuel, Keeper of Challenges");

        // One Start Challenge item per challenge, in the manager's order. Each item keeps its
        // Challenge, so the action can make that challenge current before the level reload.
        ChallengeManager challengeManager = ChallengeManager.Get();
        foreach (Challenge challenge in challengeManager.challenges) {
            MassiveGuiPanelItem challengePanelItem = leftPanel.CreateItem(challenge.title, challenge.titleHexColor, challenge.description, null, challengesCat, null);
            challengePanelItem.action = MassiveGuiPanelItemAction.StartChallenge;
            challengePanelItem.challenge = challenge;
            challengePanelItem.actionText = "Start challenge";
            challengePanelItem.mobileActionText = "Start Challenge";
        }


        // =================================================================================================
        // Main menu (shown at start of game).
        mainCat = CreateCategory("Tallowmere", "Main Menu");

        // Its categoryToActivate is assigned near the end of Init, after optionsCat has been
        // created.
        MassiveGuiPanelItem optionsPanelItem = leftPanel.CreateItem("Options...", "#ffffff", "Adjust your game's preferences.", null, mainCat, null);
        optionsPanelItem.actionText = "Edit game options";
        optionsPanelItem.mobileActionText = "Edit Game Options";

        MassiveGuiPanelItem highScoresPanelItem = leftPanel.CreateItem("High Scores", "#ffffff", "View the stats of your best runs.", null, mainCat, null);
        // ShowHighScores passes the hero's kittensSacrificed and the hero to the high scores
        // screen, then slides the menu down.
        highScoresPanelItem.action = MassiveGuiPanelItemAction.ShowHighScores;
        highScoresPanelItem.actionText = "View high scores";
        highScoresPanelItem.mobileActionText = "View High Scores";

        // The local achievements page exists only when an object with this tag is in the scene.
        // Without it, neither the category nor its entry is made.
        GameObject localAchievementManagerGo = GameObject.FindWithTag("LOCAL_ACHIEVEMENT_MANAGER");
        if (localAchievementManagerGo != null) {
            LocalAchievementManager localAchievementManager = localAchievementManagerGo.GetComponent<LocalAchievementManager>();

            MassiveGuiCategory achievementsCat = CreateCategory("Achievements", "Achievements");
            achievementsCat.parentCategory = mainCat;
            // This entry opens achievementsCat. The items in that category have no action and only
            // show their detail text.
            MassiveGuiPanelItem achievementsPanelItem = leftPanel.CreateItem("Achievements", "#ffffff", "View your local achievements.", null, mainCat, null);
            achievementsPanelItem.actionText = "View achievements";
            achievementsPanelItem.mobileActionText = "View Achievements";
            achievementsPanelItem.categoryToActivate = achievementsCat;

            foreach (LocalAchievement achievement in localAchievementManager.achievements) {
                // Each entry gets a placeholder detail text and records its index in the manager's
                // list. IndexOf returns the first equal entry, so the stored index is the
                // achievement's first position in that list.
                MassiveGuiPanelItem achievementInfoPanelItem = leftPanel.CreateItem(achievement.title, "#ffffff", "%ACHIEVEMENT%", null, achievementsCat, null);
                achievementInfoPanelItem.localAchievementIndex = localAchievementManager.achievements.IndexOf(achievement);
            }
        }

        MassiveGuiPanelItem tutorialPanelItem = leftPanel.CreateItem("Tutorial", "#ffffff", "Display the tutorial text (game will not be interrupted).", null, mainCat, null);
        tutorialPanelItem.actionText = "Display tutorial";
        tutorialPanelItem.mobileActionText = "Display Tutorial";
        // ShowTutorial sets the time scale to 1, starts the tutorial, moves the selection back to
        // the first item and slides the menu down.
        tutorialPanelItem.action = MassiveGuiPanelItemAction.ShowTutorial;

        // iOS leaderboards and achievements.
        MassiveGuiPanelItem leaderboardsPanelItem = null;
        // Touch builds that are not Android get the Game Center leaderboard action. Otherwise a
        // present steamManager gives the Steam action. With neither, no Leaderboards item is made.
        if (hero.mobileButtonArea != null && GameObject.FindWithTag("IS_ANDROID") == null) {
            leaderboardsPanelItem = leftPanel.CreateItem("Leaderboards", "#ffffff", "Display the Tallowmere Game Center Leaderboards.", null, mainCat, null);
            leaderboardsPanelItem.actionText = "Show leaderboards";
	        leaderboardsPanelItem.mobileActionText = "Show Leaderboards";
            leaderboardsPanelItem.action = MassiveGuiPanelItemAction.ShowIosLeaderboards;
        }
        else if (hero.ui.steamManager != null) {
            leaderboardsPanelItem = leftPanel.CreateItem("Leaderboards", "#ffffff", "Display the Tallowmere Steam Leaderboards.", null, mainCat, null);
            leaderboardsPanelItem.actionText = "Show leaderboards";
            leaderboardsPanelItem.mobileActionText = "Show Leaderboards";
            leaderboardsPanelItem.action = MassiveGuiPanelItemAction.ShowSteamLeaderboards;
        }

        // Uses the same test as the Game Center leaderboard item above, so the two items always
        // appear together.
        if (hero.mobileButtonArea != null && GameObject.FindWithTag("IS_ANDROID") == null) {
            MassiveGuiPanelItem achievementsPanelItem = leftPanel.CreateItem("Achievements", "#ffffff", "Display your Tallowmere Game Center Achievements.", null, mainCat, null);
            achievementsPanelItem.actionText = "Show achievements";
            achievementsPanelItem.mobileActionText = "Show Achievements";
            achievementsPanelItem.action = MassiveGuiPanelItemAction.ShowIosAchievements;
        }


        // =================================================================================================
        // Tips & Tricks; it'll test your luck.
        newsCat = CreateCategory("Tips & Tricks", "Tips & Tricks");
        newsCat.parentCategory = mainCat;

        // The label set here is the plain form. UpdateUnreadNewsCount replaces it later with the
        // unread count and color.
        newsPanelItem = leftPanel.CreateItem("Tips & Tricks...", "#ffffff", "View gameplay tips and tricks as told from the overworld.", null, mainCat, null);
        newsPanelItem.actionText = "View tips and tricks";
        newsPanelItem.mobileActionText = "View Tips & Tricks";
        newsPanelItem.categoryToActivate = newsCat;

        // Instantiate and initialize newsParser (where news information is stored) if necessary.
        if (newsParser == null) {
            GameObject newsParserGo = GameObject.FindGameObjectWithTag("NewsParser");
            if (newsParserGo != null) {
                newsParser = newsParserGo.GetComponent<NewsParser>();
            }
            else {
                newsParser = MonoBehaviour.Instantiate(hero.ui.prefabMaster.newsParser).GetComponent<NewsParser>();
            }
            newsParser.Init(hero);
        }


        // =================================================================================================
        // Tallowmere.
        int thisVersion = hero.levelCreator.versionChecker.thisVersion;
        string dateText = hero.levelCreator.versionChecker.dateText;

        string tallowmereData = "<size=24>Tallowmere</size>\n   <size=16>Version " + thisVersion + hero.levelCreator.versionChecker.subPoint + "\n   Created by Alex Porter\n   Built on " + dateText + "\n   www.game-site.example</size>";
        // About has neither an action nor a target category. Its detail text is its only content.
        aboutPanelItem = leftPanel.CreateItem("About", "#ffffff", tallowmereData, null, mainCat, null);

        // This item only gives information. It is made on touch builds and when
        // ThisPlatform.IsWiiU is true, and it has no action.
        if (hero.mobileButtonArea != null || ThisPlatform.IsWiiU) {
            string saveData = "Your game is automatically saved when you reach a new room.";

            leftPanel.CreateItem("Save Game", "#ffffff", "Saving and loading is handled automatically:\n\n • " + saveData + "\n\n • Your save file is loaded whenever Tallowmere starts.\n\n • Your save file will be deleted if you die.", null, mainCat, null);
        }

        // categoryToActivate is set further down, once newGameCat has been created.
        MassiveGuiPanelItem createNewGamePanelItem = leftPanel.CreateItem("New Game...", "#ffffff", "Select which game mode you'd like to start.", null, mainCat, null);
        createNewGamePanelItem.actionText = "Choose a game type";
        createNewGamePanelItem.mobileActionText = "Choose Game Type";

        // Exit is offered only in scenes with the IS_DESKTOP or IS_ANDROID tag. The Fire TV tag is
        // tested before the Android one, so a scene with both tags gets the Fire TV wording.
        if (GameObject.FindWithTag("IS_DESKTOP") != null || GameObject.FindWithTag("IS_ANDROID") != null) {
            string platform = null;
            if (GameObject.FindWithTag("IS_AMAZON_FIRE_TV") != null) {
                platform = "Amazon Fire TV";
            }
            else if (GameObject.FindWithTag("IS_ANDROID") != null) {
                platform = "Android environment";
            }
            else {
                platform = "desktop";
            }
            MassiveGuiPanelItem exitGameItem = leftPanel.CreateItem("Exit Tallowmere", "#ffffff", "Exit the dungeons and return to your " + platform + ".\n\nNote - saving and loading is handled automatically:\n\n • Your game is automatically saved every time you reach a new room.\n\n • Your save file will be loaded the next time you play.\n\n • Your save file will be deleted if you die.", null, mainCat, null);
            // ExitGame covers the screen with the black overlay and quits shortly after the
            // overlay's duration.
            exitGameItem.action = MassiveGuiPanelItemAction.ExitGame;
            exitGameItem.actionText = "Exit Tallowmere";
            exitGameItem.mobileActionText = "Exit Tallowmere";
        }

        // mainCat is made current once all its items exist, and before the later categories are
        // built.
        mainCat.SetAsCurrentCategory();


        // =================================================================================================
        // New game.
        newGameCat = CreateCategory("New Game", "New Game");
        newGameCat.parentCategory = mainCat;

        // This item was created earlier, but its target can only be set now that newGameCat
        // exists.
        createNewGamePanelItem.categoryToActivate = newGameCat;
        // Always present. Its CreateNewGame action removes any co-op marker and NewGameInfo
        // object, deletes the one-hero save, and restarts through the level creator.
        MassiveGuiPanelItem createSingleplayerGameItem = leftPanel.CreateItem("Start Singleplayer Game", "#ffffff", "Create a game for one player.", null, newGameCat, null);
        createSingleplayerGameItem.actionText = "Create singleplayer game";
        createSingleplayerGameItem.mobileActionText = "Create Singleplayer Game";
        createSingleplayerGameItem.action = MassiveGuiPanelItemAction.CreateNewGame;
        // The gamepad co-op item exists on desktop or when ThisPlatform.IsWiiU is true. The
        // keyboard co-op item inside exists on desktop only.
        if (GameObject.FindWithTag("IS_DESKTOP") != null || ThisPlatform.IsWiiU) {
            string hasAtLeastOneGamepad = "Create a local game for two, three, or four players.\n\nNote:\n • At least one gamepad/controller is required.\n • One person can use a keyboard if needed.\n • You'll share the same screen.";
            MassiveGuiPanelItem createLocalCoopGameItem = leftPanel.CreateItem("Start Local Co-op Game", "#ffffff", hasAtLeastOneGamepad, null, newGameCat, null);
            createLocalCoopGameItem.actionText = "Create local co-op game";
            createLocalCoopGameItem.mobileActionText = "Create Local Co-op Game";
            // CreateNewLocalCoopGame removes any KEYBOARD_COOP marker, sets loadLocalCoopScene and
            // starts the new game, which loads the co-op setup scene.
            createLocalCoopGameItem.action = MassiveGuiPanelItemAction.CreateNewLocalCoopGame;

            if (!ThisPlatform.IsWiiU) {
                string keyboardOnly = "Create a local game for two, three, or four players.\n\nNote:\n • KEYBOARD INPUT ONLY.\n • You'll share the same screen.\n • Each player will need to edit their controls.";
                MassiveGuiPanelItem createKeyboardCoopGameItem = leftPanel.CreateItem("Start Keyboard Co-op Game", "#ffffff", keyboardOnly, null, newGameCat, null);
                createKeyboardCoopGameItem.actionText = "Create keyboard co-op game";
                createKeyboardCoopGameItem.mobileActionText = "Create Keyboard Co-op Game";
                // CreateNewKeyboardCoopGame leaves a persistent KEYBOARD_COOP marker before
                // loading the same setup scene. The next Init finds the marker and builds the
                // per-player control items.
                createKeyboardCoopGameItem.action = MassiveGuiPanelItemAction.CreateNewKeyboardCoopGame;
            }
        }


        // =================================================================================================
        // Input select.
        inputTypeCat = CreateCategory("Device Type", "Device Type");

        string epicGamerMessage = string.Empty;

        // The three device items write this hero's entry in PlayerInputTypes. The two gamepad
        // items are refused with an alert when InControl reports no device.
        MassiveGuiPanelItem keyboardInputPanelItem = leftPanel.CreateItem("Keyboard & Mouse", "#ffffff", "Use a keyboard and mouse to control your player.", null, inputTypeCat, null);
        keyboardInputPanelItem.action = MassiveGuiPanelItemAction.UseKeyboard;
        keyboardInputPanelItem.actionText = "Use keyboard & mouse";
        keyboardInputPanelItem.mobileActionText = "Use Keyboard & Mouse";

        MassiveGuiPanelItem xboxInputPanelItem = leftPanel.CreateItem("Xbox Gamepad", "#ffffff", "Use an Xbox-like gamepad to control your player." + epicGamerMessage, null, inputTypeCat, null);
        xboxInputPanelItem.action = MassiveGuiPanelItemAction.UseXboxGamepad;
        xboxInputPanelItem.actionText = "Use Xbox gamepad";
        xboxInputPanelItem.mobileActionText = "Use Xbox Gamepad";

        MassiveGuiPanelItem playstationInputPanelItem = leftPanel.CreateItem("PlayStation Gamepad", "#ffffff", "Use a PlayStation-like gamepad to control your player." + epicGamerMessage, null, inputTypeCat, null);
        playstationInputPanelItem.action = MassiveGuiPanelItemAction.UsePlayStationGamepad;
        playstationInputPanelItem.actionText = "Use PlayStation gamepad";
        playstationInputPanelItem.mobileActionText = "Use PlayStation Gamepad";


        // =================================================================================================
        // Options.
        MassiveGuiCategory optionsCat = CreateCategory("Options", "Options");
        // optionsCat is the parent of the video, audio, input and game categories created below,
        // and its own parent is mainCat.
        optionsCat.parentCategory = mainCat;

        // Video options.
        MassiveGuiCategory videoOptionsCat = null;
        // videoOptionsCat stays null unless this test passes. Every later block that adds to it
        // tests IS_DESKTOP or AllowVideoOptionsOnMobile, so it is never used as a parent while it
        // is null.
        if (GameObject.FindWithTag("IS_DESKTOP") != null || AllowVideoOptionsOnMobile()) {
            // Video options.
            videoOptionsCat = CreateCategory("Video Options", "Video");
            videoOptionsCat.parentCategory = optionsCat;
            MassiveGuiPanelItem videoOptionsPanelItem = leftPanel.CreateItem("Video Options...", "#ffffff", "Edit the video options.", null, optionsCat, null);
            videoOptionsPanelItem.categoryToActivate = videoOptionsCat;
            videoOptionsPanelItem.actionText = "Video options...";
            videoOptionsPanelItem.mobileActionText = "Video Options...";
        }

        // Audio options.
        MassiveGuiCategory audioOptionsCat = CreateCategory("Audio Options", "Audio");
        // Audio options exist on every build. The two volume items are added to this category
        // later in Init.
        audioOptionsCat.parentCategory = optionsCat;
        MassiveGuiPanelItem audioOptionsPanelItem = leftPanel.CreateItem("Audio Options...", "#ffffff", "Edit the audio options.", null, optionsCat, null);
        audioOptionsPanelItem.categoryToActivate = audioOptionsCat;
        audioOptionsPanelItem.actionText = "Audio options...";
        audioOptionsPanelItem.mobileActionText = "Audio Options...";

        // Character controls/input options.
        inputOptionsCat = CreateCategory("Input Options", "Input");
        // inputOptionsCat has to exist before CreatePanelItemForEditControls runs and before
        // inputTypeCat is made its child, both further down.
        inputOptionsCat.parentCategory = optionsCat;
        MassiveGuiPanelItem inputOptionsPanelItem = leftPanel.CreateItem("Input Options...", "#ffffff", "Edit the input options.", null, optionsCat, null);
        inputOptionsPanelItem.categoryToActivate = inputOptionsCat;
        inputOptionsPanelItem.actionText = "Input options...";
        inputOptionsPanelItem.mobileActionText = "Input Options...";

        // Game options.
        MassiveGuiCategory gameOptionsCat = CreateCategory("Game Options", "Game");
        gameOptionsCat.parentCategory = optionsCat;
        MassiveGuiPanelItem gameOptionsPanelItem = leftPanel.CreateItem("Game Options...", "#ffffff", "Edit the game options.", null, optionsCat, null);
        gameOptionsPanelItem.categoryToActivate = gameOptionsCat;
        gameOptionsPanelItem.actionText = "Game options...";
        gameOptionsPanelItem.mobileActionText = "Game Options...";

        // Input options.
        if (hero.mobileButtonArea != null) {
            // Items for touch builds only. ChangeMobileMovementType swaps the saved type between
            // Slider and Static and tells MobileMovementArea.Global, if there is one.
            MassiveGuiPanelItem changeMobileMovementTypePanelItem = leftPanel.CreateItem("Movement type:", "#ffffff", "Change your movement input type.\n\nSLIDER (default): Use an adaptive movement slider.\n\nSTATIC: Use static movement buttons.", null, inputOptionsCat, null);
            changeMobileMovementTypePanelItem.actionText = "Change movement type";
            changeMobileMovementTypePanelItem.mobileActionText = "Change Movement Type";
            changeMobileMovementTypePanelItem.action = MassiveGuiPanelItemAction.ChangeMobileMovementType;

            MassiveGuiPanelItem repositionMobileButtonsPanelItem = leftPanel.CreateItem("Button Positions...", "#ffffff", "Reposition the Interact, Shield, Attack, Jump, and Static Movement buttons.", null, inputOptionsCat, null);
            repositionMobileButtonsPanelItem.actionText = "Button positions...";
            repositionMobileButtonsPanelItem.mobileActionText = "Edit Button Positions";
            // RepositionMobileButtons switches to touch input, opens the button position editor
            // and slides the menu down, so the editor is not covered.
            repositionMobileButtonsPanelItem.action = MassiveGuiPanelItemAction.RepositionMobileButtons;
        }

        // inputTypeCat was created before inputOptionsCat, so its parent is set here.
        inputTypeCat.parentCategory = inputOptionsCat;

        // On mobile the edit-controls item is not created during Init.
        if (hero.mobileButtonArea == null) {
            CreatePanelItemForEditControls();
        }


        // =================================================================================================
        // Sound effect volume.
        musicPanelItem = leftPanel.CreateItem("Music Volume", "#ffffff", "Adjust the Music volume.", null, audioOptionsCat, null);
        soundEffectsPanelItem = leftPanel.CreateItem("Sound Effect Volume", "#ffffff", "Adjust the Sound Effect volume.", null, audioOptionsCat, null);
        musicPanelItem.actionText = "Adjust Music volume";
        musicPanelItem.mobileActionText = "Adjust Music Volume";
        soundEffectsPanelItem.actionText = "Adjust Sfx volume";
        soundEffectsPanelItem.mobileActionText = "Adjust Sfx Volume";


        // =================================================================================================
        // Video options.
        if (GameObject.FindWithTag("IS_DESKTOP")) {
            // Resolution options.
            MassiveGuiPanelItem resolutionsParentItem = leftPanel.CreateItem("Screen Resolution...", "#ffffff", "Adjust the screen resolution.", null, videoOptionsCat, null);
            resolutionsParentItem.actionText = "View resolutions";
            resolutionsParentItem.mobileActionText = "View Resolutions";

            MassiveGuiPanelItem toggleFullScreenPanelItem = leftPanel.CreateItem("Toggle Fullscreen", "#ffffff", "Switch between Fullscreen and Windowed mode.", null, videoOptionsCat, null);
            // Flips Screen.fullScreen on confirm. No preference is saved and the resolution is
            // kept.
            toggleFullScreenPanelItem.action = MassiveGuiPanelItemAction.ToggleFullScreen;
            toggleFullScreenPanelItem.actionText = "Toggle Fullscreen";
            toggleFullScreenPanelItem.mobileActionText = "Toggle Fullscreen";

            // The category is created after its parent item, and the link to it is made right
            // after.
            MassiveGuiCategory resCategory = CreateCategory("Screen Resolution", "Screen Resolution");
            resCategory.parentCategory = videoOptionsCat;
            resolutionsParentItem.categoryToActivate = resCategory;

            // One item for each mode in Screen.resolutions whose ratio is allowed, in the order
            // Unity reports them. For example, a 1920 × 1080 mode at 60 Hz that the helper reports
            // as 16:9 is listed as "1920 × 1080  (16:9, 60 Hz)".
            foreach (Resolution resolution in Screen.resolutions) {
                string aspectRatio = MassiveGuiPanelItem.GetAspectRatioFromResolution(resolution);
                // Only these aspect ratios are listed. Resolutions with any other ratio are
                // skipped.
                if (aspectRatio == "4:3" || aspectRatio == "16:9" || aspectRatio == "16:10" || aspectRatio == "5:4" || aspectRatio == "3:2") {
                    string resolutionString = "" + resolution.width + " × " + resolution.height + "  (" + aspectRatio;
                    // A refresh rate of 0 means it is unknown, so it is not shown.
                    if (resolution.refreshRate > 0) {
                        resolutionString = resolutionString + ", " + resolution.refreshRate + " Hz";
                    }
                    resolutionString = resolutionString + ")";

                    MassiveGuiPanelItem resolutionPanelItem = leftPanel.CreateItem(resolutionString, "#ffffff", "Change screen resolution to " + resolutionString + ".", null, resCategory, null);
                    resolutionPanelItem.action = MassiveGuiPanelItemAction.SetResolution;
                    resolutionPanelItem.actionText = "Change resolution";
                    resolutionPanelItem.mobileActionText = "Change Resolution";
                    // The whole Resolution is stored, so the SetResolution action can pass its
                    // width, height and refresh rate, keeping the current full-screen state.
                    resolutionPanelItem.resolution = resolution;
                    resolutionPanelItem.resolutionString = resolutionString;
                }
            }
        }
        else if (AllowVideoOptionsOnMobile()) {
            // Mobile builds list sizes computed from the device maximum rather than from
            // Screen.resolutions.
            MassiveGuiPanelItem resolutionsParentItem = leftPanel.CreateItem("Text/Screen Size...", "#ffffff", "Adjust the screen resolution. This will change the text size.", null, videoOptionsCat, null);
            resolutionsParentItem.actionText = "Adjust the text/screen size";
            resolutionsParentItem.mobileActionText = "Adjust Text/Screen Size";

            MassiveGuiCategory resCategory = CreateCategory("Screen Resolution", "Screen Resolution");
            resCategory.parentCategory = videoOptionsCat;
            resolutionsParentItem.categoryToActivate = resCategory;

            List<Vector2> resolutionList = new List<Vector2>();
            // The sizes are scaled from ScreenSizeInfo's maximum, not from the current
            // Screen.width and Screen.height.
            int maxWidth = ScreenSizeInfo.mobileScreenMaxWidth;
            int maxHeight = ScreenSizeInfo.mobileScreenMaxHeight;

            Debug.Log("Mobile max res: " + ScreenSizeInfo.mobileScreenMaxWidth + " x " + ScreenSizeInfo.mobileScreenMaxHeight);

            // The maximum size is always listed first, even when its height is under the limit
            // used in the loop.
            resolutionList.Add(new Vector2(maxWidth, maxHeight));
            // Mobile sizes are the maximum size, then 90% down to 10%, stopping at the first step
            // whose height is under 700 (4:3 or squarer) or 500. For example, 2048×1536 lists 100%
            // and 90% through 50% (768), and stops at 40% (614).
            for (int i = 9; i >= 1; i--) {
                float scale = i * 0.1f;
                // The limit is 700 on 4:3 or squarer screens and 500 on wider ones, so for the
                // same height a 4:3 screen stops at an earlier step.
                float limit = ScreenIsFourThree() ? 700 : 500;
                if (maxHeight * scale < limit) {
                    break;
                }
                // The sizes stay floats here. For example, 2048 × 1536 at 0.9 gives about 1843.2 ×
                // 1382.4, which is rounded only when labelled and when applied.
                resolutionList.Add(new Vector2(maxWidth * scale, maxHeight * scale));
            }

            int counter = 0;
            foreach (Vector2 resolution in resolutionList) {
                // For example, 1843.2 × 1382.4 becomes the label "1843 × 1382". The refresh rate
                // is not part of mobile labels.
                string resolutionString = "" + Mathf.RoundToInt(resolution.x) + " × " + Mathf.RoundToInt(resolution.y);
                MassiveGuiPanelItem resolutionPanelItem = leftPanel.CreateItem(resolutionString, "#ffffff", "Change screen resolution to " + resolutionString + ".", null, resCategory, null);
                resolutionPanelItem.action = MassiveGuiPanelItemAction.SetResolution;
                resolutionPanelItem.actionText = "Change resolution";
                resolutionPanelItem.mobileActionText = "Change Resolution";
                // The flag makes the SetResolution action use mobileScreenSize, apply it
                // full-screen, and save the rounded width and height in PlayerPrefs.
                resolutionPanelItem.useMobileScreenSize = true;
                resolutionPanelItem.mobileScreenSize = resolution;
                counter++;
            }
        }

        // Target framerate options.
        if (GameObject.FindWithTag("IS_DESKTOP")) {
            // Target framerate exists on desktop only. Its category hangs under videoOptionsCat,
            // which always exists on desktop.
            MassiveGuiCategory targetFpsCat = CreateCategory("Target Framerate", "Target Framerate");
            targetFpsCat.parentCategory = videoOptionsCat;
            MassiveGuiPanelItem targetFpsPanelItem = leftPanel.CreateItem("Target Framerate...", "#ffffff", "Set the target framerate.", null, videoOptionsCat, null);
            targetFpsPanelItem.actionText = "Set target framerate...";
            targetFpsPanelItem.mobileActionText = "Set Target Framerate...";
            targetFpsPanelItem.categoryToActivate = targetFpsCat;

            // Confirming calls FpsManager.SetTargetFps(60). The Maximum FPS item below passes -1
            // instead.
            MassiveGuiPanelItem targetFpsSixtyPanelItem = leftPanel.CreateItem("60 FPS", "#ffffff", "Set the target framerate to 60 frames per second.", null, targetFpsCat, null);
            targetFpsSixtyPanelItem.action = MassiveGuiPanelItemAction.SetTargetFps_Sixty;
            targetFpsSixtyPanelItem.actionText = "Set target framerate";
            targetFpsSixtyPanelItem.mobileActionText = "Set Target Framerate";

            MassiveGuiPanelItem targetFpsNegativeOnePanelItem = leftPanel.CreateItem("Maximum FPS", "#ffffff", "Set the target framerate to the maximum amount of frames per second your device can produce.", null, targetFpsCat, null);
            targetFpsNegativeOnePanelItem.action = MassiveGuiPanelItemAction.SetTargetFps_NegativeOne;
            targetFpsNegativeOnePanelItem.actionText = "Set target framerate";
            targetFpsNegativeOnePanelItem.mobileActionText = "Set Target Framerate";

            // ToggleFpsCounter is carried out by FpsManager.Global. The menu only plays the select
            // sound.
            MassiveGuiPanelItem fpsCounterPanelItem = leftPanel.CreateItem("Show Framerate", "#ffffff", "Show or hide the framerate counter.", null, videoOptionsCat, null);
            fpsCounterPanelItem.action = MassiveGuiPanelItemAction.ToggleFpsCounter;
            fpsCounterPanelItem.actionText = "Toggle framerate counter";
            fpsCounterPanelItem.mobileActionText = "Toggle Framerate Counter";
        }

        // Anti-aliasing options.
        if (GameObject.FindWithTag("IS_DESKTOP")) {
            MassiveGuiCategory antiAliasingCat = CreateCategory("Anti-aliasing", "Anti-aliasing");
            antiAliasingCat.parentCategory = videoOptionsCat;

            MassiveGuiPanelItem antiAliasingPanelItem = leftPanel.CreateItem("Anti-aliasing...", "#ffffff", "Set the anti-aliasing amount.", null, videoOptionsCat, null);
            antiAliasingPanelItem.categoryToActivate = antiAliasingCat;
            antiAliasingPanelItem.actionText = "Set anti-aliasing...";
            antiAliasingPanelItem.mobileActionText = "Set Anti-aliasing...";

            // The four levels 0, 2, 4 and 8 are kept in antiAliasingAmount. On confirm they are
            // written straight to QualitySettings.antiAliasing and to the AntiAliasingAmount pref.
            MassiveGuiPanelItem aa0xPanelItem = leftPanel.CreateItem("0x Anti-aliasing", "#ffffff", "Use 0x anti-aliasing.", null, antiAliasingCat, null);
            aa0xPanelItem.action = MassiveGuiPanelItemAction.SetAntiAliasing;
            aa0xPanelItem.antiAliasingAmount = 0;
            aa0xPanelItem.actionText = "Use 0x anti-aliasing";
            aa0xPanelItem.mobileActionText = "Use 0x Anti-aliasing";

            MassiveGuiPanelItem aa2xPanelItem = leftPanel.CreateItem("2x Anti-aliasing", "#ffffff", "Use 2x anti-aliasing.", null, antiAliasingCat, null);
            aa2xPanelItem.action = MassiveGuiPanelItemAction.SetAntiAliasing;
            aa2xPanelItem.antiAliasingAmount = 2;
            aa2xPanelItem.actionText = "Use 2x anti-aliasing";
            aa2xPanelItem.mobileActionText = "Use 2x Anti-aliasing";

            MassiveGuiPanelItem aa4xPanelItem = leftPanel.CreateItem("4x Anti-aliasing", "#ffffff", "Use 4x anti-aliasing.", null, antiAliasingCat, null);
            aa4xPanelItem.action = MassiveGuiPanelItemAction.SetAntiAliasing;
            aa4xPanelItem.antiAliasingAmount = 4;
            aa4xPanelItem.actionText = "Use 4x anti-aliasing";
            aa4xPanelItem.mobileActionText = "Use 4x Anti-aliasing";

            MassiveGuiPanelItem aa8xPanelItem = leftPanel.CreateItem("8x Anti-aliasing", "#ffffff", "Use 8x anti-aliasing.", null, antiAliasingCat, null);
            aa8xPanelItem.action = MassiveGuiPanelItemAction.SetAntiAliasing;
            aa8xPanelItem.antiAliasingAmount = 8;
            aa8xPanelItem.actionText = "Use 8x anti-aliasing";
            aa8xPanelItem.mobileActionText = "Use 8x Anti-aliasing";
        }

        // This item has no action. Update matches it by reference and changes the
        // DecalLimitNotches pref in notches worth 50 decals each.
        decalLimitPanelItem = leftPanel.CreateItem("Decals & Body Parts", "#ffffff", "Adjust max decals and body parts.", null, gameOptionsCat, null);
        decalLimitPanelItem.actionText = "Adjust decal limit";
        decalLimitPanelItem.mobileActionText = "Adjust Decal Limit";

        // Scorch marks default to on the first time this runs.
        if (!PlayerPrefs.HasKey("AllowScorchMarks")) {
            // The default is saved at once, so ToggleScorchMarks normally finds the key and shows
            // its ON or OFF alert.
            PlayerPrefs.SetInt ("AllowScorchMarks", 1);
            PlayerPrefsManager.SavePlayerPrefs ();
        }

        // ToggleScorchMarks flips the AllowScorchMarks pref between 1 and 0.
        MassiveGuiPanelItem scorchMarksPanelItem = leftPanel.CreateItem("Scorch Marks", "#ffffff", "Allow scorch mark wall decals to be created from Grenades, Rocket Launchers, Bloats, Conductors, Fire Mages, and Ogres.", null, gameOptionsCat, null);
        scorchMarksPanelItem.action = MassiveGuiPanelItemAction.ToggleScorchMarks;
        scorchMarksPanelItem.actionText = "Toggle scorch marks";
        scorchMarksPanelItem.mobileActionText = "Toggle Scorch Marks";


        // =================================================================================================
        // Inventory management.
        autoEquipCat = CreateCategory("Auto-equip & Item Comparison", "Auto-equip & Item Comparison");
        // The auto-equip settings hang under Game Options, and ReturnToParentMenu from them goes
        // back there.
        autoEquipCat.parentCategory = gameOptionsCat;
        autoEquipPanelItem = leftPanel.CreateItem("Auto-equip & Item Comparison...", "#ffffff", "Toggle auto-equip on or off, and choose which attribute to compare items by.", null, gameOptionsCat, null);
        autoEquipPanelItem.actionText = "View and adjust";
        autoEquipPanelItem.mobileActionText = "View & Adjust";
        autoEquipPanelItem.categoryToActivate = autoEquipCat;

        // A line holding only a no-break space works as a blank spacer line in the detail text.
        MassiveGuiPanelItem autoEquipOnOffPanelItem = leftPanel.CreateItem("Auto-equip better loot: ON/OFF", "#ffffff", "Choose whether or not to automatically equip loot that is deemed an upgrade.\n\u00A0\nLoot upgrades are compared by the chosen attribute type in the list to the left.", null, autoEquipCat, null);
        autoEquipOnOffPanelItem.actionText = "Toggle on/off";
        autoEquipOnOffPanelItem.mobileActionText = "Toggle On/Off";
        autoEquipOnOffPanelItem.action = MassiveGuiPanelItemAction.ToggleAutoEquipOnOrOff;

        // Each comparison item keeps its plain label in defaultTextString and its attribute in
        // autoEquip_EquipmentAttributeType. All of them share the SelectAttributeForItemComparison
        // action.
        string compareByText = "Compare by: ";
        MassiveGuiPanelItem autoEquipItemRarityPanelItem = leftPanel.CreateItem(compareByText + "Item Rarity", "#ffffff", "Compare items by the number of stars each item has.", null, autoEquipCat, null);
        // SelectAttributeForItemComparison saves the attribute's int value under
        // ChosenItemComparisonAttributeType, so a saved choice depends on how the enum is
        // numbered.
        autoEquipItemRarityPanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipItemRarityPanelItem.actionText = "Select";
        autoEquipItemRarityPanelItem.mobileActionText = "Select";
        // The two INTERNAL_ values select the rarity and total-points comparisons named in the
        // labels, next to the real attribute types that follow.
        autoEquipItemRarityPanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.INTERNAL_ItemRarity;
        autoEquipItemRarityPanelItem.defaultTextString = compareByText + "Item Rarity";

        MassiveGuiPanelItem autoEquipPointsPanelItem = leftPanel.CreateItem(compareByText + "Total Attribute Points", "#ffffff", "Compare items by the total number of attribute points each item has.", null, autoEquipCat, null);
        autoEquipPointsPanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipPointsPanelItem.actionText = "Select";
        autoEquipPointsPanelItem.mobileActionText = "Select";
        autoEquipPointsPanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.INTERNAL_TotalAttributePoints;
        autoEquipPointsPanelItem.defaultTextString = compareByText + "Total Attribute Points";

        MassiveGuiPanelItem autoEquipBaseDamagePanelItem = leftPanel.CreateItem(compareByText + "Base Damage", "#ffffff", "Compare items by how much +Base Damage each item has.", null, autoEquipCat, null);
        autoEquipBaseDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipBaseDamagePanelItem.actionText = "Select";
        autoEquipBaseDamagePanelItem.mobileActionText = "Select";
        autoEquipBaseDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.BaseDamage;
        autoEquipBaseDamagePanelItem.defaultTextString = compareByText + "Base Damage";

        MassiveGuiPanelItem autoEquipCritChancePanelItem = leftPanel.CreateItem(compareByText + "Crit Chance", "#ffffff", "Compare items by how much +Crit Chance each item has.", null, autoEquipCat, null);
        autoEquipCritChancePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipCritChancePanelItem.actionText = "Select";
        autoEquipCritChancePanelItem.mobileActionText = "Select";
        autoEquipCritChancePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.CritChance;
        autoEquipCritChancePanelItem.defaultTextString = compareByText + "Crit Chance";

        MassiveGuiPanelItem autoEquipMaxHealthPanelItem = leftPanel.CreateItem(compareByText + "Max Health", "#ffffff", "Compare items by how much +Max Health each item has.", null, autoEquipCat, null);
        autoEquipMaxHealthPanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipMaxHealthPanelItem.actionText = "Select";
        autoEquipMaxHealthPanelItem.mobileActionText = "Select";
        autoEquipMaxHealthPanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.MaxHealth;
        autoEquipMaxHealthPanelItem.defaultTextString = compareByText + "Max Health";

        MassiveGuiPanelItem autoEquipMovementSpeedPanelItem = leftPanel.CreateItem(compareByText + "Movement Speed", "#ffffff", "Compare items by how much +Movement Speed each item has.", null, autoEquipCat, null);
        autoEquipMovementSpeedPanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipMovementSpeedPanelItem.actionText = "Select";
        autoEquipMovementSpeedPanelItem.mobileActionText = "Select";
        autoEquipMovementSpeedPanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.MovementSpeed;
        autoEquipMovementSpeedPanelItem.defaultTextString = compareByText + "Movement Speed";

        MassiveGuiPanelItem autoEquipAllResistancesPanelItem = leftPanel.CreateItem(compareByText + "All Resistances", "#ffffff", "Compare items by how much +All Resistances each item has.", null, autoEquipCat, null);
        autoEquipAllResistancesPanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipAllResistancesPanelItem.actionText = "Select";
        autoEquipAllResistancesPanelItem.mobileActionText = "Select";
        autoEquipAllResistancesPanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.AllResistances;
        autoEquipAllResistancesPanelItem.defaultTextString = compareByText + "All Resistances";

        MassiveGuiPanelItem autoEquipAcidResistancePanelItem = leftPanel.CreateItem(compareByText + "Acid Resistance", "#ffffff", "Compare items by how much +Acid Resistance each item has.", null, autoEquipCat, null);
        autoEquipAcidResistancePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipAcidResistancePanelItem.actionText = "Select";
        autoEquipAcidResistancePanelItem.mobileActionText = "Select";
        autoEquipAcidResistancePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.AcidResistance;
        autoEquipAcidResistancePanelItem.defaultTextString = compareByText + "Acid Resistance";

        MassiveGuiPanelItem autoEquipFireResistancePanelItem = leftPanel.CreateItem(compareByText + "Fire Resistance", "#ffffff", "Compare items by how much +Fire Resistance each item has.", null, autoEquipCat, null);
        autoEquipFireResistancePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipFireResistancePanelItem.actionText = "Select";
        autoEquipFireResistancePanelItem.mobileActionText = "Select";
        autoEquipFireResistancePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.FireResistance;
        autoEquipFireResistancePanelItem.defaultTextString = compareByText + "Fire Resistance";

        MassiveGuiPanelItem autoEquipLightningResistancePanelItem = leftPanel.CreateItem(compareByText + "Lightning Resistance", "#ffffff", "Compare items by how much +Lightning Resistance each item has.", null, autoEquipCat, null);
        autoEquipLightningResistancePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipLightningResistancePanelItem.actionText = "Select";
        autoEquipLightningResistancePanelItem.mobileActionText = "Select";
        autoEquipLightningResistancePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.LightningResistance;
        autoEquipLightningResistancePanelItem.defaultTextString = compareByText + "Lightning Resistance";

        MassiveGuiPanelItem autoEquipPhysicalResistancePanelItem = leftPanel.CreateItem(compareByText + "Physical Resistance", "#ffffff", "Compare items by how much +Physical Resistance each item has.", null, autoEquipCat, null);
        autoEquipPhysicalResistancePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipPhysicalResistancePanelItem.actionText = "Select";
        autoEquipPhysicalResistancePanelItem.mobileActionText = "Select";
        autoEquipPhysicalResistancePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.PhysicalResistance;
        autoEquipPhysicalResistancePanelItem.defaultTextString = compareByText + "Physical Resistance";

        MassiveGuiPanelItem autoEquipExplosionDamagePanelItem = leftPanel.CreateItem(compareByText + "Explosion Damage", "#ffffff", "Compare items by how much +Explosion Damage each item has.", null, autoEquipCat, null);
        autoEquipExplosionDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipExplosionDamagePanelItem.actionText = "Select";
        autoEquipExplosionDamagePanelItem.mobileActionText = "Select";
        autoEquipExplosionDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.ExplosionDamage;
        autoEquipExplosionDamagePanelItem.defaultTextString = compareByText + "Explosion Damage";

        MassiveGuiPanelItem autoEquipMeleeDamagePanelItem = leftPanel.CreateItem(compareByText + "Melee Damage", "#ffffff", "Compare items by how much +Melee Damage each item has.", null, autoEquipCat, null);
        autoEquipMeleeDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipMeleeDamagePanelItem.actionText = "Select";
        autoEquipMeleeDamagePanelItem.mobileActionText = "Select";
        autoEquipMeleeDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.MeleeDamage;
        autoEquipMeleeDamagePanelItem.defaultTextString = compareByText + "Melee Damage";

        MassiveGuiPanelItem autoEquipHealthRegenPanelItem = leftPanel.CreateItem(compareByText + "Health Regen", "#ffffff", "Compare items by how much +Health Regen each item has.", null, autoEquipCat, null);
        autoEquipHealthRegenPanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipHealthRegenPanelItem.actionText = "Select";
        autoEquipHealthRegenPanelItem.mobileActionText = "Select";
        autoEquipHealthRegenPanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.HealthRegen;
        autoEquipHealthRegenPanelItem.defaultTextString = compareByText + "Health Regen";

        MassiveGuiPanelItem autoEquipCoinFindPanelItem = leftPanel.CreateItem(compareByText + "Coin Find", "#ffffff", "Compare items by how much +Coin Find each item has.", null, autoEquipCat, null);
        autoEquipCoinFindPanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipCoinFindPanelItem.actionText = "Select";
        autoEquipCoinFindPanelItem.mobileActionText = "Select";
        // The Coin Find label maps to ExtraCoins. Health Find below maps to ExtraHealthDropChance,
        // so the labels and the enum names differ for these two.
        autoEquipCoinFindPanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.ExtraCoins;
        autoEquipCoinFindPanelItem.defaultTextString = compareByText + "Coin Find";

        MassiveGuiPanelItem autoEquipHealthFindPanelItem = leftPanel.CreateItem(compareByText + "Health Find", "#ffffff", "Compare items by how much +Health Find each item has.", null, autoEquipCat, null);
        autoEquipHealthFindPanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipHealthFindPanelItem.actionText = "Select";
        autoEquipHealthFindPanelItem.mobileActionText = "Select";
        autoEquipHealthFindPanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.ExtraHealthDropChance;
        autoEquipHealthFindPanelItem.defaultTextString = compareByText + "Health Find";

        MassiveGuiPanelItem autoEquipReducedStunPanelItem = leftPanel.CreateItem(compareByText + "Reduced Stun Duration", "#ffffff", "Compare items by how much +Reduced Stun Duration each item has.", null, autoEquipCat, null);
        autoEquipReducedStunPanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipReducedStunPanelItem.actionText = "Select";
        autoEquipReducedStunPanelItem.mobileActionText = "Select";
        autoEquipReducedStunPanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.ReducedStunDuration;
        autoEquipReducedStunPanelItem.defaultTextString = compareByText + "Reduced Stun Duration";

        MassiveGuiPanelItem autoEquipHealthOnKillPanelItem = leftPanel.CreateItem(compareByText + "Health on Kill", "#ffffff", "Compare items by how much +Health on Kill each item has.", null, autoEquipCat, null);
        autoEquipHealthOnKillPanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipHealthOnKillPanelItem.actionText = "Select";
        autoEquipHealthOnKillPanelItem.mobileActionText = "Select";
        autoEquipHealthOnKillPanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.HealthOnKill;
        autoEquipHealthOnKillPanelItem.defaultTextString = compareByText + "Health on Kill";

        MassiveGuiPanelItem autoEquipAxeDamagePanelItem = leftPanel.CreateItem(compareByText + "Axe Damage", "#ffffff", "Compare items by how much +Axe Damage each item has.", null, autoEquipCat, null);
        autoEquipAxeDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipAxeDamagePanelItem.actionText = "Select";
        autoEquipAxeDamagePanelItem.mobileActionText = "Select";
        autoEquipAxeDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.AxeDamage;
        autoEquipAxeDamagePanelItem.defaultTextString = compareByText + "Axe Damage";

        MassiveGuiPanelItem autoEquipEmeraldDaggerDamagePanelItem = leftPanel.CreateItem(compareByText + "Emerald Dagger Damage", "#ffffff", "Compare items by how much +Emerald Dagger Damage each item has.", null, autoEquipCat, null);
        autoEquipEmeraldDaggerDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipEmeraldDaggerDamagePanelItem.actionText = "Select";
        autoEquipEmeraldDaggerDamagePanelItem.mobileActionText = "Select";
        autoEquipEmeraldDaggerDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.EmeraldDaggerDamage;
        autoEquipEmeraldDaggerDamagePanelItem.defaultTextString = compareByText + "Emerald Dagger Damage";

        MassiveGuiPanelItem autoEquipFlamethrowerDamagePanelItem = leftPanel.CreateItem(compareByText + "Flamethrower Damage", "#ffffff", "Compare items by how much +Flamethrower Damage each item has.", null, autoEquipCat, null);
        autoEquipFlamethrowerDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipFlamethrowerDamagePanelItem.actionText = "Select";
        autoEquipFlamethrowerDamagePanelItem.mobileActionText = "Select";
        autoEquipFlamethrowerDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.FlamethrowerDamage;
        autoEquipFlamethrowerDamagePanelItem.defaultTextString = compareByText + "Flamethrower Damage";

        MassiveGuiPanelItem autoEquipGrenadeDamagePanelItem = leftPanel.CreateItem(compareByText + "Grenade Damage", "#ffffff", "Compare items by how much +Grenade Damage each item has.", null, autoEquipCat, null);
        autoEquipGrenadeDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipGrenadeDamagePanelItem.actionText = "Select";
        autoEquipGrenadeDamagePanelItem.mobileActionText = "Select";
        autoEquipGrenadeDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.GrenadeDamage;
        autoEquipGrenadeDamagePanelItem.defaultTextString = compareByText + "Grenade Damage";

        MassiveGuiPanelItem autoEquipIceWandDamagePanelItem = leftPanel.CreateItem(compareByText + "Ice Wand Damage", "#ffffff", "Compare items by how much +Ice Wand Damage each item has.", null, autoEquipCat, null);
        autoEquipIceWandDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipIceWandDamagePanelItem.actionText = "Select";
        autoEquipIceWandDamagePanelItem.mobileActionText = "Select";
        autoEquipIceWandDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.IceWandDamage;
        autoEquipIceWandDamagePanelItem.defaultTextString = compareByText + "Ice Wand Damage";

        MassiveGuiPanelItem autoEquipKatanaDamagePanelItem = leftPanel.CreateItem(compareByText + "Katana Damage", "#ffffff", "Compare items by how much +Katana Damage each item has.", null, autoEquipCat, null);
        autoEquipKatanaDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipKatanaDamagePanelItem.actionText = "Select";
        autoEquipKatanaDamagePanelItem.mobileActionText = "Select";
        autoEquipKatanaDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.KatanaDamage;
        autoEquipKatanaDamagePanelItem.defaultTextString = compareByText + "Katana Damage";

        MassiveGuiPanelItem autoEquipRocketLauncherDamagePanelItem = leftPanel.CreateItem(compareByText + "Rocket Launcher Damage", "#ffffff", "Compare items by how much +Rocket Launcher Damage each item has.", null, autoEquipCat, null);
        autoEquipRocketLauncherDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipRocketLauncherDamagePanelItem.actionText = "Select";
        autoEquipRocketLauncherDamagePanelItem.mobileActionText = "Select";
        autoEquipRocketLauncherDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.RocketLauncherDamage;
        autoEquipRocketLauncherDamagePanelItem.defaultTextString = compareByText + "Rocket Launcher Damage";

        MassiveGuiPanelItem autoEquipSpikedClubDamagePanelItem = leftPanel.CreateItem(compareByText + "Spiked Club Damage", "#ffffff", "Compare items by how much +Spiked Club Damage each item has.", null, autoEquipCat, null);
        autoEquipSpikedClubDamagePanelItem.action = MassiveGuiPanelItemAction.SelectAttributeForItemComparison;
        autoEquipSpikedClubDamagePanelItem.actionText = "Select";
        autoEquipSpikedClubDamagePanelItem.mobileActionText = "Select";
        autoEquipSpikedClubDamagePanelItem.autoEquip_EquipmentAttributeType = EquipmentAttributeType.SpikedClubDamage;
        autoEquipSpikedClubDamagePanelItem.defaultTextString = compareByText + "Spiked Club Damage";

        // Only allow selecting device type for each hero at the start of a co-op game
        if (!ThisPlatform.IsWiiU &&
            hero.mobileButtonArea == null &&
            GameObject.FindWithTag("KEYBOARD_COOP") == null &&
            GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null &&
            GameObject.Find ("/NewGameInfo")) {
            // "/NewGameInfo" with its leading slash makes Find match only a root-level object of
            // that name. The same lookup is repeated below to read its GameInfo.
            MassiveGuiCategory inputDeviceAssignment = CreateCategory("Input Device Assignment", "Input Device Assignment");
            inputDeviceAssignment.parentCategory = inputOptionsCat;
            
            MassiveGuiPanelItem reassignItem = leftPanel.CreateItem("Assign Input Devices...", "#ffffff", "Reassign input devices for specific players.", null, inputOptionsCat, null);
            reassignItem.categoryToActivate = inputDeviceAssignment;
            reassignItem.actionText = "Choose a player...";
            reassignItem.mobileActionText = "Choose a Player...";
            
            // One item is made for each entry in PlayerInputTypes, and playerNumber runs from 1
            // upward alongside the 0-based index.
            GameInfo gameInfo = GameObject.Find("/NewGameInfo").GetComponent<GameInfo>();
            int playerNumber = 1;
            for (int i = 0; i < gameInfo.PlayerInputTypes.Count; i++) {
                // playerNames is read with the same 0-based index as PlayerInputTypes, so it needs
                // at least as many entries.
                MassiveGuiPanelItem reassignForSpecificPlayerItem = leftPanel.CreateItem("Assign Input Device for Player " + playerNumber + "...", "#ffffff", "Choose which input device Player " + playerNumber + " (" + gameInfo.playerNames[playerNumber - 1] + ") will use.", null, inputDeviceAssignment, null);
                reassignForSpecificPlayerItem.action = MassiveGuiPanelItemAction.ReassignController;
                reassignForSpecificPlayerItem.actionText = "Assign input device...";
                reassignForSpecificPlayerItem.mobileActionText = "Assign Input Device...";
                // Stored 0-based, so Player 1 gets index 0. ReassignController uses this index to
                // pick the hero from gameInfo.heroes.
                reassignForSpecificPlayerItem.heroIndexForControllerAssignment = playerNumber - 1;
                playerNumber++;
            }
        }

        // Which input device to use, or whether to update the NewGameInfo's PlayerInputTypes list depending on what is plugged in.
        if (hero.mobileButtonArea == null && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null) {
            // ToggleAutomaticControllerInputSelection flips
            // AutomaticDeviceSelectionManager.Global.SettingValue between 1 and -1.
            autoSelectControllerInputPanelItem = leftPanel.CreateItem("Automatic Device Selection", "#ffffff", "When a singleplayer game starts, automatically select which input device to use: On", null, inputOptionsCat, null);
            autoSelectControllerInputPanelItem.actionText = "Toggle on/off";
            autoSelectControllerInputPanelItem.mobileActionText = "Toggle On/Off";
            autoSelectControllerInputPanelItem.action = MassiveGuiPanelItemAction.ToggleAutomaticControllerInputSelection;
        }

        // Up/down changes weapon.
        if (hero.mobileButtonArea == null && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null) {
            // ToggleUpDownNavigatesWeaponWheel flips the UpDownNavigatesWeaponWheel pref between 1
            // and -1.
            upDownNavigatesWeaponWheelPanelItem = leftPanel.CreateItem("Up/Down Behaviour", "#ffffff", "When pressing Up or Down to quickly switch items, use the Weapon Wheel's item order instead of the main inventory's item order: On", null, inputOptionsCat, null);
            upDownNavigatesWeaponWheelPanelItem.actionText = "Toggle";
            upDownNavigatesWeaponWheelPanelItem.mobileActionText = "Toggle";
            upDownNavigatesWeaponWheelPanelItem.action = MassiveGuiPanelItemAction.ToggleUpDownNavigatesWeaponWheel;
        }

        if (hero.mobileButtonArea == null && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null) {
            string xinputText = null;
            // Unity's bool conversion: true when an object tagged IS_STEAM exists, which adds the
            // streaming and controller note to the text.
            if (GameObject.FindWithTag("IS_STEAM")) {
                xinputText = "Use the XInput API to handle controller input if available. Required for controller vibration.\n\nYou may need to disable XInput when using Steam In-Home Streaming or when using a Steam Controller.\n\n";
            }
            else {
                xinputText = "Use the XInput API to handle controller input if available.\n\n";
            }
            MassiveGuiPanelItem xinputPanelItem = leftPanel.CreateItem("Enable XInput", "#ffffff", xinputText + "<color=#ff9a50>You must restart Tallowmere after toggling this option to apply this change.</color>", null, inputOptionsCat, null);
            // The pref only takes effect after a restart, so the action just toggles it and shows
            // an alert naming the new state.
            xinputPanelItem.action = MassiveGuiPanelItemAction.ToggleXInput;
            xinputPanelItem.actionText = "Toggle XInput";
            xinputPanelItem.mobileActionText = "Toggle XInput";
        }

        if (hero.mobileButtonArea == null && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null) {
            string allowVibrationText = "Use controller vibration for the current player if available. XInput must be enabled.";
            string allowVibrationKey = "Allow Controller Vibration";
            // AllowVibration toggles a pref for this hero, keyed by the hero's index in
            // gameInfo.heroes.
            MassiveGuiPanelItem allowVibrationPanelItem = leftPanel.CreateItem(allowVibrationKey, "#ffffff", allowVibrationText, null, inputOptionsCat, null);
            allowVibrationPanelItem.action = MassiveGuiPanelItemAction.AllowVibration;
            allowVibrationPanelItem.actionText = "Toggle";
            allowVibrationPanelItem.mobileActionText = "Toggle";


            MassiveGuiPanelItem invertDPadXAxisSettingPanelItem = leftPanel.CreateItem("Invert D-Pad X Axis", "#ffffff", "When using a controller, invert the D-Pad's horizontal axis.", null, inputOptionsCat, null);
            // Each invert item flips one flag on hero.input and writes the hero's input file
            // straight away.
            invertDPadXAxisSettingPanelItem.action = MassiveGuiPanelItemAction.InvertDPadXAxis;
            invertDPadXAxisSettingPanelItem.actionText = "Toggle";
            invertDPadXAxisSettingPanelItem.mobileActionText = "Toggle";

            MassiveGuiPanelItem invertDpadYAxisSettingPanelItem = leftPanel.CreateItem("Invert D-Pad Y Axis", "#ffffff", "When using a controller, invert the D-Pad's vertical axis.", null, inputOptionsCat, null);
            invertDpadYAxisSettingPanelItem.action = MassiveGuiPanelItemAction.InvertDPadYAxis;
            invertDpadYAxisSettingPanelItem.actionText = "Toggle";
            invertDpadYAxisSettingPanelItem.mobileActionText = "Toggle";

            MassiveGuiPanelItem invertThumbstickXAxisSettingPanelItem = leftPanel.CreateItem("Invert Thumbstick X Axis", "#ffffff", "When using a controller, invert the thumbstick's horizontal axis.", null, inputOptionsCat, null);
            invertThumbstickXAxisSettingPanelItem.action = MassiveGuiPanelItemAction.InvertThumbstickXAxis;
            invertThumbstickXAxisSettingPanelItem.actionText = "Toggle";
            invertThumbstickXAxisSettingPanelItem.mobileActionText = "Toggle";

            MassiveGuiPanelItem invertThumbstickYAxisSettingPanelItem = leftPanel.CreateItem("Invert Thumbstick Y Axis", "#ffffff", "When using a controller, invert the thumbstick's vertical axis.", null, inputOptionsCat, null);
            invertThumbstickYAxisSettingPanelItem.action = MassiveGuiPanelItemAction.InvertThumbstickYAxis;
            invertThumbstickYAxisSettingPanelItem.actionText = "Toggle";
            invertThumbstickYAxisSettingPanelItem.mobileActionText = "Toggle";
        }

        // Allow blood.
        {
            // Always present. ToggleAllowBlood flips savedSettings.allowBlood, shows the new state
            // and saves the settings.
            MassiveGuiPanelItem allowBloodPanelItem = leftPanel.CreateItem("Allow Blood", "#ffffff", "Allow blood or not.\n\nIf enabled, blood will be emitted and dismembered body parts will be strewn about.\n\nIf disabled, no blood will be emitted and enemies will die in puffs of smoke.", null, gameOptionsCat, null);
            allowBloodPanelItem.actionText = "Toggle blood";
            allowBloodPanelItem.mobileActionText = "Toggle Blood";
            allowBloodPanelItem.action = MassiveGuiPanelItemAction.ToggleAllowBlood;
        }

        // iOS reset achievements.
        if (hero.mobileButtonArea != null && GameObject.FindWithTag("IS_ANDROID") == null && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null) {
            // Only touch builds that are neither Android nor Fire TV get this item. The action
            // also needs an object tagged GameCenterAuthenticated before it resets anything.
            MassiveGuiPanelItem resetIosAchievementsPanelItem = leftPanel.CreateItem("Reset Achievements", "#ffffff", "<color=#f10000>WARNING:</color> This will reset your Tallowmere Game Center Achievements.", null, gameOptionsCat, null);
            resetIosAchievementsPanelItem.actionText = "Reset achievements";
            resetIosAchievementsPanelItem.mobileActionText = "Reset Achievements";
            resetIosAchievementsPanelItem.action = MassiveGuiPanelItemAction.ResetIosAchievements;
        }

        // =================================================================================================
        // Character stuff.
        {
            // Inventory.
            inventoryCat = CreateCategory("Inventory", "Inventory");
            // UpdatePositions compares iconTexture against the title textures to choose this
            // page's title and icon offsets.
            inventoryCat.iconTexture = titleTextureInventory;
            // Set here rather than next to the options item, because optionsCat was created after
            // that item.
            optionsPanelItem.categoryToActivate = optionsCat;

            // The Inventory items are made before their categories. Each categoryToActivate is
            // filled in below, once the target category exists.
            weaponsPanelItem = leftPanel.CreateItem("Weapons...", "#ffffff", "View your weapons.", null, inventoryCat, null);
            weaponsPanelItem.actionText = "View your weapons";
            weaponsPanelItem.mobileActionText = "View Your Weapons";

            MassiveGuiPanelItem potionsPanelItem = leftPanel.CreateItem("Potions...", "#ffffff", "View your potions.", null, inventoryCat, null);
            potionsPanelItem.actionText = "View your potions";
            potionsPanelItem.mobileActionText = "View Your Potions";

            shieldsPanelItem = leftPanel.CreateItem("Shields...", "#ffffff", "View your shields.", null, inventoryCat, null);
            shieldsPanelItem.actionText = "View your shields";
            shieldsPanelItem.mobileActionText = "View Your Shields";

            outfitsPanelItem = leftPanel.CreateItem("Outfits...", "#ffffff", "View your outfits.", null, inventoryCat, null);
            outfitsPanelItem.actionText = "View your outfits";
            outfitsPanelItem.mobileActionText = "View Your Outfits";

            headgearPanelItem = leftPanel.CreateItem("Headgear...", "#ffffff", "View your headgear.", null, inventoryCat, null);
            headgearPanelItem.actionText = "View your headgear";
            headgearPanelItem.mobileActionText = "View Your Headgear";

            // Screens 480 px tall or less get no Traits or Statistics items, so traitsPanelItem
            // and statsPanelItem stay null there.
            if (Screen.height > 480) {
                traitsPanelItem = leftPanel.CreateItem("Traits", "#ffffff", "These are your traits, calculated from your passives\nand equipped gear attributes:", null, inventoryCat, null);
                statsPanelItem = leftPanel.CreateItem("Statistics", "#ffffff", "Statistics for your current run:", null, inventoryCat, null);
            }

            // Weapons.
            weaponsCat = CreateCategory("Weapons", "Weapons");
            weaponsCat.iconTexture = titleTextureWeapons;
            weaponsCat.parentCategory = inventoryCat;
            // Each inventory category is a child of inventoryCat, so ReturnToParentMenu from any
            // of them goes back to the Inventory page.
            weaponsPanelItem.categoryToActivate = weaponsCat;

            // Shields.
            shieldsCat = CreateCategory("Shields", "Shields");
            shieldsCat.iconTexture = titleTextureShields;
            shieldsCat.parentCategory = inventoryCat;
            shieldsPanelItem.categoryToActivate = shieldsCat;

            // Outfits.
            outfitCat = CreateCategory("Outfits", "Outfits");
            outfitCat.parentCategory = inventoryCat;
            outfitsPanelItem.categoryToActivate = outfitCat;

            // Headgear.
            headgearCat = CreateCategory("Headgear", "Headgear");
            headgearCat.parentCategory = inventoryCat;
            headgearPanelItem.categoryToActivate = headgearCat;

            // Potions.
            potionsCat = CreateCategory("Potions", "Potions");
            potionsCat.parentCategory = inventoryCat;
            potionsPanelItem.categoryToActivate = potionsCat;
        }
    }

    /// <summary>
    /// Adds one panel item for go to cat. The components on go decide its label, detail text, color
    /// and action. When cat's root category has a merchant, the item becomes a Purchase or Sell
    /// entry and go gets a MerchantValue holding the base price. Otherwise it is an Equip entry.
    /// goBelongsToHero is passed on to CreateItem.
    /// </summary>
    public void CreatePanelItemForEquippableObject(GameObject go, MassiveGuiCategory cat, Hero goBelongsToHero = null) {
        // Any of these three lookups may be null. The label and text lines below fall back through
        // them in order.
        Consumable consumable = go.GetComponent<Consumable>();
        EquipmentAttributes ea = go.GetComponent<EquipmentAttributes>();
        MassiveGuiPanelItemVars panelItemVars = go.GetComponent<MassiveGuiPanelItemVars>();
        // Name fallback order: the equipment name, then the panel-item name, then the GameObject's
        // name.
        string name = ea != null ? ea.equipmentName : panelItemVars != null ? panelItemVars.itemName : go.name;
        // Items that are neither equipment nor consumables show "x_x" as their text.
        string text = ea != null ? ea.detailedDescription : consumable != null ? consumable.GetDescriptionForRightPanel() : "x_x";
        // These defaults are used when there is no merchant, or when cat is neither of the
        // merchant's two categories.
        string actionText = "Equip";
        string mobileActionText = "Equip";
        MassiveGuiPanelItemAction action = MassiveGuiPanelItemAction.Equip;

        // The merchant is looked up on the root category, so nested merchant categories share one
        // merchant. If there is no merchant, the item is listed for equipping.
        Merchant merchant = cat.GetRootCategory().merchant;
        int extraCoins = 0;

        // Merchant.
        if (merchant != null) {
            MerchantValue merchantValue = go.GetComponent<MerchantValue>();
            if (merchantValue == null) {
                // Every item listed by a merchant gets a MerchantValue, so the Sell and Purchase
                // actions can later read its coins without a null check.
                merchantValue = go.AddComponent<MerchantValue>();
            }

            // If this panel item belongs to merchantItems, we can purchase this item.
            if (cat == merchant.merchantItemsCat) {
                // The purchase price comes from this merchant's type. The rarity surcharge is
                // added on top when the price is shown, and again when the purchase is charged.
                merchantValue.coins = Merchant.GetPurchasePriceOfObject(go, merchant.type);
                // For example, a rarity-5 item whose merchant price is 400 is labelled with 400 +
                // 1800 = 2200 coins. MerchantValue keeps only the 400.
                extraCoins = MassiveGui.GetExtraCoinCostWhenBuyingSomething(ea);
                // The small size-9 blank line separates the price from the description. The same
                // spacer is used for the sell price below.
                text = text + "<size=9>\n\u00A0\n</size><color=" + Coin.fontColor + ">Purchase for " + NumberHelper.NumberFormat(merchantValue.coins + extraCoins) + " Coins</color>";
                actionText = "Purchase for " + NumberHelper.NumberFormat(merchantValue.coins + extraCoins) + " Coins";
                mobileActionText = "Purchase";
                action = MassiveGuiPanelItemAction.Purchase;
            }
            // If this panel item belongs to heroItems, we can sell this item.
            else if (cat == merchant.heroItemsCat) {
                // Selling is always priced at the Home merchant rate, whichever merchant this
                // category belongs to.
                merchantValue.coins = Merchant.GetPurchasePriceOfObject(go, MerchantType.Home);
                // Consumables are sold one unit at a time, hence "Sell one". Both the label and
                // the mobile text follow the same test.
                string sellText = go.GetComponent<Consumable>() != null ? "Sell one" : "Sell";
                // The shown sell price is the Home price times MerchantSellReduction, cast to int.
                // For example, 55 × 0.4 = 22 coins.
                text = text + "<size=9>\n\u00A0\n</size><color=" + Coin.fontColor + ">" + sellText + " for " + NumberHelper.NumberFormat((int)(merchantValue.coins * MassiveGui.MerchantSellReduction)) + " Coins</color>";
                actionText = sellText + " for " + NumberHelper.NumberFormat((int)(merchantValue.coins * MassiveGui.MerchantSellReduction)) + " Coins";
                mobileActionText = go.GetComponent<Consumable>() != null ? "Sell One" : "Sell";
                action = MassiveGuiPanelItemAction.Sell;
            }
        }

        // Stuff for flavour text.
        if (go != null) {
            InventoryItem inventoryItem = go.GetComponent<InventoryItem>();
            RarityNames rarityNames = go.GetComponent<RarityNames>();
            // Flavour text from an InventoryItem takes priority over RarityNames. An empty string
            // counts as no flavour.
            if (inventoryItem != null && inventoryItem.flavourString != string.Empty) {
                // Flavour text is appended last, after any price line, in flavourStringColor at
                // size 15, with its own spacer line.
                text = text + "<size=15>\n\u00A0\n<color=" + flavourStringColor + ">" + inventoryItem.flavourString + "</color></size>";
            }
            else if (rarityNames != null && rarityNames.flavourString != string.Empty) {
                text = text + "<size=15>\n\u00A0\n<color=" + flavourStringColor + ">" + rarityNames.flavourString + "</color></size>";
            }
        }

        // Equipment uses the color of its rarity. Every other object is shown in white.
        string hexColor = ea != null ? EquipmentAttributes.GetRarityHexColorFromInt(ea.rarity) : "#ffffff";
        MassiveGuiPanelItem panelItem = leftPanel.CreateItem(name, hexColor, text, go, cat, goBelongsToHero);
        panelItem.actionText = actionText;
        panelItem.mobileActionText = mobileActionText;
        panelItem.action = action;
        // The line spacing is set before ResizeForEquipment runs on the new item.
        panelItem.descriptionLineSpacing = 1.25f;
        panelItem.ResizeForEquipment();
    }

    /// <summary>
    /// Rarity surcharge added to merchant purchase prices. Rarities 3 to 7 map to 200, 800, 1800,
    /// 3200 and 5000 coins. Any other rarity, or a null ea, adds nothing.
    /// </summary>
    public static int GetExtraCoinCostWhenBuyingSomething(EquipmentAttributes ea) {
        int extraCoins = 0;
        if (ea != null) {
            switch (ea.rarity) {
                case 3:
                    extraCoins = 200;
                    break;
                case 4:
                    extraCoins = 800;
                    break;
                case 5:
                    extraCoins = 1800;
                    break;
                case 6:
                    extraCoins = 3200;
                    break;
                case 7:
                    extraCoins = 5000;
                    break;
            }
        }
        return extraCoins;
    }

    /// <summary>
    /// Rebuilds the Weapons category from hero.inventory.items in inventory order. The old panel
    /// items are destroyed first, so each call shows only the weapons present now.
    /// </summary>
    public void UpdateWeaponItems() {
        // Each update clears the category and rebuilds it from the current inventory.
        weaponsCat.DestroyPanelItems();
        foreach (InventoryItem inventoryItem in hero.inventory.items) {
            // FlagBanner objects carry a Weapon2 but are kept out of the weapons list.
            if (inventoryItem != null && inventoryItem.gameObject.tag != "FlagBanner" && inventoryItem.GetComponent<Weapon2>() != null) {
                // The hero is passed as owner. Because weaponsCat has no merchant at its root,
                // these come out as Equip entries.
                CreatePanelItemForEquippableObject(inventoryItem.gameObject, weaponsCat, hero);
            }
        }
        // The entry label is reset to its plain form on every rebuild.
        weaponsPanelItem.SetText("Weapons...", "#ffffff");
    }

    /// <summary>
    /// Same rebuild pattern for outfits, read from hero.em.outfits. Null entries are skipped.
    /// </summary>
    public void UpdateOutfitItems() {
        outfitCat.DestroyPanelItems();
        foreach (Outfit outfit in hero.em.outfits) {
            if (outfit != null) {
                CreatePanelItemForEquippableObject(outfit.gameObject, outfitCat, hero);
            }
        }
        outfitsPanelItem.SetText("Outfits...", "#ffffff");
    }

    /// <summary>
    /// Same rebuild pattern for headgear, read from hero.em.hats.
    /// </summary>
    public void UpdateHeadgearItems() {
        headgearCat.DestroyPanelItems();
        foreach (Hat hat in hero.em.hats) {
            if (hat != null) {
                CreatePanelItemForEquippableObject(hat.gameObject, headgearCat, hero);
            }
        }
        headgearPanelItem.SetText("Headgear...", "#ffffff");
    }

    /// <summary>
    /// Same rebuild pattern for shields, read from hero.em.shields.
    /// </summary>
    public void UpdateShieldItems() {
        shieldsCat.DestroyPanelItems();
        foreach (Shield shield in hero.em.shields) {
            if (shield != null) {
                CreatePanelItemForEquippableObject(shield.gameObject, shieldsCat, hero);
            }
        }
        shieldsPanelItem.SetText("Shields...", "#ffffff");
    }

    /// <summary>
    /// Potions are the inventory items that carry a Consumable. Unlike the other rebuilds, this one
    /// does not reset an entry label.
    /// </summary>
    public void UpdatePotionItems() {
        potionsCat.DestroyPanelItems();
        foreach (InventoryItem inventoryItem in hero.inventory.items) {
            if (inventoryItem != null && inventoryItem.GetComponent<Consumable>() != null) {
                CreatePanelItemForEquippableObject(inventoryItem.gameObject, potionsCat, hero);
            }
        }
    }

    /// <summary>
    /// Instantiates categoryPrefab as a hidden category under categoriesContainer, names it, links
    /// it back to this MassiveGui and appends it to categories. newName becomes both the GameObject
    /// name and categoryName, while breadcrumbName is kept on its own for the breadcrumb trail.
    /// </summary>
    public MassiveGuiCategory CreateCategory(string newName, string breadcrumbName) {
        MassiveGuiCategory newCategory = ((GameObject)Instantiate(categoryPrefab)).GetComponent<MassiveGuiCategory>();
        // New categories start hidden. SetAsCurrentCategory is expected to show them.
        newCategory.gameObject.SetActive(false);
        newCategory.gameObject.name = newName;
        // GetComponent on this object returns this same MassiveGui.
        newCategory.massiveGui = GetComponent<MassiveGui>();
        categories.Add(newCategory);
        // The first category created becomes current, so currentCategory is never null once Init
        // starts. In Init that is challengesCat, until mainCat is made current.
        if (categories.Count == 1) {
            currentCategory = newCategory;
        }
        // Assigning transform.parent keeps the world position, which the next line then resets to
        // the container's origin.
        newCategory.transform.parent = categoriesContainer.transform;
        // Categories sit at the container's origin. Where they are shown is decided by the panels.
        newCategory.transform.localPosition = Vector3.zero;
        newCategory.categoryName = newName;
        newCategory.breadcrumbName = breadcrumbName;
        return newCategory;
    }

    /// <summary>
    /// Fills the actions line with the selected item's action hint and a navigation hint. Button
    /// names come from hero.input bindings, with fixed words on touch builds and for the volume and
    /// decal items.
    /// </summary>
    public void UpdateActionsText() {
        if (hero.ui != null) {
            // True when the hero's input type is anything other than Keyboard. It picks the
            // confirm and goBack button names below.
            bool usingKeyboardOrEpicGamerInput = !(hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard);
            // Cleared first, so only the navigation hint shows when no item with an action text is
            // selected.
            actions.text = string.Empty;
            // An item with an empty actionText gets no action line, only the navigation hint.
            if (currentCategory.selectedItem != null && currentCategory.selectedItem.actionText != string.Empty) {
                string interactDisplayName = null;
                // Volume and decal items are changed with Left/Right, so on non-mobile input the
                // hint shows that instead of a confirm button.
                if (hero.mobileButtonArea == null && (currentCategory.selectedItem == musicPanelItem || currentCategory.selectedItem == soundEffectsPanelItem || currentCategory.selectedItem == decalLimitPanelItem)) {
                    interactDisplayName = "Left/Right";
                }
                else if (usingKeyboardOrEpicGamerInput) {
                    interactDisplayName = hero.input.confirm.GetDisplayName(hero);
                }
                else if (hero.mobileButtonArea != null) {
                    interactDisplayName = "Confirm";
                }
                else {
                    interactDisplayName = hero.input.interact.GetDisplayName(hero);
                }
                // For example, with the Options item selected the line reads "[<confirm name>]
                // Edit game options", with the action text in the coin color and a line break
                // after it.
                actions.text = "[" + interactDisplayName + "] <color=" + Coin.fontColor + ">" + currentCategory.selectedItem.actionText + "</color>\n";
            }

            string backText = null;
            if (usingKeyboardOrEpicGamerInput) {
                backText = hero.input.goBack.GetDisplayName(hero);
            }
            else if (hero.mobileButtonArea != null) {
                backText = "Back";
            }
            else {
                backText = "Esc";
            }
            // The trailing no-break spaces pad the end of the navigation line.
            actions.text = actions.text + "[Up/Down/" + backText + "] <color=#00deff>Navigate</color>\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0\u00A0";
        }
    }

    /// <summary>
    /// Reads InControl.InputManager.Devices on every access and writes a log line each time.
    /// </summary>
    private bool AControllerIsConnected {
        get {
            // Counts every InControl device, so any attached device counts as a controller.
            bool controllerIsConnected = InControl.InputManager.Devices.Count > 0 ? true : false;
            Debug.Log("A controller is connected: " + controllerIsConnected);
            return controllerIsConnected;
        }
    }

    /// <summary>
    /// Red alert shown when a gamepad type is chosen while InControl reports no device.
    /// </summary>
    private void DisplayNoControllerDetectedAlert(Hero hero) {
        alert.ShowAlert("No controller connected", AlertColor.Red, hero);
    }

    /// <summary>
    /// Runs every frame while the object is active. It advances any slide, lays the menu out again,
    /// turns input into at most one move or action, then refreshes the right panel. Keyboard keys
    /// and hero actions are read side by side, and the repeat timers use real time, so navigation
    /// still works while the game is paused.
    /// </summary>
    public void Update() {
        // Sliding up or down.
        if (slidingUp) {
            Vector3 newPos = transform.position;
            // The menu eases from y = -1 (hidden) to 0 (shown) over the 0.3 s slide.
            newPos.y = Mathf.SmoothStep(-1f, 0f, sshSlide.GetPercentage());
            transform.position = newPos;
            // When the timer is done the flag is cleared, and y stays at the last eased value.
            if (sshSlide.IsDone()) {
                slidingUp = false;
            }
        }
        else if (slidingDown) {
            Vector3 newPos = transform.position;
            // The slide-down eases the other way, from 0 to -1, on the timer made by SlideDown.
            newPos.y = Mathf.SmoothStep(0f, -1f, sshSlide.GetPercentage());
            transform.position = newPos;
            if (sshSlide.IsDone()) {
                slidingDown = false;
                // An alert still showing is hidden together with the menu.
                if (alert.gameObject.activeSelf) {
                    alert.gameObject.SetActive(false);
                }

                // The static movement triangles hidden by SlideUp come back only once the menu is
                // fully down, and only in Static mode.
                if (hero.mobileButtonArea && SettingsManager.Global.savedSettings.mobileMovementTouchType == MobileMovementTouchType.Static) {
                    hero.mobileButtonArea.movementArea.movementTrianglesStatic.gameObject.SetActive(true);
                }

                // Once the slide-down finishes, the object is deactivated and Update stops running
                // until SlideUp turns it on again.
                gameObject.SetActive(false);
            }
        }

        // Update item positions.
        UpdatePositions();

        // -10 means "no move this frame". The highlight step near the end only runs when newSel
        // was set above -10.
        int newSel = -10;
        // IndexOf gives -1 when nothing is selected. Up then gives -2 and Down 0, and the
        // highlight step at the end is skipped anyway because selectedItem is null.
        int selectedIndex = currentCategory.items.IndexOf(currentCategory.selectedItem);
        bool pressedUp = false;
        bool pressedDown = false;
        // Seconds between repeats while Up or Down is held.
        float delay = 0.08f;
        // Confirm comes from the Confirm action, from the Return key, or, for Keyboard players
        // only, from the Interact action.
        bool confirmButtonIsPressed = HeroInput.GetActionDown(MimAction.Confirm, hero) || Input.GetKeyDown(KeyCode.Return) || (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard && HeroInput.GetActionDown(MimAction.Interact, hero));

        // Up or W = move selection up.
        bool moveUpKeyDown = Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow) ||
            HeroInput.GetActionDown(MimAction.MoveUp, hero) || HeroInput.GetActionDown(MimAction.PrevItem, hero);
        // Held states drive the repeat, and the KeyDown values above drive single steps.
        bool moveUpKey = Input.GetKey(KeyCode.W) || Input.GetKey(KeyCode.UpArrow) || HeroInput.GetAction(MimAction.MoveUp, hero) ||
            HeroInput.GetAction(MimAction.PrevItem, hero);
        // Right or D = next item.
        bool moveRightKey = Input.GetKeyDown(KeyCode.D) || Input.GetKeyDown(KeyCode.RightArrow) ||
            HeroInput.GetActionDown(MimAction.MoveRight, hero) || hero.inputAxisHelper.dpadRight_getKeyDown;
        // Down or S = move selection down.
        bool moveDownKeyDown = Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow) ||
            HeroInput.GetActionDown(MimAction.MoveDown, hero) || HeroInput.GetActionDown(MimAction.NextItem, hero);
        bool moveDownKey = Input.GetKey(KeyCode.S) || Input.GetKey(KeyCode.DownArrow) || HeroInput.GetAction(MimAction.MoveDown, hero) ||
            HeroInput.GetAction(MimAction.NextItem, hero);
        // Left or A = previous item.
        bool moveLeftKey = Input.GetKeyDown(KeyCode.A) || Input.GetKeyDown(KeyCode.LeftArrow) ||
            HeroInput.GetActionDown(MimAction.MoveLeft, hero) || hero.inputAxisHelper.dpadLeft_getKeyDown;

        // Up.
        if (moveUpKeyDown) {
            // Keyboard players move on every key press. Other input types are held back until
            // keyDownTimeLimit has passed since the last accepted press, which filters repeated
            // down events. The next-move time is pushed forward by delay × 2.25, so holding starts
            // repeating only after that wait.
            if (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard || Time.realtimeSinceStartup >= (timeLastPressedKeyDown + keyDownTimeLimit)) {
                timeLastPressedKeyDown = Time.realtimeSinceStartup;
                pressedUp = true;
                lastTimeMovedUp = Time.realtimeSinceStartup + (delay * 2.25f);
            }
        }
        else if (moveUpKey && Time.realtimeSinceStartup >= lastTimeMovedUp + delay) {
            pressedUp = true;
            lastTimeMovedUp = Time.realtimeSinceStartup;
        }

        // Down.
        else if (moveDownKeyDown) {
            if (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard || Time.realtimeSinceStartup >= (timeLastPressedKeyDown + keyDownTimeLimit)) {
                timeLastPressedKeyDown = Time.realtimeSinceStartup;
                pressedDown = true;
                lastTimeMovedDown = Time.realtimeSinceStartup + (delay * 2.25f);
            }
        }
        else if (moveDownKey && Time.realtimeSinceStartup >= lastTimeMovedDown + delay) {
            pressedDown = true;
            lastTimeMovedDown = Time.realtimeSinceStartup;
        }

        // While the dev console is open, no selection or action input is handled, but the slide,
        // the layout and the right panel still update.
        if (!hero.ui.devConsole.IsOpen()) {
            // Select previous item.
            if (pressedUp) {
                // Moving up from the first item wraps to the last one.
                newSel = selectedIndex - 1;
                // For example, with 5 items, Up on index 0 gives -1, which becomes 4.
                if (newSel == -1) {
                    newSel = currentCategory.items.Count - 1;
                }
            }

            // Select next item.
            else if (pressedDown) {
                // Moving down from the last item wraps to the first one.
                newSel = selectedIndex + 1;
                // With 5 items, Down on index 4 gives 5, which becomes 0.
                if (newSel == currentCategory.items.Count) {
                    newSel = 0;
                }
            }

            // Hit left or A = action.
            else if (moveLeftKey) {
                // Left on a volume item lowers that level through hero.ui.vm. On any other item
                // except the decal one it does nothing.
                if (currentCategory.selectedItem == musicPanelItem) {
                    hero.ui.vm.LowerMusicLevel();
                }
                else if (currentCategory.selectedItem == soundEffectsPanelItem) {
                    hero.ui.vm.LowerSfxLevel();
                }
                else if (currentCategory.selectedItem == decalLimitPanelItem) {
                    // The decal limit is kept as notches from 0 to 10, and the real limit is
                    // notches × 50. For example, 4 notches give 200 and the maximum is 500. Left
                    // stops at 0.
                    int decalLimitNotches = PlayerPrefs.GetInt ("DecalLimitNotches");
                    if (decalLimitNotches > 0) {
                        decalLimitNotches--;
                        PlayerPrefs.SetInt ("DecalLimitNotches", decalLimitNotches);
                        PlayerPrefsManager.SavePlayerPrefs();
                        // The level creator's limit follows the pref at once. For example, 3
                        // notches give 150.
                        hero.levelCreator.decalLimit = decalLimitNotches * 50;
                        hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                    }
                }
            }

            // Hit right or D = action.
            else if (moveRightKey) {
                if (currentCategory.selectedItem == musicPanelItem) {
                    hero.ui.vm.RaiseMusicLevel();
                }
                else if (currentCategory.selectedItem == soundEffectsPanelItem) {
                    hero.ui.vm.RaiseSfxLevel();
                }
                else if (currentCategory.selectedItem == decalLimitPanelItem) {
                    // The same pref as for Left is read again, because only one of these branches
                    // runs per frame.
                    int decalLimitNotches = PlayerPrefs.GetInt ("DecalLimitNotches");
                    // Right stops at 10 notches, which is a limit of 500.
                    if (decalLimitNotches < 10) {
                        decalLimitNotches++;
                        PlayerPrefs.SetInt ("DecalLimitNotches", decalLimitNotches);
                        PlayerPrefsManager.SavePlayerPrefs();
                        hero.levelCreator.decalLimit = decalLimitNotches * 50;
                        hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                    }
                }
            }

            // Hit enter or space = action.
            else if (confirmButtonIsPressed && currentCategory.selectedItem != null) {

                // Special item actions.
                if (currentCategory.selectedItem.action != MassiveGuiPanelItemAction.None) {
                    // Items with an action run their case here. Items without one fall to the
                    // volume, decal and submenu branches further down.
                    switch (currentCategory.selectedItem.action) {
                        case MassiveGuiPanelItemAction.ChangeMobileMovementType: {
                            // The current type is read, swapped and announced, then written back
                            // below.
                            MobileMovementTouchType movementType = SettingsManager.Global.savedSettings.mobileMovementTouchType;
                            if (movementType == MobileMovementTouchType.Slider) {
                                movementType = MobileMovementTouchType.Static;
                                hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                                alert.ShowAlert ("Static Movement Enabled", AlertColor.Green, hero);
                            }
                            else if (movementType == MobileMovementTouchType.Static) {
                                movementType = MobileMovementTouchType.Slider;
                                hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                                alert.ShowAlert ("Slider Movement Enabled", AlertColor.Green, hero);
                            }

                            // The movement area is told through its Global instance, if one
                            // exists, using Unity's bool conversion.
                            if (MobileMovementArea.Global) {
                                MobileMovementArea.Global.OnMovementTypeChanged();
                            }

                            // The new type is saved after the movement area has been told about
                            // the change.
                            SettingsManager.Global.savedSettings.mobileMovementTouchType = movementType;
                            SettingsManager.Global.SaveSettings();
                            break;
                        }

                            /** Start dev cheats. **/
                        case MassiveGuiPanelItemAction.SetRoomCTF:
                            // Each debug action below calls DevConsole.Global and confirms with a
                            // green alert.
                            DevConsole.Global.SetRoomCTF();
                            alert.ShowAlert("Set Room CTF", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.SpawnChestWithAxe:
                            DevConsole.Global.SpawnChestWithAxe();
                            alert.ShowAlert("Spawn Chest With Axe", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.SpawnChestWithShield:
                            DevConsole.Global.SpawnChestWithShield();
                            alert.ShowAlert("Spawn Chest With Shield", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.SpawnChestWithOutfit:
                            DevConsole.Global.SpawnChestWithOutfit();
                            alert.ShowAlert("Spawn Chest With Outfit", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.SpawnChestWithHeadgear:
                            DevConsole.Global.SpawnChestWithHeadgear();
                            alert.ShowAlert("Spawn Chest With Headgear", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.GiveAllWeapons:
                            DevConsole.Global.GiveAllWeapons();
                            alert.ShowAlert("Give All Weapons", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.SetRoomJazza:
                            DevConsole.Global.SetRoomJazza();
                            alert.ShowAlert("Set Room Jazza", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.SetRoomHydra:
                            DevConsole.Global.SetRoomHydra();
                            alert.ShowAlert("Set Room Hydra", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.SetRoomKidnapping:
                            DevConsole.Global.SetRoomKidnapping(hero);
                            alert.ShowAlert("Set Room Kidnapping", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.ForceItemRarity5:
                            // The three rarity overrides only set
                            // DevConsole.Global.forceItemRarity. They spawn nothing by themselves.
                            DevConsole.Global.forceItemRarity = 5;
                            alert.ShowAlert("Item rarity set to 5", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.ForceItemRarity6:
                            DevConsole.Global.forceItemRarity = 6;
                            alert.ShowAlert("Item rarity set to 6", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.ForceItemRarity7:
                            DevConsole.Global.forceItemRarity = 7;
                            alert.ShowAlert("Item rarity set to 7", AlertColor.Green, hero);
                            break;

                        case MassiveGuiPanelItemAction.SkipRoom:
                            DevConsole.Global.SkipRoom();
                            alert.ShowAlert("Ready to skip", AlertColor.Green, hero);
                            break;
                            /** End dev cheats. **/

                        case MassiveGuiPanelItemAction.ToggleAllowBlood: {
                            // This toggle is saved through SettingsManager rather than
                            // PlayerPrefs.
                            if (SettingsManager.Global.savedSettings.allowBlood) {
                                SettingsManager.Global.savedSettings.allowBlood = false;
                                alert.ShowAlert("Blood: DISABLED", AlertColor.Green, hero);
                            }
                            else {
                                SettingsManager.Global.savedSettings.allowBlood = true;
                                alert.ShowAlert("Blood: ENABLED", AlertColor.Green, hero);
                            }
                            SettingsManager.Global.SaveSettings();
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.ToggleScorchMarks: {
                            int newAllowScorchMarksValue = 1;
                            // If the key is missing, the value becomes 1 and no alert is shown.
                            // Init normally creates the key set to 1, so this branch covers prefs
                            // that were cleared later.
                            if (PlayerPrefs.HasKey("AllowScorchMarks")) {
                                if (PlayerPrefs.GetInt("AllowScorchMarks") == 1) {
                                    newAllowScorchMarksValue = 0;
                                    alert.ShowAlert("Scorch Marks: OFF", AlertColor.Green, hero);
                                }
                                else {
                                    newAllowScorchMarksValue = 1;
                                    alert.ShowAlert("Scorch Marks: ON", AlertColor.Green, hero);
                                }
                            }
                            PlayerPrefs.SetInt ("AllowScorchMarks", newAllowScorchMarksValue);
                            PlayerPrefsManager.SavePlayerPrefs();
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.WiiUSaveGame:
                            break;

                        case MassiveGuiPanelItemAction.SetTargetFps_NegativeOne: {
                            // -1 is what the Maximum FPS item asks for.
                            FpsManager.SetTargetFps(-1);
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.SetTargetFps_Thirty: {
                            FpsManager.SetTargetFps(30);
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.SetTargetFps_Sixty: {
                            FpsManager.SetTargetFps(60);
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.ToggleFpsCounter: {
                            FpsManager.Global.ToggleFpsCounter();
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.ToggleXInput: {
                            // The pref is toggled first and read afterwards, so the alert names
                            // the new state.
                            DevHelper.ToggleXInputPlayerPref();
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            string alertText = null;
                            if (PlayerPrefs.GetInt("EnableXInput") == 1) {
                                alertText = "XInput ENABLED.\nRestart Tallowmere to apply.";
                            }
                            else {
                                alertText = "XInput DISABLED.\nRestart Tallowmere to apply.";
                            }
                            alert.ShowAlert(alertText, AlertColor.Green, hero);
                            break;
                        }

                        case MassiveGuiPanelItemAction.RepositionMobileButtons: {
                            // Needs an object tagged MobileInputTypeHandler. Touch input is
                            // switched on, the button editor is shown and the menu slides away.
                            GameObject.FindWithTag("MobileInputTypeHandler").GetComponent<MobileInputTypeHandler>().ActivateTouchScreen();
                            hero.mobileButtonArea.mobileButtonPositionEditor.gameObject.SetActive(true);
                            SlideDown();
                            break;
                        }
                            
                        case MassiveGuiPanelItemAction.StartChallenge: {
                            // Create a persistent QuickRestart object.
                            GameObject qrGo = new GameObject();
                            qrGo.name = "QUICK_RESTART";
                            qrGo.tag = "QUICK_RESTART";
                            // The QuickRestart object has to survive the level load that follows.
                            GameObject.DontDestroyOnLoad(qrGo);
                            QuickRestart qr = qrGo.AddComponent<QuickRestart>();
                            // The challenge run starts with kittensToKill at 0.
                            qr.kittensToKill = 0;

                            // The chosen challenge is set on the manager before the level load is
                            // scheduled.
                            ChallengeManager.Get().SetCurrentChallenge(currentCategory.selectedItem.challenge);

                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            SlideDown();
                            hero.ui.bigBlackScreenOverlay.ShowOverlay();
                            // The level loads only once the overlay has finished covering the
                            // screen.
                            hero.levelCreator.Invoke("LoadNewLevel", BigBlackScreenOverlay.duration);
                            break;
                        }

                        case MassiveGuiPanelItemAction.InvertDPadXAxis: {
                            // Each axis toggle flips one flag and writes the hero's input file
                            // straight away, so the choice persists.
                            hero.input.invertDPadXAxis = !hero.input.invertDPadXAxis;
                            HeroInput.SaveInputToFile(hero);
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.InvertDPadYAxis: {
                            hero.input.invertDPadYAxis = !hero.input.invertDPadYAxis;
                            HeroInput.SaveInputToFile(hero);
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }
                        
                        case MassiveGuiPanelItemAction.InvertThumbstickXAxis: {
                            hero.input.invertThumbstickXAxis = !hero.input.invertThumbstickXAxis;
                            HeroInput.SaveInputToFile(hero);
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.InvertThumbstickYAxis: {
                            hero.input.invertThumbstickYAxis = !hero.input.invertThumbstickYAxis;
                            HeroInput.SaveInputToFile(hero);
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.ReassignController: {
                            // heroIndexForControllerAssignment is a 0-based index into heroes, set
                            // in Init from the position in PlayerInputTypes. Both lists need to
                            // line up.
                            hero.ui.inputDeviceReassigner.hero = hero.ui.gameInfo.heroes[currentCategory.selectedItem.heroIndexForControllerAssignment];
                            // The prompt shows the 1-based player number. For example, index 1
                            // gives "Player 2".
                            hero.ui.inputDeviceReassigner.text.text = "Player " + (currentCategory.selectedItem.heroIndexForControllerAssignment + 1) + ", press any button on the controller you want to use, or press Spacebar to use the keyboard.";
                            // The reassigner is shown only after its hero and its prompt have been
                            // set.
                            hero.ui.inputDeviceReassigner.gameObject.SetActive(true);
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            SlideDown();
                            // The game is paused after the slide-down starts. The slide runs on
                            // SmoothStepHelperRealTime, so it still finishes at timeScale 0.
                            Time.timeScale = 0f;
                            break;
                        }

                        case MassiveGuiPanelItemAction.AllowVibration: {
                            // For example, the second hero reads and writes the
                            // Hero1_AllowVibration key.
                            int heroIndexForSave = hero.ui.gameInfo.heroes.IndexOf(hero);
                            // The vibration setting is stored per hero under a key built from the
                            // hero's index in the heroes list. A hero missing from the list gives
                            // index -1, which is still a usable key.
                            int allowVibrationValue = PlayerPrefs.GetInt("Hero" + heroIndexForSave + "_AllowVibration");
                            // If we're allowing, switch to not allowing.
                            if (allowVibrationValue == 1) {
                                // A missing key reads as 0, so the first toggle stores 1.
                                PlayerPrefs.SetInt("Hero" + heroIndexForSave + "_AllowVibration", 0);
                            }
                            // If we're not allowing, switch to allowing.
                            else {
                                PlayerPrefs.SetInt("Hero" + heroIndexForSave + "_AllowVibration", 1);
                            }
                            PlayerPrefsManager.SavePlayerPrefs();
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.SetAntiAliasing: {
                            // The setting is applied at once and saved in PlayerPrefs.
                            QualitySettings.antiAliasing = currentCategory.selectedItem.antiAliasingAmount;
                            PlayerPrefs.SetInt("AntiAliasingAmount", currentCategory.selectedItem.antiAliasingAmount);
                            PlayerPrefsManager.SavePlayerPrefs();
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.ResetIosAchievements: {
                            // These calls need an object tagged GameCenterAuthenticated. Without
                            // one, a red alert is shown and nothing is reset.
                            if (GameObject.FindGameObjectWithTag("GameCenterAuthenticated") != null) {
                                // The object tagged IS_IOS has to carry the IosNativeHelper.
                                GameObject.FindWithTag("IS_IOS").GetComponent<IosNativeHelper>().ResetIosAchievements();
                                alert.ShowAlert("Done", AlertColor.Green, hero);
                                hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            }
                            else {
                                alert.ShowAlert("Error: Not logged into Game Center", AlertColor.Red, hero);
                            }
                            break;
                        }

                        case MassiveGuiPanelItemAction.ToggleUpDownNavigatesWeaponWheel: {
                            // The stored values are 1 and -1. Any other value, including a missing
                            // key that reads as 0, counts as off, so the first toggle turns it on.
                            if (PlayerPrefs.GetInt ("UpDownNavigatesWeaponWheel") == 1) {
                                PlayerPrefs.SetInt ("UpDownNavigatesWeaponWheel", -1);
                            }
                            else {
                                PlayerPrefs.SetInt ("UpDownNavigatesWeaponWheel", 1);
                            }
                            PlayerPrefsManager.SavePlayerPrefs();
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.ToggleAutomaticControllerInputSelection: {
                            // Same 1 / -1 scheme: any value other than 1 switches the setting to
                            // 1.
                            if (AutomaticDeviceSelectionManager.Global.SettingValue == 1) {
                                AutomaticDeviceSelectionManager.Global.SettingValue = -1;
                            }
                            else {
                                AutomaticDeviceSelectionManager.Global.SettingValue = 1;
                            }
                            
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.ToggleAutoEquipOnOrOff: {
                            // A missing key reads as 0, which is not 1, so the first toggle stores
                            // 1.
                            int autoEquipValue = PlayerPrefs.GetInt("AutoEquipBetterLoot");
                            if (autoEquipValue == 1) {
                                PlayerPrefs.SetInt ("AutoEquipBetterLoot", -1);
                            }
                            else {
                                PlayerPrefs.SetInt ("AutoEquipBetterLoot", 1);
                            }
                            PlayerPrefsManager.SavePlayerPrefs();
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.SelectAttributeForItemComparison: {
                            // The enum is saved as its int value.
                            PlayerPrefs.SetInt ("ChosenItemComparisonAttributeType", (int)currentCategory.selectedItem.autoEquip_EquipmentAttributeType);
                            PlayerPrefsManager.SavePlayerPrefs();
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            break;
                        }

                        case MassiveGuiPanelItemAction.ChangeFontSize: {
                            // The font size changes with no sound and no alert.
                            hero.ui.fontSizeHelper.IncrementFontSize();
                            break;
                        }

                        case MassiveGuiPanelItemAction.ShowSteamLeaderboards: {
                            // Only when steamManager exists is the tagged overlay helper asked,
                            // through SendMessage, to open the leaderboard page.
                            if (hero.ui.steamManager != null) {
                                GameObject.FindWithTag("SteamOverlayHelper").SendMessage("OpenURL", "http://steamcommunity.com/stats/YOUR_STEAM_APP_ID/leaderboards/YOUR_LEADERBOARD_ID");
                            }
                            else {
                                alert.ShowAlert("Error: Not logged into Steam", AlertColor.Red, hero);
                            }
                            break;
                        }

                        case MassiveGuiPanelItemAction.ShowIosLeaderboards: {
                            // Both Game Center views need the GameCenterAuthenticated object and
                            // the IosNativeHelper on the IS_IOS object.
                            if (GameObject.FindGameObjectWithTag("GameCenterAuthenticated") != null) {
                                GameObject.FindWithTag("IS_IOS").GetComponent<IosNativeHelper>().ShowLeaderboards();
                            }
                            else {
                                alert.ShowAlert ("Error: Not logged into Game Center", AlertColor.Red, hero);
                            }
                            break;
                        }

                        case MassiveGuiPanelItemAction.ShowIosAchievements: {
                            if (GameObject.FindGameObjectWithTag("GameCenterAuthenticated") != null) {
                                GameObject.FindWithTag("IS_IOS").GetComponent<IosNativeHelper>().ShowAchievements();
                            }
                            else {
                                alert.ShowAlert ("Error: Not logged into Game Center", AlertColor.Red, hero);
                            }
                            break;
                        }

                        case MassiveGuiPanelItemAction.UseKeyboard: {
                            // Singleplayer mode with a different input type.
                            if (hero.ui.gameInfo.heroes.Count == 1 && hero.ui.gameInfo.PlayerInputTypes[hero.player.number - 1] != LocalCoopSetupInputType.Keyboard) {
                                AutomaticDeviceSelectionManager.Global.SettingValue = -1;
                            }
                            // player.number is 1-based, while PlayerInputTypes is indexed from 0.
                            hero.ui.gameInfo.PlayerInputTypes[hero.player.number - 1] = LocalCoopSetupInputType.Keyboard;
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            // After the type changes, the button prompts are refreshed and the
                            // input file is saved.
                            hero.interactionText.UpdateButtonMaterial(hero);
                            HeroInput.SaveInputToFile(hero);
                            break;
                        }

                        case MassiveGuiPanelItemAction.UseXboxGamepad: {
                            // Gamepad types are only accepted when InControl reports at least one
                            // device. Otherwise the stored input type is left unchanged.
                            if (AControllerIsConnected) {
                                // The gamepad choices store the type for this hero, but unlike the
                                // keyboard choice they leave the automatic-selection setting as it
                                // is.
                                hero.ui.gameInfo.PlayerInputTypes[hero.player.number - 1] = LocalCoopSetupInputType.Xbox;
                                hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                                hero.interactionText.UpdateButtonMaterial(hero);
                                HeroInput.SaveInputToFile(hero);
                            }
                            else {
                                DisplayNoControllerDetectedAlert(hero);
                            }
                            break;
                        }

                        case MassiveGuiPanelItemAction.UsePlayStationGamepad: {
                            if (AControllerIsConnected) {
                                hero.ui.gameInfo.PlayerInputTypes[hero.player.number - 1] = LocalCoopSetupInputType.PlayStation;
                                hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                                hero.interactionText.UpdateButtonMaterial(hero);
                                HeroInput.SaveInputToFile(hero);
                            }
                            else {
                                DisplayNoControllerDetectedAlert(hero);
                            }
                            break;
                        }

                        case MassiveGuiPanelItemAction.ShowPlayerColumns: {
                            hero.ui.vm.PlaySoundEffect (leftPanel.itemSelectSound);
                            // The player columns are shown for this hero and the menu slides away.
                            hero.ui.playerColumnManager.ShowColumns (hero);
                            SlideDown ();
                            break;
                        }

                        case MassiveGuiPanelItemAction.CreateNewLocalCoopGame: {
                            GameObject koCoopGo = GameObject.FindWithTag("KEYBOARD_COOP");
                            if (koCoopGo != null) {
                                // Any earlier keyboard co-op marker is removed, so the coop setup
                                // does not treat this as a keyboard game.
                                Destroy(koCoopGo);
                            }

                            // CreateNewGame reads this flag to load the co-op setup scene instead
                            // of a new level.
                            loadLocalCoopScene = true;
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            // The co-op save for the current hero count is only deleted when more
                            // than one hero is playing and the cheat lines are hidden.
                            if (hero.ui.gameInfo.heroes.Count > 1 && !hero.ui.devConsole.cheatLines.gameObject.activeSelf) {
                                GameSaver.DeleteSavedGameFile(hero.ui.gameInfo.heroes.Count);
                            }
                            // CreateNewGame ignores the request unless the level creator is Idle.
                            CreateNewGame();
                            break;
                        }

                        case MassiveGuiPanelItemAction.CreateNewKeyboardCoopGame: {
                            GameObject koCoopGo = GameObject.FindWithTag("KEYBOARD_COOP");
                            // The old marker is removed first, so exactly one KEYBOARD_COOP object
                            // exists.
                            if (koCoopGo != null) {
                                Destroy(koCoopGo);
                            }

                            // Create a GameObject with tag "KEYBOARD_COOP" that is persistent.
                            GameObject go = new GameObject();
                            go.name = "KEYBOARD_COOP";
                            go.tag = "KEYBOARD_COOP";
                            // The marker must survive the scene load. The coop setup and the next
                            // Init find it by tag.
                            GameObject.DontDestroyOnLoad(go);

                            loadLocalCoopScene = true;
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            if (hero.ui.gameInfo.heroes.Count > 1 && !hero.ui.devConsole.cheatLines.gameObject.activeSelf) {
                                GameSaver.DeleteSavedGameFile(hero.ui.gameInfo.heroes.Count);
                            }
                            CreateNewGame();
                            break;
                        }

                        case MassiveGuiPanelItemAction.TogglePunishment: {
                            // The punishment's flag is flipped before the label is rebuilt from
                            // it.
                            currentCategory.selectedItem.punishment.isEnabled = !currentCategory.selectedItem.punishment.isEnabled;
                            // The index is saved because UpdatePunishmentItems may rebuild the
                            // item list. The selection is then restored by position rather than by
                            // reference.
                            int infoSelectedIndex = currentCategory.items.IndexOf(currentCategory.selectedItem);
                            
                            // Enabled punishments get a green checkmark in front of the
                            // description. Disabled ones get no prefix.
                            string string0 = currentCategory.selectedItem.punishment.isEnabled ? "<color=#05cb00>" + Symbols.Checkmark + "</color> " : string.Empty;
                            string string1 = string0 + currentCategory.selectedItem.punishment.description;

                            // Disabled punishments use the punisher's deactivated color.
                            string hexColor = currentCategory.selectedItem.punishment.isEnabled ? "#ffffff" : hero.ui.punisher.deactivatedColor;
                            currentCategory.selectedItem.SetText(string1, hexColor);
                            
                            hero.ui.punisher.UpdatePunishmentItems();
                            // The item is selected again after the rebuild, so the panel shows the
                            // toggled punishment.
                            currentCategory.SetSelectedItem(currentCategory.items[infoSelectedIndex]);
                            alert.ShowAlert("Punishment " + (currentCategory.selectedItem.punishment.isEnabled ? "ACTIVATED" : "DEACTIVATED") + ".", AlertColor.Green, hero);
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            hero.ui.punisher.UpdateBreadcrumb();
                            // The punishments category is made current again after its items have
                            // been rebuilt.
                            hero.ui.punisher.punishmentsCat.SetAsCurrentCategory();
                            // currentCategory is the punishments category again at this point, so
                            // the selected item's punishment is the one passed to
                            // finalPunishments.
                            hero.ui.punisher.finalPunishments.TogglePunishment(currentCategory.selectedItem.punishment);
                            break;
                        }

                        case MassiveGuiPanelItemAction.EditControlsForKeyboardCoopPlayer: {
                            // Opens the edit screen for the hero stored on the item, which need
                            // not be the hero who owns this menu.
                            hero.ui.editControls.ShowControls(currentCategory.selectedItem.keyboardCoopHero);
                            SlideDown();
                            break;
                        }

                        case MassiveGuiPanelItemAction.EditControls: {
                            hero.ui.editControls.ShowControls(hero);
                            SlideDown();
                            break;
                        }

                        case MassiveGuiPanelItemAction.ShowHighScores: {
                            // kittensSacrificed is passed as the score to show.
                            hero.ui.highScoresGUI.ShowHighScores(hero.kittensSacrificed, hero);
                            SlideDown();
                            break;
                        }

                        case MassiveGuiPanelItemAction.ShowTutorial: {
                            // The tutorial needs normal time, because the menu may have paused the
                            // game.
                            TimeScaleHelper.SetTimeScale(1f); // Just in case.
                            hero.ui.tutorial.BeginTutorial();
                            // The selection goes back to the first item, so reopening the menu
                            // does not start on Tutorial.
                            currentCategory.SetSelectedItem(currentCategory.items[0]);
                            SlideDown();
                            break;
                        }

                        case MassiveGuiPanelItemAction.ToggleFullScreen: {
                            // Only the full-screen state flips. The resolution stays as it is.
                            Screen.fullScreen = !Screen.fullScreen;
                            break;
                        }

                        case MassiveGuiPanelItemAction.SetResolution: {
                            if (currentCategory.selectedItem.useMobileScreenSize) {
                                Debug.Log("Setting resolution to " + currentCategory.selectedItem.mobileScreenSize);
                                // Mobile sizes are rounded and applied full-screen. They are also
                                // saved so the choice can be restored.
                                Screen.SetResolution(Mathf.RoundToInt(currentCategory.selectedItem.mobileScreenSize.x), Mathf.RoundToInt(currentCategory.selectedItem.mobileScreenSize.y), true);
                                // Saved under Mobile_ChosenScreenWidth and
                                // Mobile_ChosenScreenHeight as rounded ints.
                                PlayerPrefs.SetInt ("Mobile_ChosenScreenWidth", Mathf.RoundToInt(currentCategory.selectedItem.mobileScreenSize.x));
                                PlayerPrefs.SetInt ("Mobile_ChosenScreenHeight", Mathf.RoundToInt(currentCategory.selectedItem.mobileScreenSize.y));
                                PlayerPrefsManager.SavePlayerPrefs();
                                hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                            }
                            else {
                                // Desktop sizes keep the current full-screen state and use the
                                // listed refresh rate.
                                Screen.SetResolution(currentCategory.selectedItem.resolution.width, currentCategory.selectedItem.resolution.height, Screen.fullScreen, currentCategory.selectedItem.resolution.refreshRate);
                            }
                            break;
                        }

                        case MassiveGuiPanelItemAction.SellAllJunk: {
                            break;
                        }

                        case MassiveGuiPanelItemAction.Sell: {
                            // The sold object's components decide which inventory list it leaves
                            // and what replaces it.
                            GameObject correspondingGo = currentCategory.selectedItem.correspondingGameObject;
                            Weapon2 weapon = correspondingGo.GetComponent<Weapon2>();
                            Shield shield = correspondingGo.GetComponent<Shield>();
                            Outfit outfit = correspondingGo.GetComponent<Outfit>();
                            Hat hat = correspondingGo.GetComponent<Hat>();
                            InventoryItem inventoryItemToSell = correspondingGo.GetComponent<InventoryItem>();

                            // The hero must keep at least one weapon, shield and outfit. Hats have
                            // no such limit.
                            if (weapon != null && hero.inventory.GetWeaponCount() == 1) {
                                alert.ShowAlert("Can't sell your only weapon.", AlertColor.Red, hero);
                            }
                            else if (shield != null && hero.em.shields.Count == 1) {
                                alert.ShowAlert("Can't sell your only shield.", AlertColor.Red, hero);
                            }
                            else if (outfit != null && hero.em.outfits.Count == 1) {
                                alert.ShowAlert("Can't sell your only outfit.", AlertColor.Red, hero);
                            }
                            else {
                                // The sell value always uses the Home merchant price, whichever
                                // merchant is open, times MerchantSellReduction. For example, a
                                // base price of 250 gives RoundToInt(250 × 0.4) = 100 coins.
                                int goCoinSellValue = Mathf.RoundToInt(Merchant.GetPurchasePriceOfObject(correspondingGo, MerchantType.Home) * MerchantSellReduction);
                                foreach (Hero heroToPay in hero.ui.gameInfo.heroes) {
                                    // Sale proceeds are split evenly across all heroes, each share
                                    // rounded on its own. For example, a base price of 100 gives
                                    // 100 × 0.4 = 40 coins; with 3 heroes each gets
                                    // RoundToInt(13.33) = 13, so 39 coins are paid out in total.
                                    heroToPay.GiveCoins(Mathf.RoundToInt(goCoinSellValue / (hero.ui.gameInfo.heroes.Count * 1f)));
                                }
                                // itemsSold and the coin display update once per sale, however
                                // many heroes were paid.
                                hero.stats.itemsSold += 1;
                                HeroCollectablesText.UpdateCoinText(hero);
                                hero.ui.vm.PlaySoundEffect(this.hero.coinSound);

                                // Consumable quantity.
                                bool destroyParentGameObject = true;
                                Consumable consumable = correspondingGo.GetComponent<Consumable>();
                                if (consumable != null) {
                                    // Consumables are sold one at a time. The panel item and the
                                    // GameObject stay while quantity is above 0, and only the
                                    // detail text is refreshed.
                                    consumable.quantity -= 1;
                                    if (consumable.quantity > 0) {
                                        destroyParentGameObject = false;
                                        // The new detail text repeats the sell price from the
                                        // stored MerchantValue times MerchantSellReduction, cast
                                        // to int.
                                        currentCategory.selectedItem.detailText = consumable.GetDescriptionForRightPanel() + "\n\n<color=" + Coin.fontColor + ">Sell one for " + NumberHelper.NumberFormat((int)(correspondingGo.GetComponent<MerchantValue>().coins * MerchantSellReduction)) + " Coins</color>";
                                        rightPanel.text.text = currentCategory.selectedItem.detailText;
                                    }
                                    else {
                                        // The last unit is removed from the inventory here. The
                                        // GameObject is destroyed further down.
                                        hero.inventory.items.Remove(consumable);
                                    }
                                }

                                // Outfit.
                                else if (outfit != null) {
                                    // The outfit is removed before a replacement is chosen, so
                                    // outfits[0] is never the sold one.
                                    hero.em.outfits.Remove(outfit);
                                    // If the sold outfit was being worn, the first remaining one
                                    // is worn instead. The count check above guarantees at least
                                    // one is left.
                                    if (hero.outfit == outfit) {
                                        hero.em.outfits[0].Equip(hero);
                                    }
                                }
                                    
                                // Shield.
                                else if (shield != null) {
                                    hero.em.shields.Remove(shield);
                                    // Same as outfits: the first remaining shield is equipped if
                                    // the sold one was in use.
                                    if (hero.shield == shield) {
                                        hero.em.shields[0].Equip(hero);
                                    }
                                }

                                // Weapon.
                                else if (weapon != null) {
                                    // Stays null unless the wheel search below finds the slot
                                    // holding this weapon.
                                    WeaponWheelSlot correspondingWeaponWheelSlot = null;
                                    string weaponTag = weapon.gameObject.tag;
                                    int numberOfSimilarWeaponsInInventory = 0;
                                    // The weapon-wheel refill only runs for a single hero with
                                    // auto-equip on. Otherwise correspondingWeaponWheelSlot stays
                                    // null and the refill below is skipped.
                                    if (hero.ui.gameInfo.heroes.Count == 1 && Hero.AutoEquipBetterLoot()) {
                                        numberOfSimilarWeaponsInInventory = 0;
                                        // Counts the wheel slots holding a weapon with the same
                                        // tag. When the sold weapon is the only one of its tag on
                                        // the wheel, the count is 1.
                                        foreach (WeaponWheelSlot slot in hero.ui.weaponWheel.slots) {
                                            if (slot.correspondingInventoryItem != null) {
                                                // Find the weapon wheel slot holding this weapon, and count similar weapons on the wheel.
                                                if (slot.correspondingInventoryItem.GetComponent<Weapon2>() == weapon) {
                                                    correspondingWeaponWheelSlot = slot;
                                                }
                                                if (slot.correspondingInventoryItem.gameObject.tag == weapon.gameObject.tag) {
                                                    numberOfSimilarWeaponsInInventory++;
                                                }
                                            }
                                        }
                                    }

                                    // The weapon leaves the inventory before the replacement
                                    // search, so the search cannot pick it.
                                    hero.inventory.items.Remove(weapon);

                                    // The slot is refilled only when the sold weapon was the only
                                    // one of its tag on the wheel, so the slot keeps a weapon of
                                    // that type if the inventory still has one.
                                    if (correspondingWeaponWheelSlot != null && numberOfSimilarWeaponsInInventory == 1) {
                                        // Find the best weapon in our inventory for the corresponding weapon wheel slot.
                                        Weapon2 betterWeapon = null;
                                        // bwv carries the last comparison result, and iwv is
                                        // passed by ref to the comparison.
                                        int bwv = 0;
                                        int iwv = 0;

                                        foreach (InventoryItem inventoryItem in hero.inventory.items) {
                                            // Only weapons with the sold weapon's tag compete. The
                                            // first match becomes the starting best.
                                            if (inventoryItem.gameObject.tag == weaponTag) {
                                                if (betterWeapon == null) {
                                                    betterWeapon = inventoryItem.GetComponent<Weapon2>();
                                                }
                                                else {
                                                    bwv = HeroEquipmentText.GetBetterOrWorseIndicatorValue(bwv, betterWeapon.GetComponent<EquipmentAttributes>(), inventoryItem.GetComponent<EquipmentAttributes>(), ref iwv);
                                                    // bwv == 1 means the candidate is rated better than
                                                    // the current best, so the best is replaced. Any
                                                    // other result keeps the current best.
                                                    if (bwv == 1) {
                                                        betterWeapon = inventoryItem.GetComponent<Weapon2>();
                                                    }
                                                }
                                            }
                                        }

                                        // Replace in correspondingWeaponWheelSlot.
                                        if (betterWeapon != null) {
                                            // The chosen weapon takes over the sold weapon's wheel
                                            // slot.
                                            hero.ui.weaponWheel.AddInventoryItemToWheel(betterWeapon, correspondingWeaponWheelSlot);
                                        }
                                    }
                                }
                                // Hat.
                                else if (hat != null) {
                                    hero.em.hats.Remove(hat);
                                    // Hats may run out. In that case nothing is re-equipped.
                                    if (hero.em.hats.Count > 0) {
                                        hero.em.hats[0].Equip(hero);
                                    }
                                }

                                // Remove object if consumableQuantity == 0.
                                if (destroyParentGameObject) {
                                    // The selected panel item is destroyed first.
                                    currentCategory.DestroySelectedItem();

                                    // Remove the corresponding InventoryItem from the inventory and weapon wheel.
                                    if (inventoryItemToSell != null) {
                                        // List.Remove does nothing when the item is already gone,
                                        // as it is for the consumables and weapons removed above.
                                        hero.inventory.items.Remove(inventoryItemToSell);
                                        // If the sold item was equipped, the first remaining
                                        // inventory item is equipped in its place.
                                        if (hero.inventory.equippedItem == inventoryItemToSell) {
                                            // The first remaining inventory item is equipped, with
                                            // the same true flag as in the Equip action.
                                            hero.inventory.Equip(hero.inventory.items[0].gameObject, true);
                                        }
                                        // The item also leaves the weapon wheel.
                                        hero.ui.weaponWheel.RemoveInventoryItemFromWheel(inventoryItemToSell);
                                    }

                                    // The panel item and the inventory entry are removed before
                                    // the GameObject is destroyed, so nothing is left holding the
                                    // destroyed object.
                                    Destroy(correspondingGo);
                                }

                                alert.ShowAlert("Transaction complete.", AlertColor.Green, hero);
                            }

                            break;
                        }

                        case MassiveGuiPanelItemAction.SlideDown: {
                            // The menu closes and, as with the Tutorial item, the selection goes
                            // back to the first item.
                            SlideDown();
                            currentCategory.SetSelectedItem(currentCategory.items[0]);
                            break;
                        }

                        case MassiveGuiPanelItemAction.Equip: {
                            // The component checks run outfit, shield, then hat. Anything else is
                            // equipped through the inventory.
                            Outfit outfit = currentCategory.selectedItem.correspondingGameObject.GetComponent<Outfit>();
                            Shield shield = currentCategory.selectedItem.correspondingGameObject.GetComponent<Shield>();
                            Hat hat = currentCategory.selectedItem.correspondingGameObject.GetComponent<Hat>();
                            if (outfit != null) {
                                outfit.Equip(hero);
                                alert.ShowAlert ("Outfit equipped.", AlertColor.Green, hero);
                            }
                            else if (shield != null) {
                                shield.Equip(hero);
                                alert.ShowAlert ("Shield equipped.", AlertColor.Green, hero);
                            }
                            else if (hat != null) {
                                hat.Equip(hero);
                                alert.ShowAlert("Headgear equipped.", AlertColor.Green, hero);
                            }
                            else {
                                hero.inventory.Equip(currentCategory.selectedItem.correspondingGameObject, true);
                                alert.ShowAlert ("Item equipped.", AlertColor.Green, hero);
                            }

                            // An equip sound plays only when the object has RarityNames with a
                            // sound set.
                            RarityNames rarityNames = currentCategory.selectedItem.correspondingGameObject.GetComponent<RarityNames>();
                            if (rarityNames != null && rarityNames.equipSound != null) {
                                hero.ui.vm.PlaySoundEffect(rarityNames.equipSound);
                            }
                            break;
                        }

                        case MassiveGuiPanelItemAction.Purchase: {
                            // Purchases check the punishment bans first and the coins second.
                            GameObject correspondingGo = currentCategory.selectedItem.correspondingGameObject;
                            // Purchases are refused for potion types banned by active punishments,
                            // before any coins are checked.
                            if (hero.ui.punisher.finalPunishments.NoAntiStunPotions() && correspondingGo.GetComponent<AntiStunPotion>() != null) {
                                alert.ShowAlert("No Anti-stun Potions allowed.", AlertColor.Red, hero);
                            }
                            else if (hero.ui.punisher.finalPunishments.NoHealingPotions() && correspondingGo.GetComponent<HealthPotion>() != null) {
                                alert.ShowAlert("No healing potions allowed.", AlertColor.Red, hero);
                            }
                            else {
                                MerchantValue merchantValue = correspondingGo.GetComponent<MerchantValue>();
                                // The charge is rebuilt from the stored MerchantValue plus the
                                // same rarity surcharge that was shown. The listed price and the
                                // amount spent therefore come from the same two parts.
                                int coinCost = merchantValue.coins + MassiveGui.GetExtraCoinCostWhenBuyingSomething(correspondingGo.GetComponent<EquipmentAttributes>());
                                // Nothing is spent when the hero cannot cover the full cost,
                                // including the surcharge.
                                if (hero.coins >= coinCost) {
                                    hero.SpendCoins(coinCost);
                                    hero.stats.itemsPurchased += 1;
                                    HeroCollectablesText.UpdateCoinText(hero);
                                    hero.ui.vm.PlaySoundEffect (this.hero.coinSound);

                                    Weapon2 weapon = correspondingGo.GetComponent<Weapon2>();
                                    Shield shield = correspondingGo.GetComponent<Shield>();
                                    Garment garment = correspondingGo.GetComponent<Garment>();
                                    Consumable consumable = correspondingGo.GetComponent<Consumable>();

                                    // A bought weapon is added to the inventory and equipped at
                                    // once.
                                    if (weapon != null) {
                                        hero.inventory.AddItemToInventory(weapon);
                                        hero.inventory.Equip(weapon.gameObject, true);
                                    }
                                    else if (shield != null) {
                                        // Shields and garments are equipped straight away through
                                        // their own Equip method.
                                        shield.Equip(hero);
                                    }
                                    else if (garment != null) {
                                        garment.Equip(hero);
                                    }
                                    else if (consumable != null) {
                                        // A consumable is bought as a fresh copy. The original
                                        // stays in the merchant's stock, and its panel item is
                                        // kept.
                                        Consumable newConsumable = Instantiate(consumable.gameObject).GetComponent<Consumable>();
                                        hero.inventory.AddItemToInventory(newConsumable);
                                    }

                                    // Delete this itemInfo panel and associated InventoryItem.
                                    if (consumable == null) {
                                        currentCategory.DestroySelectedItem();
                                    }

                                    // Remove GameObject from parent Merchant.
                                    if (currentCategory.merchant != null) {
                                        // The bought object leaves the merchant's stock, and the
                                        // hero-items list is rebuilt so it can be sold back.
                                        currentCategory.merchant.itemsForSale.Remove(correspondingGo);
                                        currentCategory.merchant.CreateHeroItemsCatAndPanelItems();
                                    }

                                    alert.ShowAlert("Purchase complete.", AlertColor.Green, hero);
                                }
                                else {
                                    alert.ShowAlert("Insufficient funds.", AlertColor.Red, hero);
                                }
                            }
                            break;
                        }

                        case MassiveGuiPanelItemAction.CreateNewGame: {
                            // A plain new game removes any keyboard co-op marker and the root
                            // NewGameInfo object before restarting.
                            GameObject koCoopGo = GameObject.FindWithTag("KEYBOARD_COOP");
                            if (koCoopGo != null) {
                                Destroy (koCoopGo);
                            }
                            hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);

                            GameObject newGameInfoGo = GameObject.Find("/NewGameInfo");
                            if (newGameInfoGo != null) {
                                Destroy(newGameInfoGo);
                            }

                            // The save file is only deleted for a one-hero game, and not while the
                            // cheat lines are showing.
                            if (hero.ui.gameInfo.heroes.Count == 1 && !hero.ui.devConsole.cheatLines.gameObject.activeSelf) {
                                // Only the one-hero save slot is deleted here.
                                GameSaver.DeleteSavedGameFile(1);
                            }

                            CreateNewGame();
                            break;
                        }

                        case MassiveGuiPanelItemAction.ExitGame: {
                            hero.ui.vm.PlaySoundEffect (leftPanel.itemSelectSound);
                            // The camera container is switched off while the screen fades out.
                            hero.ui.cameraContainer.enabled = false;
                            // The time scale is reset so the Invoke below, which runs in scaled
                            // time, is not held back by a pause.
                            Time.timeScale = 1f; // ResetPauseBreakEffect.
                            hero.ui.bigBlackScreenOverlay.ShowOverlay();
                            // The app quits 0.1 s after the overlay fade has finished.
                            Invoke("ExecuteQuit", BigBlackScreenOverlay.duration + 0.1f);
                            // The menu stops reading input once the quit has been scheduled.
                            GetComponent<MassiveGui>().enabled = false;
                            break;
                        }

                        case MassiveGuiPanelItemAction.ReturnToParentMenu: {
                            // The current category must have a parentCategory for this to work.
                            currentCategory.parentCategory.SetAsCurrentCategory();
                            break;
                        }

                        case MassiveGuiPanelItemAction.RaiseMusicLevel: {
                            // These four actions change a level directly, with no Left/Right
                            // matching.
                            hero.ui.vm.RaiseMusicLevel();
                            break;
                        }

                        case MassiveGuiPanelItemAction.LowerMusicLevel: {
                            hero.ui.vm.LowerMusicLevel();
                            break;
                        }
                        
                        case MassiveGuiPanelItemAction.RaiseSfxLevel: {
                            hero.ui.vm.RaiseSfxLevel();
                            break;
                        }

                        case MassiveGuiPanelItemAction.LowerSfxLevel: {
                            hero.ui.vm.LowerSfxLevel();
                            break;
                        }
                    }
                }

                // Other weird item things.
                // Adjust music volume.
                else if (confirmButtonIsPressed && currentCategory.selectedItem != null && currentCategory.selectedItem == musicPanelItem) {
                    // At max, set to 0.
                    if (hero.ui.vm.musicLevel == 10) {
                        hero.ui.vm.musicLevel = 0;
                        hero.ui.vm.LowerMusicLevel();
                    }
                    else {
                        // Below the maximum, confirm raises the music level by one step.
                        hero.ui.vm.RaiseMusicLevel();
                    }
                }

                // Adjust sfx volume.
                else if (confirmButtonIsPressed && currentCategory.selectedItem != null && currentCategory.selectedItem == soundEffectsPanelItem) {
                    // At max, set to 0.
                    if (hero.ui.vm.sfxLevel == 10) {
                        hero.ui.vm.sfxLevel = 0;
                        hero.ui.vm.LowerSfxLevel();
                    }
                    else {
                        hero.ui.vm.RaiseSfxLevel();
                    }
                }

                // Adjust decal limit.
                else if (confirmButtonIsPressed && currentCategory.selectedItem != null && currentCategory.selectedItem == decalLimitPanelItem) {
                    int decalLimitNotches = PlayerPrefs.GetInt ("DecalLimitNotches");
                    // Confirm on the decal item cycles instead of stopping: 10 wraps back to 0.
                    if (decalLimitNotches < 10) {
                        decalLimitNotches++;
                    } else {
                        decalLimitNotches = 0;
                    }

                    PlayerPrefs.SetInt ("DecalLimitNotches", decalLimitNotches);
                    PlayerPrefsManager.SavePlayerPrefs();
                    // For example, wrapping from 10 to 0 sets the limit to 0.
                    hero.levelCreator.decalLimit = decalLimitNotches * 50;
                    hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                }

                // Go to another menu.
                else if (confirmButtonIsPressed && currentCategory.selectedItem != null && currentCategory.selectedItem.categoryToActivate != null) {
                    // Submenu items play the select sound before the new category becomes current.
                    hero.ui.vm.PlaySoundEffect(leftPanel.itemSelectSound);
                    currentCategory.selectedItem.categoryToActivate.SetAsCurrentCategory();
                    // Returns so the item highlight and the right-panel update for the old
                    // category are skipped this frame.
                    return;
                }
            }
        }

        // Hilite next item in selection.
        if (newSel > -10 && newSel != selectedIndex && currentCategory.selectedItem != null) {
            // newSel is a valid index here, because the wrap-around kept it between 0 and Count -
            // 1.
            currentCategory.SetSelectedItem(currentCategory.items[newSel]);
            hero.ui.vm.PlaySoundEffect(leftPanel.itemUpDownSound);
        }

        // The right panel is refreshed every frame from the current selection.
        rightPanel.UpdateDetails(hero);
    }

    /// <summary>
    /// Called by name through Invoke from ExitGame, so the method name must stay as it is.
    /// </summary>
    public void ExecuteQuit() {
        Application.Quit();
    }

    /// <summary>
    /// Starts a new run: resumes time and audio, marks the level creator busy and covers the
    /// screen. After the overlay's duration it loads either the co-op setup scene or a new level.
    /// </summary>
    public void CreateNewGame() {
        LevelCreator levelCreator = hero.levelCreator;
        // Only starts when the level creator is Idle, so a second request while a level is being
        // created is ignored. Setting the state to CreatingLevel below blocks it.
        if (levelCreator.state == LevelCreatorState.Idle) {
            // The camera container is switched off here, as it is when exiting.
            hero.ui.cameraContainer.enabled = false;
            // The time scale is reset and audio unpaused, because the menu may have paused both
            // and the new level must start running.
            TimeScaleHelper.SetTimeScale(1);
            AudioListener.pause = false;
            // Any object tagged LevelModifier is destroyed before the next level.
            Destroy (GameObject.FindGameObjectWithTag ("LevelModifier"));
            // CreatingLevel marks the level creator busy from this point on.
            levelCreator.state = LevelCreatorState.CreatingLevel;
            MyUI ui = hero.ui;
            ui.bigBlackScreenOverlay.ShowOverlay();

            if (loadLocalCoopScene) {
                // Either scene is loaded only after the black overlay has finished covering the
                // screen.
                Invoke("LoadLocalCoopSetupScene", BigBlackScreenOverlay.duration);
            }
            else {
                // Invoked by name on the level creator after the overlay's duration.
                levelCreator.Invoke("LoadNewLevel", BigBlackScreenOverlay.duration);
            }

            // The prefs are written out before the scene changes.
            PlayerPrefsManager.SavePlayerPrefs();

            // Game over only if alive.
            if (hero.isAlive) {
                GetComponent<MassiveGui>().enabled = false;
            }

            // The ChallengeManager is destroyed, so the next game starts without the current
            // challenge.
            Destroy(ChallengeManager.Get().gameObject);
        }
    }

    /// <summary>
    /// Called by name through Invoke from CreateNewGame.
    /// </summary>
    public void LoadLocalCoopSetupScene() {
        Application.LoadLevel("LocalCoopSetup");
    }
    
    /// <summary>
    /// Recomputes every rect from the screen size each frame, so the menu follows resolution
    /// changes. Order matters: the background is sized and centred first, then borders and shadows
    /// are placed from it, followed by the breadcrumb, title, left panel, right panel, icon and
    /// actions. Pixel y grows upward here, since adding height to y gives the top edge.
    /// </summary>
    public void UpdatePositions() {
        // Margin in pixels around and between the panels.
        int screenMargin = 25;

        // Set width to 1024 (scaled) or screen.width - 75 (screenMargin * 3), whichever is smaller.
        Rect bgInset = background.pixelInset;
        // Width is the smaller of the screen width minus 75 and 1024 scaled. For example, a 1280
        // px screen at scale 1 gives min(1205, 1024) = 1024.
        bgInset.width = Mathf.Min(Screen.width - (screenMargin * 3), 1024 * FontSizeHelper.fontScale);
        background.pixelInset = bgInset;

        // On small screens use screen.height - 25; otherwise 768 (scaled) or screen.height - 75, whichever is smaller.
        if (Screen.height <= 480) {
            Rect bgInset2 = background.pixelInset;
            // Screens 480 px tall or less only lose a 25 px margin.
            bgInset2.height = Screen.height - (screenMargin * 1);
            background.pixelInset = bgInset2;
        }
        else {
            Rect bgInset2 = background.pixelInset;
            // Taller screens use the smaller of the height minus 75 and 768 scaled. For example,
            // 1080 at scale 1 gives 768.
            bgInset2.height = Mathf.Min(Screen.height - (screenMargin * 3), 768 * FontSizeHelper.fontScale);
            background.pixelInset = bgInset2;
        }

        // Touch builds shrink the height after the size above has been chosen.
        if (hero.mobileButtonArea != null) {
            Rect bgInset2 = background.pixelInset;
            // On mobile the menu loses 5% of the screen height, and is moved up 2.5% further
            // below, which leaves room for the touch controls.
            bgInset2.height -= Screen.height * 0.05f;
            background.pixelInset = bgInset2;
        }

        // Center inside screen.
        Rect bgInset3 = background.pixelInset;
        // Centred: for example, (1280 × 0.5) - (1024 × 0.5) = 128.
        bgInset3.x = (Screen.width * 0.5f) - (background.pixelInset.width * 0.5f);
        // Centring uses the final width and height, so the mobile shrink is included.
        bgInset3.y = (Screen.height * 0.5f) - (background.pixelInset.height * 0.5f);
        background.pixelInset = bgInset3;

        // Shift slightly on mobile.
        if (hero.mobileButtonArea != null) {
            Rect bgInset4 = background.pixelInset;
            // Together with the 5% cut, this raise keeps the top edge where it would be without
            // the cut and lifts only the bottom edge, by 5% of the screen height.
            bgInset4.y += Screen.height * 0.025f;
            background.pixelInset = bgInset4;
        }

        // Set border top position and X.
        Rect borderInset0 = borderTop.pixelInset;
        // The top border sits on the background's top edge and reaches past it by borderLeft's
        // width on both sides.
        borderInset0.y = background.pixelInset.y + background.pixelInset.height;
        borderInset0.x = background.pixelInset.x - borderLeft.pixelInset.width;
        borderInset0.width = background.pixelInset.width + (borderLeft.pixelInset.width * 2);
        borderTop.pixelInset = borderInset0;

        // Set border right position and height.
        Rect borderInset1 = borderRight.pixelInset;
        // The right border starts at the background's right edge and matches its height.
        borderInset1.x = background.pixelInset.x + background.pixelInset.width;
        borderInset1.y = background.pixelInset.y;
        borderInset1.height = background.pixelInset.height;
        borderRight.pixelInset = borderInset1;

        // Set border bottom position.
        Rect borderInset2 = borderBottom.pixelInset;
        borderInset2.y = background.pixelInset.y;
        borderInset2.x = background.pixelInset.x + background.pixelInset.width;
        // A negative width mirrors the bottom border, so it is anchored at the right edge and
        // drawn leftward.
        borderInset2.width = background.pixelInset.width * -1;
        borderBottom.pixelInset = borderInset2;

        // Set border left position and height.
        Rect borderInset3 = borderLeft.pixelInset;
        borderInset3.x = background.pixelInset.x - borderLeft.pixelInset.width;
        borderInset3.y = background.pixelInset.y + background.pixelInset.height;
        // A negative height mirrors the left border, so it is anchored at the top and drawn
        // downward.
        borderInset3.height = background.pixelInset.height * -1;
        borderLeft.pixelInset = borderInset3;

        // Set inner shadow top position.
        Rect borderInset4 = innerShadowTop.pixelInset;
        // The top inner shadow hangs down from the top edge by its own height.
        borderInset4.y = background.pixelInset.y + background.pixelInset.height - innerShadowTop.pixelInset.height;
        borderInset4.x = background.pixelInset.x;
        borderInset4.width = background.pixelInset.width;
        innerShadowTop.pixelInset = borderInset4;

        // Set inner shadow right position.
        Rect borderInset5 = innerShadowRight.pixelInset;
        borderInset5.x = background.pixelInset.x + background.pixelInset.width;
        // The side inner shadows start above the bottom border's height and run up to the top.
        borderInset5.y = background.pixelInset.y + borderBottom.pixelInset.height;
        borderInset5.height = background.pixelInset.height - borderBottom.pixelInset.height;
        innerShadowRight.pixelInset = borderInset5;

        // Set inner shadow bottom position.
        Rect borderInset6 = innerShadowBottom.pixelInset;
        borderInset6.width = background.pixelInset.width;
        // The bottom inner shadow also starts above the bottom border's height.
        borderInset6.y = background.pixelInset.y + borderBottom.pixelInset.height;
        borderInset6.x = background.pixelInset.x;
        innerShadowBottom.pixelInset = borderInset6;

        // Set inner shadow left position.
        Rect borderInset7 = innerShadowLeft.pixelInset;
        borderInset7.x = background.pixelInset.x;
        borderInset7.y = background.pixelInset.y + borderBottom.pixelInset.height;
        borderInset7.height = background.pixelInset.height - borderBottom.pixelInset.height;
        innerShadowLeft.pixelInset = borderInset7;

        // Outer shadow top sits above the background.
        // xy = borderTop.xy + borderTop.height.
        // width = borderTop.width.
        Rect shadow0 = outerShadowTop.pixelInset;
        shadow0.y = borderTop.pixelInset.y + borderTop.pixelInset.height;
        shadow0.x = borderTop.pixelInset.x;
        shadow0.width = borderTop.pixelInset.width;
        outerShadowTop.pixelInset = shadow0;

        // Outer shadow right sits next to the background's right side.
        // xy = borderRight.x + borderRight.width, borderRight.y
        // height = borderRight.height + borderTop.height.
        Rect shadow1 = outerShadowRight.pixelInset;
        shadow1.x = borderRight.pixelInset.x + borderRight.pixelInset.width;
        shadow1.y = borderRight.pixelInset.y;
        shadow1.height = borderRight.pixelInset.height + borderTop.pixelInset.height;
        outerShadowRight.pixelInset = shadow1;

        // Outer shadow bottom sits beneath the background's bottom.
        Rect shadow2 = outerShadowBottom.pixelInset;
        // The bottom outer shadow hangs below the bottom border by its own height.
        shadow2.y = borderBottom.pixelInset.y - outerShadowBottom.pixelInset.height;
        // Abs undoes the mirrored width, so the shadow spans the full bottom, borders included.
        shadow2.x = borderBottom.pixelInset.x - Mathf.Abs(borderBottom.pixelInset.width) - borderLeft.pixelInset.width;
        shadow2.width = Mathf.Abs(borderBottom.pixelInset.width) + (borderLeft.pixelInset.width * 2);
        outerShadowBottom.pixelInset = shadow2;

        // Outer shadow left sits left of the background.
        Rect shadow3 = outerShadowLeft.pixelInset;
        // Abs undoes the mirrored height of the left border.
        shadow3.height = Mathf.Abs(borderLeft.pixelInset.height) + (borderBottom.pixelInset.height * 1);
        // The left outer shadow sits outside the left border, from the background's bottom upward.
        shadow3.x = borderLeft.pixelInset.x - outerShadowLeft.pixelInset.width;
        shadow3.y = background.pixelInset.y;
        outerShadowLeft.pixelInset = shadow3;

        // Corner shadow top right.
        {
            Rect shadow = cornerShadowTopRight.pixelInset;
            // The top-right corner goes above and to the right of the top border.
            shadow.x = borderTop.pixelInset.x + borderTop.pixelInset.width;
            shadow.y = borderTop.pixelInset.y + borderTop.pixelInset.height;
            cornerShadowTopRight.pixelInset = shadow;
        }
        // Corner shadow bottom right.
        {
            Rect shadow = cornerShadowBottomRight.pixelInset;
            shadow.x = cornerShadowTopRight.pixelInset.x;
            // The corners take their x or y from corners placed before them, so they must be set
            // in this order.
            shadow.y = borderBottom.pixelInset.y - cornerShadowBottomRight.pixelInset.height;
            cornerShadowBottomRight.pixelInset = shadow;
        }
        // Corner shadow bottom left.
        {
            Rect shadow = cornerShadowBottomLeft.pixelInset;
            shadow.x = borderLeft.pixelInset.x - cornerShadowBottomLeft.pixelInset.width;
            shadow.y = cornerShadowBottomRight.pixelInset.y;
            cornerShadowBottomLeft.pixelInset = shadow;
        }
        // Corner shadow top left.
        {
            Rect shadow = cornerShadowTopLeft.pixelInset;
            shadow.x = cornerShadowBottomLeft.pixelInset.x;
            shadow.y = outerShadowTop.pixelInset.y;
            cornerShadowTopLeft.pixelInset = shadow;
        }

        // Set breadcrumb text position.
        int miscYMargin = 15;
        Vector2 breadcrumbOffset = breadcrumbTrail.text.pixelOffset;
        // The breadcrumb sits 15 px below the background's top edge.
        breadcrumbOffset.y = borderTop.pixelInset.y - miscYMargin;
        breadcrumbOffset.x = leftPanel.background.pixelInset.x;
        breadcrumbTrail.text.pixelOffset = breadcrumbOffset;

        // Set title.
        int titleYMargin = 30;
        Vector2 titleInset = titleText.pixelOffset;
        // The title sits below the breadcrumb: its height plus the margin, less 2 px.
        titleInset.y = breadcrumbTrail.text.pixelOffset.y - breadcrumbTrail.text.GetScreenRect().height - miscYMargin + 2;
        // This 57 px offset is kept only for the Shields title. The branches below add 16 px for
        // Inventory and Weapons, or replace x with the breadcrumb's x.
        titleInset.x = background.pixelInset.x + 57;
        titleText.pixelOffset = titleInset;

        // Set left panel background position and width.
        Rect leftPanelInset = leftPanel.background.pixelInset;
        // The left panel takes a third of the background minus a margin. For example, 1024 × 0.33
        // - 25 = 312.92.
        leftPanelInset.width = background.pixelInset.width * 0.33f - screenMargin;
        // The left panel starts one margin in from the background's left and bottom edges.
        leftPanelInset.x = background.pixelInset.x + screenMargin;
        // The panel height leaves room for the title with margins above and below it, plus a
        // bottom margin.
        leftPanelInset.height = background.pixelInset.height - titleYMargin - titleText.GetScreenRect().height - titleYMargin - screenMargin;
        leftPanelInset.y = background.pixelInset.y + screenMargin;
        leftPanel.background.pixelInset = leftPanelInset;

        // Left panel border top.
        Rect leftPanelBorderInset0 = leftPanel.borderTop.pixelInset;
        leftPanelBorderInset0.y = leftPanel.background.pixelInset.y + leftPanel.background.pixelInset.height;
        // The left panel's frame follows the same pattern as the main frame, using borderRight's
        // width for the top border's overhang.
        leftPanelBorderInset0.width = leftPanel.background.pixelInset.width + leftPanel.borderRight.pixelInset.width * 2;
        leftPanelBorderInset0.x = leftPanel.background.pixelInset.x - leftPanel.borderRight.pixelInset.width;
        leftPanel.borderTop.pixelInset = leftPanelBorderInset0;

        // Left panel border right.
        Rect leftPanelBorderInset1 = leftPanel.borderRight.pixelInset;
        leftPanelBorderInset1.x = leftPanel.background.pixelInset.x + leftPanel.background.pixelInset.width;
        leftPanelBorderInset1.height = leftPanel.background.pixelInset.height;
        leftPanelBorderInset1.y = leftPanel.background.pixelInset.y;
        leftPanel.borderRight.pixelInset = leftPanelBorderInset1;

        // Left panel border bottom.
        Rect leftPanelBorderInset2 = leftPanel.borderBottom.pixelInset;
        leftPanelBorderInset2.x = leftPanel.background.pixelInset.x + leftPanel.background.pixelInset.width;
        // Mirrored like the main bottom border.
        leftPanelBorderInset2.width = leftPanel.background.pixelInset.width * -1;
        leftPanelBorderInset2.y = leftPanel.background.pixelInset.y;
        leftPanel.borderBottom.pixelInset = leftPanelBorderInset2;

        // Left panel border left.
        Rect leftPanelBorderInset3 = leftPanel.borderLeft.pixelInset;
        leftPanelBorderInset3.x = leftPanel.background.pixelInset.x - leftPanel.borderLeft.pixelInset.width;
        leftPanelBorderInset3.height = leftPanel.background.pixelInset.height * -1;
        leftPanelBorderInset3.y = leftPanel.background.pixelInset.y + leftPanel.background.pixelInset.height;
        leftPanel.borderLeft.pixelInset = leftPanelBorderInset3;

        // Left panel shadow top.
        Rect leftPanelShadowInset0 = leftPanel.shadowTop.pixelInset;
        leftPanelShadowInset0.y = leftPanel.borderTop.pixelInset.y + leftPanel.borderTop.pixelInset.height;
        leftPanelShadowInset0.width = leftPanel.borderTop.pixelInset.width;
        leftPanelShadowInset0.x = leftPanel.borderTop.pixelInset.x;
        leftPanel.shadowTop.pixelInset = leftPanelShadowInset0;

        // Left panel shadow right.
        Rect leftPanelShadowInset1 = leftPanel.shadowRight.pixelInset;
        leftPanelShadowInset1.y = leftPanel.borderRight.pixelInset.y;
        leftPanelShadowInset1.height = leftPanel.borderRight.pixelInset.height;
        leftPanelShadowInset1.x = leftPanel.borderRight.pixelInset.x + leftPanel.borderRight.pixelInset.width;
        leftPanel.shadowRight.pixelInset = leftPanelShadowInset1;

        // Left panel shadow bottom.
        Rect leftPanelShadowInset2 = leftPanel.shadowBottom.pixelInset;
        // Abs restores a positive width from the mirrored border.
        leftPanelShadowInset2.x = leftPanel.borderBottom.pixelInset.x - Mathf.Abs(leftPanel.borderBottom.pixelInset.width);
        leftPanelShadowInset2.width = Mathf.Abs(leftPanel.borderBottom.pixelInset.width);
        leftPanelShadowInset2.y = leftPanel.background.pixelInset.y - leftPanel.shadowBottom.pixelInset.height;
        leftPanel.shadowBottom.pixelInset = leftPanelShadowInset2;

        // Left panel shadow left.
        Rect leftPanelShadowInset3 = leftPanel.shadowLeft.pixelInset;
        leftPanelShadowInset3.x = leftPanel.borderLeft.pixelInset.x - leftPanel.shadowLeft.pixelInset.width;
        leftPanelShadowInset3.height = Mathf.Abs(leftPanel.borderLeft.pixelInset.height);
        leftPanelShadowInset3.y = leftPanel.borderLeft.pixelInset.y - Mathf.Abs(leftPanel.borderLeft.pixelInset.height);
        leftPanel.shadowLeft.pixelInset = leftPanelShadowInset3;

        // Right panel.
        Rect rightPanelInset = rightPanel.background.pixelInset;
        // The right panel fills what remains. For example, 1024 - 312.92 - 75 = 636.08.
        rightPanelInset.width = background.pixelInset.width - leftPanel.background.pixelInset.width - screenMargin * 3;
        // The right panel is anchored one margin left of the main right border, so its x depends
        // on the width just set.
        rightPanelInset.x = borderRight.pixelInset.x - screenMargin - rightPanel.background.pixelInset.width;
        rightPanelInset.y = leftPanel.background.pixelInset.y;
        // Sharing y and height keeps the tops and bottoms of both panels aligned.
        rightPanelInset.height = leftPanel.background.pixelInset.height;
        rightPanel.background.pixelInset = rightPanelInset;

        // Right panel border top.
        Rect rightBorderInset0 = rightPanel.borderTop.pixelInset;
        // The right panel's top border adds only one borderRight width, not two.
        rightBorderInset0.width = rightPanel.background.pixelInset.width + rightPanel.borderRight.pixelInset.width;
        rightBorderInset0.x = rightPanel.background.pixelInset.x;
        rightBorderInset0.y = leftPanel.borderTop.pixelInset.y;
        rightPanel.borderTop.pixelInset = rightBorderInset0;

        // Right panel border right.
        Rect rightBorderInset1 = rightPanel.borderRight.pixelInset;
        rightBorderInset1.x = rightPanel.background.pixelInset.x + rightPanel.background.pixelInset.width;
        // Border heights and y values are copied from the left panel so the two frames line up.
        rightBorderInset1.height = leftPanel.borderRight.pixelInset.height;
        rightBorderInset1.y = leftPanel.borderRight.pixelInset.y;
        rightPanel.borderRight.pixelInset = rightBorderInset1;

        // Right panel border bottom.
        Rect rightBorderInset2 = rightPanel.borderBottom.pixelInset;
        rightBorderInset2.y = leftPanel.borderBottom.pixelInset.y;
        rightBorderInset2.x = rightPanel.borderRight.pixelInset.x;
        // The mirrored width is drawn leftward from the right border and stops short by the left
        // border's width.
        rightBorderInset2.width = rightPanel.borderTop.pixelInset.width * -1 + rightPanel.borderLeft.pixelInset.width;
        rightPanel.borderBottom.pixelInset = rightBorderInset2;

        // Right panel border left.
        Rect rightBorderInset3 = rightPanel.borderLeft.pixelInset;
        rightBorderInset3.x = rightPanel.background.pixelInset.x;
        rightBorderInset3.height = rightPanel.borderRight.pixelInset.height * -1;
        rightBorderInset3.y = leftPanel.borderLeft.pixelInset.y;
        rightPanel.borderLeft.pixelInset = rightBorderInset3;

        // Right panel shadow top.
        Rect rightPanelShadowInset0 = rightPanel.shadowTop.pixelInset;
        rightPanelShadowInset0.y = leftPanel.shadowTop.pixelInset.y;
        rightPanelShadowInset0.width = rightPanel.borderTop.pixelInset.width;
        rightPanelShadowInset0.x = rightPanel.borderTop.pixelInset.x;
        rightPanel.shadowTop.pixelInset = rightPanelShadowInset0;

        // Right panel shadow right.
        Rect rightPanelShadowInset1 = rightPanel.shadowRight.pixelInset;
        rightPanelShadowInset1.x = rightPanel.borderRight.pixelInset.x + rightPanel.borderRight.pixelInset.width;
        rightPanelShadowInset1.height = rightPanel.borderRight.pixelInset.height;
        rightPanelShadowInset1.y = leftPanel.borderRight.pixelInset.y;
        rightPanel.shadowRight.pixelInset = rightPanelShadowInset1;

        // Right panel shadow bottom.
        Rect rightPanelShadowInset2 = rightPanel.shadowBottom.pixelInset;
        rightPanelShadowInset2.x = rightPanel.shadowTop.pixelInset.x;
        rightPanelShadowInset2.width = rightPanel.shadowTop.pixelInset.width;
        rightPanelShadowInset2.y = leftPanel.shadowBottom.pixelInset.y;
        rightPanel.shadowBottom.pixelInset = rightPanelShadowInset2;

        // Right panel shadow left.
        Rect rightPanelShadowInset3 = rightPanel.shadowLeft.pixelInset;
        rightPanelShadowInset3.x = rightPanel.borderLeft.pixelInset.x - rightPanel.shadowLeft.pixelInset.width;
        rightPanelShadowInset3.y = leftPanel.shadowLeft.pixelInset.y;
        rightPanelShadowInset3.height = leftPanel.shadowLeft.pixelInset.height;
        rightPanel.shadowLeft.pixelInset = rightPanelShadowInset3;

        // Position title icon.
        Rect titleIconInset = titleIcon.pixelInset;
        titleIconInset.x = leftPanel.background.pixelInset.x;
        // The icon sits 34 px below the title's offset y.
        titleIconInset.y = titleText.pixelOffset.y - 34;
        titleIcon.pixelInset = titleIconInset;
        // Inventory and weapons titles shift 16 px right to clear the icon. Shields move the icon
        // 9 px left. Other titles line up with the breadcrumb.
        if (currentCategory.iconTexture == titleTextureInventory) {
            Vector2 newTitleOffset = titleText.pixelOffset;
            newTitleOffset.x += 16;
            titleText.pixelOffset = newTitleOffset;
        }
        else if (currentCategory.iconTexture == titleTextureShields) {
            Rect newIconOffset = titleIcon.pixelInset;
            newIconOffset.x -= 9;
            titleIcon.pixelInset = newIconOffset;
        }
        else if (currentCategory.iconTexture == titleTextureWeapons) {
            Vector2 newTitleOffset = titleText.pixelOffset;
            newTitleOffset.x += 16;
            titleText.pixelOffset = newTitleOffset;
        }
        else {
            Vector2 newTitleOffset = titleText.pixelOffset;
            newTitleOffset.x = breadcrumbTrail.text.pixelOffset.x;
            titleText.pixelOffset = newTitleOffset;
        }

        Vector2 temp2 = titleText.pixelOffset;
        // Per-category offsets are added after the defaults, so they fine-tune rather than replace
        // them.
        temp2.x += currentCategory.titleTextXOffset;
        titleText.pixelOffset = temp2;

        Rect temp3 = titleIcon.pixelInset;
        // The icon offset is likewise added on top of the default.
        temp3.x += currentCategory.titleIconXOffset;
        titleIcon.pixelInset = temp3;

        // Position title shadow.
        Vector2 titleShadowInset = titleTextShadow.pixelOffset;
        // The shadow is offset 2 px right and 2 px down.
        titleShadowInset.y = titleText.pixelOffset.y - 2;
        titleShadowInset.x = titleText.pixelOffset.x + 2;
        titleTextShadow.pixelOffset = titleShadowInset;

        // Position menu items.
        leftPanel.UpdateItemPositions();
        // The selector follows the item positions just set.
        leftPanel.selector.UpdatePosition();

        // Position actions.
        actions.pixelOffset = new Vector2(rightPanel.borderRight.pixelInset.x + 15, leftPanel.borderRight.pixelInset.y + leftPanel.borderRight.pixelInset.height + miscYMargin + 4);
        actionsShadow.pixelOffset = new Vector2(actions.pixelOffset.x + 2, actions.pixelOffset.y - 2);

        // Activate.
        if (!background.gameObject.activeSelf) {
            background.gameObject.SetActive(true);
        }
    }
}
