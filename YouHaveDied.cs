/*
 * Runs the death screen as a sequence of phases. Show prepares the UI and saved state, and a timed
 * Invoke unlocks input. Update then steps through waiting for a press, fading the background,
 * sliding in the high score table and starting a new game. The reveal methods chain themselves
 * through 0.2 second Invokes, each copying one hero statistic into score and onto its GUIText; the
 * last one saves score to the high score file and moves phase on. The shared score and phase
 * fields carry progress between these callbacks and Update, so the table can only be shown after
 * the reveal chain has finished.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class YouHaveDied : MonoBehaviour
{
    public GUIText enemiesSlain;
    public GUIText soulsAcquired;
    public GUIText roomsCleared;
    public GUIText timePlayed;
    public GUIText kittensSacrificed;
    public GUIText eventsCompleted;
    public GUIText punishmentsActivated;
    public AudioSource detailSound;
    public Hero hero;
    public MyUI ui;
    public GUITexture blackBackground;
    public SmoothStepHelper ssh;
    public HighScore score;
    /// <summary>
    /// Death screen state: -2 ignores input, -1 waits for a press, 0 fades while the details are
    /// revealed, 1 waits to show scores, 2 slides the panels and 3 waits to leave.
    /// </summary>
    public int phase;
    public float youHaveDiedOrigY;
    public float highScoresGuiOrigY;
    public AudioSource quickRestartSound;
    public bool mobileDoReturnHome;
    public bool mobileDoQuickRestart;

    /// <summary>
    /// Fills score with every statistic at once, without the staggered display or the saving that
    /// the Show methods do.
    /// </summary>
    public void PopulateScoreQuickly()
    {
        score = new HighScore();
        score.dateTime = System.DateTime.Now;

        // This is the same count as in ShowRoomsCleared. For example, 3 from the previous game
        // plus 4 rooms created minus 2 gives 5, while 0 plus 1 minus 2 gives -1, which is clamped
        // to 0 below.
        int roomsClearedCount = hero.levelCreator.roomsClearedInPreviousGame + hero.levelCreator.roomsCreated.Count - 2;
        if (roomsClearedCount < 0)
        {
            roomsClearedCount = 0;
        }
        score.roomsCleared = roomsClearedCount;

        score.soulsAcquired = hero.stats.soulsEarned;
        score.enemiesSlain = hero.stats.enemiesSlain;
        score.eventsCompleted = hero.eventsCompleted;

        // Whole seconds, rounded down, from spawn to death, plus time carried over from a loaded
        // saved game.
        int secondsPlayed = Mathf.FloorToInt(hero.timeDied - hero.timeSpawned + hero.timeElapsedFromPreviousSavedGame);
        score.secondsPlayed = secondsPlayed;

        score.kittensSacrificed = hero.kittensSacrificed;
        score.punishmentsActivated = hero.ui.punisher.finalPunishments.activeCount;
        score.coinsLeftover = hero.coins;

        score.tallowmereVersion = hero.levelCreator.versionChecker.thisVersion;
    }

    public void Show()
    {
        // -2 matches no case in Update, so presses are ignored until SetPhaseToNegative1 runs two
        // seconds later.
        phase = -2;
        hero = Hero.GetHero();

        // The quick restart prompt names the interact binding; keyboard players see the raw key
        // code, and other devices show the binding's display name.
        string keyboardModeKeyString = null;
        if (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard)
        {
            keyboardModeKeyString = hero.input.interact.keyboardKeyCode.ToString();
        }
        else
        {
            keyboardModeKeyString = hero.input.interact.GetDisplayName(hero);
        }

        // Mobile has its own restart control, so the text prompt is set only on other platforms;
        // the shadow copy repeats the prompt without the colour tag.
        if (hero.mobileButtonArea != null)
        {
            hero.ui.highScoresGUI.mobileQuickRestart.SetActive(true);
        }
        else
        {
            hero.ui.highScoresGUI.quickRestart.gameObject.SetActive(true);
            hero.ui.highScoresGUI.quickRestart.text = "Press <color=#" + Tutorial.blueColor + ">" + keyboardModeKeyString + "</color> for a quick restart, or\npress anything else to return home.";
            hero.ui.highScoresGUI.quickRestartShadow.text = "Press " + keyboardModeKeyString + " for a quick restart, or\npress anything else to return home.";
        }

        // The saved game is deleted on death unless the cheat lines are showing.
        if (!hero.ui.devConsole.cheatLines.gameObject.activeSelf)
        {
            GameSaver.DeleteSavedGameFile(hero.ui.gameInfo.heroes.Count);
        }

        if (ChallengeManager.Get().currentChallenge.type != ChallengeType.None)
        {
            ChallengeManager.Get().SaveToDisk(hero);
        }

        hero.ui.combatLog.AddEntryWithTextures("<color=#f00000>You have died.</color>", hero.ui.combatLog.skullTexture);
        // Locked right after the death entry, so that entry stays the last line added to the log.
        hero.ui.combatLog.isLocked = true;
        hero.ui.prefabMaster.enabled = false;
        // The background starts fully transparent, and phase 0 fades it up.
        Color c = blackBackground.color;
        c.a = 0f;
        blackBackground.color = c;
        gameObject.SetActive(true);
        // A fresh score replaces any earlier one; the reveal methods then fill it field by field.
        score = new HighScore();
        score.dateTime = System.DateTime.Now;
        PlayerPrefsManager.SavePlayerPrefs();
        GetComponent<YouHaveDied>().enabled = true;
        Invoke("SetPhaseToNegative1", 2f);
    }
    public void SetPhaseToNegative1()
    {
        phase = -1;
    }

    /// <summary>
    /// True when any listed key, mapped action or the left mouse button went down this frame, so
    /// each press is counted once.
    /// </summary>
    public bool PlayerPressedStart()
    {

        return Input.GetKeyDown(KeyCode.Escape)
                || Input.GetKeyDown(KeyCode.Space)
                || Input.GetKeyDown(KeyCode.Return)
                || HeroInput.GetActionDown(MimAction.Interact, hero)
                || HeroInput.GetActionDown(MimAction.Pause, hero)
                || HeroInput.GetActionDown(MimAction.GoBack, hero)
                || HeroInput.GetActionDown(MimAction.Confirm, hero)
                || HeroInput.GetActionDown(MimAction.Jump, hero)
                || Input.GetMouseButtonDown(0);

    }
    public void Update()
    {
        switch (phase)
        {
            case -1:
                if (PlayerPressedStart())
                {
                    phase = 0;
                    hero.ui.playerIndicatorsContainer.SetActive(false);
                    // Starts the reveal chain, which sets ssh to 1.2 seconds; phase 0 uses that
                    // timer for its fade.
                    ShowRoomsCleared();
                }
                break;
            case 0:
                Color bc = blackBackground.color;
                // Eases alpha from 0 to 0.38431373 as ssh runs. Phase 0 only ends when
                // ShowPunishmentsActivated sets phase 1.
                bc.a = Mathf.SmoothStep(0f, 0.38431373f, ssh.GetPercentage());
                blackBackground.color = bc;
                break;
            case 1:
                if (PlayerPressedStart())
                {
                    // Resting heights are captured before anything moves. Phase 2 slides the death
                    // text up one unit from here and slides the table up one unit into here.
                    youHaveDiedOrigY = transform.position.y;
                    highScoresGuiOrigY = hero.ui.highScoresGUI.transform.position.y;


                    // On screens 480 pixels tall or less, the table ends at y 0 instead of its
                    // stored height.
                    if (Screen.height <= 480)
                    {
                        highScoresGuiOrigY = 0f;
                    }

                    Vector3 p = hero.ui.highScoresGUI.transform.position;
                    // Moved far below the view before its rows are rebuilt; the first phase 2 step
                    // replaces this height.
                    p.y = -999f;
                    hero.ui.highScoresGUI.transform.position = p;
                    hero.ui.highScoresGUI.ClearCache();

                    hero.ui.highScoresGUI.ShowHighScores(hero.kittensSacrificed, hero);

                    GameObject[] healthBars = GameObject.FindGameObjectsWithTag("EliteHealthBar");
                    foreach (GameObject healthBar in healthBars)
                    {
                        healthBar.SetActive(false);
                    }

                    ssh = SmoothStepHelper.CreateWithDuration(1.5f);
                    phase = 2;
                    // Runs the first phase 2 step in this same frame, so the table jumps from -999
                    // straight to where its slide starts.
                    Update();
                }

                break;
            case 2:
                Vector3 p1 = transform.position;
                // Both panels follow one 1.5 second smooth step, so they move together and stop
                // together.
                p1.y = Mathf.SmoothStep(youHaveDiedOrigY, youHaveDiedOrigY + 1f, ssh.GetPercentage());
                transform.position = p1;

                Vector3 p2 = hero.ui.highScoresGUI.transform.position;
                p2.y = Mathf.SmoothStep(highScoresGuiOrigY - 1f, highScoresGuiOrigY, ssh.GetPercentage());
                hero.ui.highScoresGUI.transform.position = p2;


                if (ssh.IsDone())
                {
                    phase = 3;
                }
                break;
            case 3:
                if (PlayerPressedStart())
                {
                    Debug.Log("PRESSED START");

                    // On touch screens a press does nothing until a mobile button has set one of
                    // the two flags.
                    if (hero.mobileButtonArea != null && hero.mobileInputType == MobileInputType.Touch && !mobileDoReturnHome && !mobileDoQuickRestart)
                    {
                        return;
                    }

                    // Parsed as (not mobile, or a controller, with Interact pressed) or (mobile
                    // with the quick restart flag set). Any other press returns home.
                    if ((hero.mobileButtonArea == null || hero.mobileInputType == MobileInputType.Controller) && (HeroInput.GetActionDown(MimAction.Interact, hero)) || hero.mobileButtonArea != null && mobileDoQuickRestart)
                    {
                        // A persistent object tagged QUICK_RESTART carries the kitten count
                        // through the level load.
                        GameObject qrGO = new GameObject();
                        qrGO.name = "QUICK_RESTART";
                        qrGO.tag = "QUICK_RESTART";
                        DontDestroyOnLoad(qrGO);
                        QuickRestart qr = qrGO.AddComponent<QuickRestart>();
                        qr.kittensToKill = hero.kittensSacrificed;

                        hero.ui.vm.PlaySoundEffect(quickRestartSound);
                    }
                    else
                    {
                        // Returning home ends any active challenge by destroying its manager.
                        if (ChallengeManager.Get().currentChallenge.type != ChallengeType.None)
                        {
                            Destroy(ChallengeManager.Get().gameObject);
                        }
                    }

                    // Disabled before the new game starts, so later frames stop polling input.
                    GetComponent<YouHaveDied>().enabled = false;
                    CreateNewGame();
                }
                break;
        }
    }

    /// <summary>
    /// Starts a new level only once. It acts only while the level creator is idle and then sets it
    /// to CreatingLevel, so repeated calls before the load do nothing.
    /// </summary>
    public static void CreateNewGame()
    {
        Debug.Log("CREATING NEW GAME?");
        LevelCreator lc = LevelCreator.GetLevelCreator();
        if (lc.state == LevelCreatorState.Idle)
        {
            Debug.Log("IDLE!");
            Hero hero = Hero.GetHero();
            hero.ui.cameraContainer.enabled = false;
            // Undoes any pause by restoring normal time scale and unpausing the audio listener.
            Time.timeScale = 1f;
            AudioListener.pause = false;
            Destroy(GameObject.FindGameObjectWithTag("LevelModifier"));
            lc.state = LevelCreatorState.CreatingLevel;
            MyUI ui = hero.ui;
            ui.bigBlackScreenOverlay.ShowOverlay();
            PlayerPrefsManager.SavePlayerPrefs();

            // A score is submitted only when the run has no kittens sacrificed, runs on mobile or
            // has a Steam manager, is outside cheat mode and has at least one room cleared by the
            // same count used for the display.
            if (hero.kittensSacrificed == 0 && (hero.mobileButtonArea != null || hero.ui.steamManager != null))
            {
                if (!hero.ui.devConsole.cheatLines.gameObject.activeSelf && (hero.levelCreator.roomsCreated.Count + hero.levelCreator.roomsClearedInPreviousGame - 2) > 0)
                {
                    HighScoreSubmitter hss = new GameObject().AddComponent<HighScoreSubmitter>();
                    hss.gameObject.name = "HighScoreSubmitter";
                    DontDestroyOnLoad(hss.gameObject);
                    Debug.Log("Telling submitter to submit");
                    hss.SubmitScore(hero);
                }
            }
            // The level loads once the overlay's own duration has passed.
            lc.Invoke("LoadNewLevel", BigBlackScreenOverlay.duration);
        }
    }
    /// <summary>
    /// First link of the reveal chain. Each Show method fills one score field, shows its text,
    /// plays detailSound and invokes the next after 0.2 seconds, seven steps in all.
    /// </summary>
    public void ShowRoomsCleared()
    {
        ssh = SmoothStepHelper.CreateWithDuration(1.2f);
        GetComponent<YouHaveDied>().enabled = true;
        int roomsClearedCount = hero.levelCreator.roomsClearedInPreviousGame + hero.levelCreator.roomsCreated.Count - 2;
        if (roomsClearedCount < 0)
        {
            roomsClearedCount = 0;
        }
        score.roomsCleared = roomsClearedCount;
        roomsCleared.text = "Rooms cleared:  " + roomsClearedCount;
        roomsCleared.gameObject.SetActive(true);
        hero.ui.vm.PlaySoundEffect(detailSound);
        Invoke("ShowSoulsAcquired", 0.2f);
    }
    public void ShowSoulsAcquired()
    {
        score.soulsAcquired = hero.stats.soulsEarned;
        soulsAcquired.text = "Souls acquired:  " + hero.stats.soulsEarned;
        soulsAcquired.gameObject.SetActive(true);
        hero.ui.vm.PlaySoundEffect(detailSound);
        Invoke("ShowEnemiesSlain", 0.2f);
    }
    public void ShowEnemiesSlain()
    {
        score.enemiesSlain = hero.stats.enemiesSlain;
        enemiesSlain.text = "Enemies slain:  " + hero.stats.enemiesSlain;
        enemiesSlain.gameObject.SetActive(true);
        hero.ui.vm.PlaySoundEffect(detailSound);
        Invoke("ShowEventsCompleted", 0.2f);
    }
    public void ShowEventsCompleted()
    {
        eventsCompleted.text = "Events completed:  " + hero.eventsCompleted;
        score.eventsCompleted = hero.eventsCompleted;
        eventsCompleted.gameObject.SetActive(true);
        hero.ui.vm.PlaySoundEffect(detailSound);
        Invoke("ShowTimePlayed", 0.2f);
    }
    public void ShowTimePlayed()
    {
        int x = Mathf.FloorToInt(hero.timeDied - hero.timeSpawned + hero.timeElapsedFromPreviousSavedGame);
        Debug.Log("Seconds played: " + x);
        score.secondsPlayed = x;
        // For example, 125 seconds gives 2 mins and 5 secs, shown as "2 mins, 5 secs". Under 60
        // seconds s1 stays null, and only the seconds part appears.
        int y = Mathf.FloorToInt(x / 60f);
        string s1 = null;
        if (y > 0)
        {
            s1 = y.ToString() + " " + (y == 1 ? "min, " : "mins, ");
        }
        int z = x - (y * 60);
        string s2 = z.ToString() + " " + (z == 1 ? "sec" : "secs");
        timePlayed.text = "Time played:  " + s1 + s2;
        timePlayed.gameObject.SetActive(true);
        hero.ui.vm.PlaySoundEffect(detailSound);
        Invoke("ShowKittensSacrificed", 0.2f);
    }
    public void ShowKittensSacrificed()
    {
        score.kittensSacrificed = hero.kittensSacrificed;
        // The denominator is a fixed 9.
        kittensSacrificed.text = "Kittens sacrificed:  " + hero.kittensSacrificed + " / 9";
        kittensSacrificed.gameObject.SetActive(true);
        hero.ui.vm.PlaySoundEffect(detailSound);
        Invoke("ShowPunishmentsActivated", 0.2f);
    }
    public void ShowPunishmentsActivated()
    {
        punishmentsActivated.text =
            "Punishments activated:  " + hero.ui.punisher.finalPunishments.activeCount +
            " / " + hero.ui.punisher.punishments.Count;
        score.punishmentsActivated = hero.ui.punisher.finalPunishments.activeCount;
        punishmentsActivated.gameObject.SetActive(true);
        hero.ui.vm.PlaySoundEffect(detailSound);
        // Coins left over are stored in the score but not shown.
        score.coinsLeftover = hero.coins;

        // Saved before phase 1, so the row to highlight is known before the table is built.
        SaveScore();

        phase = 1;
    }
    /// <summary>
    /// Merges score into the stored list for its kitten count and rewrites the file. The whole step
    /// is skipped while the cheat lines are showing.
    /// </summary>
    public void SaveScore()
    {
        if (!hero.ui.devConsole.cheatLines.gameObject.activeSelf)
        {
            score.tallowmereVersion = hero.levelCreator.versionChecker.thisVersion;
            HighScoreList loadedHighScoreList = FileLoader.GetHighScoreList(score.kittensSacrificed);
            loadedHighScoreList.highScores.Add(score);
            HighScoreList newHighScoreList = new HighScoreList();
            newHighScoreList.kittensSacrificed = score.kittensSacrificed;
            HighScore highestScore = null;
            // A selection sort into a new list capped at 11 entries. Each pass picks the best
            // remaining score and moves it across, so entries ranked past 11th are not written
            // back.
            while (loadedHighScoreList.highScores.Count > 0 && newHighScoreList.highScores.Count < 11)
            {
                foreach (HighScore s in loadedHighScoreList.highScores)
                {
                    // Best means most rooms cleared, then fewest seconds, then most events. On a
                    // full tie the earlier entry in the list is kept.
                    bool isHighestScore = (highestScore == null) || (s.roomsCleared > highestScore.roomsCleared);
                    bool isSameRoomsClearedButLessTimePlayed = (highestScore != null) && (s.roomsCleared == highestScore.roomsCleared) && (s.secondsPlayed < highestScore.secondsPlayed);
                    bool isSameRoomsClearedAndTimeButMoreEventsCompleted = (highestScore != null) && (s.roomsCleared == highestScore.roomsCleared) && (s.secondsPlayed == highestScore.secondsPlayed) && (s.eventsCompleted > highestScore.eventsCompleted);

                    if (isHighestScore || isSameRoomsClearedButLessTimePlayed || isSameRoomsClearedAndTimeButMoreEventsCompleted)
                    {
                        highestScore = s;
                    }
                }
                loadedHighScoreList.highScores.Remove(highestScore);
                newHighScoreList.highScores.Add(highestScore);
                // rowToHighlight is the run's 1-based rank and is set only while it is still -1.
                // For example, being picked on the third pass gives 3; a run ranked below 11th
                // leaves it unchanged.
                if (highestScore == score && hero.ui.highScoresGUI.rowToHighlight == -1)
                {
                    hero.ui.highScoresGUI.rowToHighlight = newHighScoreList.highScores.Count;
                }
                highestScore = null;
            }

            // One file per kitten count, so each count keeps its own table.
            string path = GameSaver.GetSavePath() + "/HighScoreList_KittensSacrificed_" + score.kittensSacrificed + "." + SaveLoad.FileExtension + ".tallowmere";
            bool saveSucceeded = SaveLoad.SaveFile(path, newHighScoreList);
            if (!saveSucceeded)
            {
                Debug.LogWarning("Failed to save HighScoreList");
            }
        }
    }
}
