/*
 * A Unity developer console. It fades a group of GUI elements in and out through a small state
 * machine run from Update. It builds an input line from key presses. On Return it matches the
 * lowercased, trimmed text against a fixed set of commands that spawn monsters, chests, shrines
 * and items, queue rooms, change hero stats or raise flags. Update drives everything in one pass
 * per frame: first the green border flash, then the open/close toggle, then the fade state, then
 * at most one keyboard action. The chest-content flags are raised only around a single
 * TreasureChest.Init call, and the other flags stay set once a command raises them.
 */
using System.Collections.Generic;
using UnityEngine;

public class DevConsole : MonoBehaviour
{
    /// <summary>
    /// Assigned in Awake, so other code can reach the console through the class without holding a
    /// reference. If several instances wake, the last one to run Awake is kept.
    /// </summary>
    public static DevConsole Global;

    /// <summary>
    /// Filled in Start from Hero.GetHero(). Most commands use this hero for position, UI and level
    /// access, while some loop over every hero in gameInfo.heroes.
    /// </summary>
    public Hero hero;

    public GUIText title;
    public GUIText input;
    public GUITexture inputBorder;
    public GUIText output;

    /// <summary>
    /// Parallel to guiElementAlphas: entry i of that list is the alpha guiElements[i] had in Start.
    /// Fades therefore go back to each element's own opacity, not to 1.
    /// </summary>
    public List<GUIElement> guiElements = new List<GUIElement>();
    public List<float> guiElementAlphas = new List<float>();
    /// <summary>
    /// Keys accepted as typed characters. When several are pressed in one frame, only the first one
    /// in this list is taken.
    /// </summary>
    public List<KeyCode> inputKeyCodes = new List<KeyCode>();

    /// <summary>
    /// Times the 0.5 second flash of the input border from green back to normal after a valid
    /// command.
    /// </summary>
    public SmoothStepHelper sshBorder;
    public Color inputBorderNormal;
    public Color inputBorderGreen;

    /// <summary>
    /// While true, Update blends the border colour each frame. It turns false when sshBorder
    /// finishes.
    /// </summary>
    public bool executingGreenBorder;

    public SmoothStepHelper ssh;
    /// <summary>
    /// 0 is the initial closed state and 1 is closed after a fade-out. 2 is fading in, 3 is fully
    /// open and 4 is fading out. ssh times the 0.2 second fades of states 2 and 4.
    /// </summary>
    public int state;

    /// <summary>
    /// Time.time of the last fresh Backspace press. Holding the key 0.3 seconds past this starts
    /// repeated deletion.
    /// </summary>
    public float timeLastPressedBackspace;

    public AudioSource invalidSound;
    public AudioSource keyDownSound;
    public AudioSource showConsoleSound;
    public AudioSource hideConsoleSound;
    public AudioSource confirmSound;

    /// <summary>
    /// Set by the "monsters N" commands. Nothing in this class resets it.
    /// </summary>
    public int monstersToSpawn;
    public string nextRoomSequenceName;

    /// <summary>
    /// Turned on by the first valid command and never turned off here.
    /// </summary>
    public GameObject cheatLines;

    /// <summary>
    /// Each of these flags is set true just before one chest's Init and false right after, so it
    /// applies to that chest alone.
    /// </summary>
    public bool spawnChestWithShield;
    public bool spawnChestWithAxe;
    public bool spawnChestWithEmeraldDagger;
    public bool spawnChestWithFlamethrower;
    public bool spawnChestWithGrenades;
    public bool spawnChestWithConsumable;
    public bool spawnChestWithHeadgear;
    public bool spawnChestWithOutfit;
    public bool spawnChestWithRocketLauncher;
    public bool spawnChestWithClub;
    public bool spawnChestWithIceWand;
    public bool spawnChestWithKatana;

    /// <summary>
    /// The last accepted command text, restored into the input by the Up arrow.
    /// </summary>
    public string lastEntry;
    /// <summary>
    /// -1 means no forced rarity. Start and "item rarity 0" set -1, and "item rarity 1" to "item
    /// rarity 7" store their digit.
    /// </summary>
    public int forceItemRarity;
    /// <summary>
    /// forceElites, tankyMonsters and forceShrines are only ever set true in this class, by their
    /// commands.
    /// </summary>
    public bool forceElites;
    public bool tankyMonsters;
    public bool forceShrines;

    /// <summary>
    /// Global is set in Awake rather than Start, so it is in place before any Start in the scene
    /// runs.
    /// </summary>
    private void Awake()
    {
        Global = this;
    }

    /// <summary>
    /// Captures the fade targets and hides the console. It then disables the component unless an
    /// object tagged IS_DESKTOP or FORCE_DEV_CONSOLE_ENABLED exists. A disabled component gets no
    /// Update, so the console can never open.
    /// </summary>
    public void Start()
    {
        // Starts with no forced item rarity, whatever value was serialized.
        forceItemRarity = -1;

        hero = Hero.GetHero();

        input.text = string.Empty;
        output.text = string.Empty;

        // This runs before title is deactivated below. The title's GUIText is therefore still
        // found and gets its alpha recorded; deactivating it first would leave it out of the
        // fades.
        foreach (Component component in gameObject.GetComponentsInChildren<GUITexture>())
        {
            GUITexture guiTexture = component.GetComponent<GUITexture>();
            guiElements.Add(guiTexture);
            // Records the alpha set in the scene as this element's fully open opacity.
            guiElementAlphas.Add(guiTexture.color.a);
        }

        foreach (Component component in gameObject.GetComponentsInChildren<GUIText>())
        {
            GUIText guiText = component.GetComponent<GUIText>();
            guiElements.Add(guiText);
            guiElementAlphas.Add(guiText.color.a);
        }

        // The title's active flag is what Update uses to decide both "toggle off" and "accept
        // typing", so the console starts with it off.
        title.gameObject.SetActive(false);

        // FindWithTag returns null when no object has the tag, and a null UnityEngine.Object tests
        // false.
        if (!GameObject.FindWithTag("IS_DESKTOP") && !GameObject.FindWithTag("FORCE_DEV_CONSOLE_ENABLED"))
        {
            enabled = false;
            return;
        }
    }

    /// <summary>
    /// Fading out (state 4) counts as closed here, even though the title is still visible then.
    /// </summary>
    public bool IsOpen()
    {
        return (state == 2 || state == 3);
    }

    /// <summary>
    /// Starts the fade-in only if at least one hero is alive. With every hero dead nothing changes:
    /// no timer, no state change, no sound. The title stays hidden, and the next toggle press tries
    /// to show again.
    /// </summary>
    public void ShowConsole()
    {
        // Clears this frame's game input first, so the key that opened the console is not also
        // acted on as a game action.
        hero.ui.gameInfo.ResetInputForThisFrame();

        //Check if any hero is alive
        var isAHeroAlive = false;
        for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
        {
            var theHero = hero.ui.gameInfo.heroes[i];

            if (theHero.isAlive)
            {
                isAHeroAlive = true;
                break;
            }
        }

        //cannot show dev console if no hero is alive
        if (isAHeroAlive)
        {
            // A new timer restarts the fade from zero alpha even if a fade-out was in progress, so
            // the elements jump to transparent and then rise.
            ssh = SmoothStepHelper.CreateWithDuration(0.2f);
            state = 2;

            hero.ui.vm.PlaySoundEffect(showConsoleSound);
        }
    }

    /// <summary>
    /// Has no alive check and can always close. When state 4 completes, Update clears the input,
    /// hides the title and sets state 1.
    /// </summary>
    public void HideConsole()
    {
        ssh = SmoothStepHelper.CreateWithDuration(0.2f);
        state = 4;

        hero.ui.vm.PlaySoundEffect(hideConsoleSound);
    }

    /// <summary>
    /// Restarts the flash from full green each time, even if a previous flash is still running.
    /// </summary>
    public void ExecuteGreenBorder()
    {
        sshBorder = SmoothStepHelper.CreateWithDuration(0.5f);
        executingGreenBorder = true;
    }

    /// <summary>
    /// The parameter hides the field of the same name. The queue is replaced by two rooms in order:
    /// the kidnapping room, then its boss room. Both are added as stored, without GetComponent.
    /// </summary>
    public void SetRoomKidnapping(Hero hero)
    {
        hero.levelCreator.upcomingRoomsToCreate.Clear();
        hero.levelCreator.upcomingRoomsToCreate.Add(hero.ui.prefabMaster.kidnappingRoom);
        hero.levelCreator.upcomingRoomsToCreate.Add(hero.ui.prefabMaster.kidnappingBossRoom);
    }

    /// <summary>
    /// Loads the shrine prefab from Resources on every call and parents the clone to the current
    /// level container, so it belongs to the current level. The shrine comes back without a stone,
    /// and callers then call InitStone.
    /// </summary>
    public Shrine CreateShrine()
    {
        var shrinePrefabResource = (GameObject)Resources.Load("Prefabs/Shrine");
        var shrinePrefab = Instantiate(shrinePrefabResource) as GameObject;
        var shrine = shrinePrefab.GetComponent<Shrine>();

        shrine.transform.parent = hero.levelCreator.currentLevelContainer.transform;
        // The shrine sits 0.75 units below the hero's pivot. For example, a hero at (4, 2, 0)
        // gives a shrine at (4, 1.25, 0).
        shrine.transform.position = hero.transform.position - new Vector3(0, 0.75f, 0);

        return shrine;
    }

    /// <summary>
    /// Uses the first object tagged PassageFadeToBlack that is named "PassageFadeToBlack Right".
    /// Every hero is moved 1.5 units to its right, and the method returns. If no such object
    /// exists, nothing moves.
    /// </summary>
    public void SkipRoom()
    {
        foreach (GameObject gameObject in GameObject.FindGameObjectsWithTag("PassageFadeToBlack"))
        {
            if (gameObject.name == "PassageFadeToBlack Right")
            {
                for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
                {
                    Hero Hero = hero.ui.gameInfo.heroes[i];
                    // The Vector2 cast to Vector3 has z 0, so heroes keep the passage's z. A
                    // passage at (20, 3, 0) puts every hero at (21.5, 3, 0).
                    Hero.transform.position = (gameObject.transform.position + (Vector3)new Vector2(1.5F, 0));
                }
                    return;
            }
        }
    }

    /// <summary>
    /// Empties the upcoming room queue and leaves only the hydra lair, taken from the prefab's
    /// LevelCreatorRoom component.
    /// </summary>
    public void SetRoomHydra()
    {
        hero.levelCreator.upcomingRoomsToCreate.Clear();
        hero.levelCreator.upcomingRoomsToCreate.Add(hero.ui.prefabMaster.hydraLairRoom.GetComponent<LevelCreatorRoom>());
    }

    public void SetRoomJazza()
    {
        hero.levelCreator.upcomingRoomsToCreate.Clear();
        hero.levelCreator.upcomingRoomsToCreate.Add(hero.ui.prefabMaster.jazzaRoom.GetComponent<LevelCreatorRoom>());
    }

    /// <summary>
    /// Gathers every Weapon2 prefab in the treasure chest's possibleContents whose tag no inventory
    /// item shares, then gives them to the hero in random order. Weapons are matched by tag, and
    /// only against the inventory, not against earlier entries of this list. Two prefabs with the
    /// same tag are therefore both added when the hero has neither.
    /// </summary>
    public void GiveAllWeapons()
    {
        var weaponsToAdd = new List<GameObject>();
        var possibleContents = hero.ui.prefabMaster.treasureChest.GetComponent<TreasureChest>().possibleContents;
        for (var i = 0; i < possibleContents.Count; i++)
        {
            var thePossibleContent = possibleContents[i];
            var possibleWeapon = thePossibleContent.GetComponent<Weapon2>();

            if (possibleWeapon != null)
            {
                var alreadyHasWeapon = false;

                for (var j = 0; j < hero.inventory.items.Count; j++)
                {
                    var theInventoryItem = hero.inventory.items[j];

                    // Empty inventory slots are null and are skipped.
                    if (theInventoryItem != null && theInventoryItem.gameObject.CompareTag(possibleWeapon.tag))
                    {
                        alreadyHasWeapon = true;
                        break;
                    }
                }

                if (!alreadyHasWeapon)
                {
                    weaponsToAdd.Add(possibleWeapon.gameObject);
                }
            }
        }

        if (weaponsToAdd.Count > 0)
        {
            while (weaponsToAdd.Count > 0)
            {
                // The int overload of Random.Range excludes its upper bound. With 3 weapons left
                // the index is 0, 1 or 2, and each pick is removed so no weapon is given twice.
                var randomIndex = UnityEngine.Random.Range(0, weaponsToAdd.Count);
                var weaponToAdd = weaponsToAdd[randomIndex];
                weaponsToAdd.RemoveAt(randomIndex);

                // The prefab reference is replaced by its clone placed at the hero. Attributes and
                // loot setup act on this clone only.
                weaponToAdd = (GameObject)GameObject.Instantiate(weaponToAdd, hero.transform.position,
                    Quaternion.identity);

                // Every clone gets a newly added EquipmentAttributes with randomly rolled values
                // before it is handed to the hero.
                var attributes = weaponToAdd.gameObject.AddComponent<EquipmentAttributes>();
                attributes.AssignRandomAttributes(0, hero);

                TreasureChest.InitLootForHero(null, weaponToAdd, hero, true);
            }
        }
    }

    /// <summary>
    /// The headgear flag is up only while Init runs on the new chest. The chest is placed one unit
    /// below the hero, at z 0, and is registered in the current level after the flag is lowered.
    /// </summary>
    public void SpawnChestWithHeadgear()
    {
        spawnChestWithHeadgear = true;

        var treasureChestGameObject = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest, hero.transform.position - new Vector3(0, 1), Quaternion.identity);
        treasureChestGameObject.GetComponent<TreasureChest>().Init(hero);

        spawnChestWithHeadgear = false;

        hero.levelCreator.AddToCurrentLevel(treasureChestGameObject);
    }

    /// <summary>
    /// Same raise, Init, lower, register sequence as SpawnChestWithHeadgear, using the outfit flag.
    /// </summary>
    public void SpawnChestWithOutfit()
    {
        spawnChestWithOutfit = true;

        var treasureChestGameObject = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest, hero.transform.position - new Vector3(0, 1), Quaternion.identity);
        treasureChestGameObject.GetComponent<TreasureChest>().Init(hero);

        spawnChestWithOutfit = false;

        hero.levelCreator.AddToCurrentLevel(treasureChestGameObject);
    }

    /// <summary>
    /// Same sequence as SpawnChestWithHeadgear, using the shield flag.
    /// </summary>
    public void SpawnChestWithShield()
    {
        spawnChestWithShield = true;

        var treasureChestGameObject = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest, hero.transform.position - new Vector3(0, 1), Quaternion.identity);
        treasureChestGameObject.GetComponent<TreasureChest>().Init(hero);

        spawnChestWithShield = false;

        hero.levelCreator.AddToCurrentLevel(treasureChestGameObject);
    }

    /// <summary>
    /// Same sequence as SpawnChestWithHeadgear, using the axe flag.
    /// </summary>
    public void SpawnChestWithAxe()
    {
        spawnChestWithAxe = true;

        var treasureChestGameObject = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest, hero.transform.position - new Vector3(0, 1), Quaternion.identity);
        treasureChestGameObject.GetComponent<TreasureChest>().Init(hero);

        spawnChestWithAxe = false;

        hero.levelCreator.AddToCurrentLevel(treasureChestGameObject);
    }

    /// <summary>
    /// Empties the upcoming room queue and leaves only the CTF room.
    /// </summary>
    public void SetRoomCTF()
    {
        hero.levelCreator.upcomingRoomsToCreate.Clear();
        hero.levelCreator.upcomingRoomsToCreate.Add(hero.ui.prefabMaster.ctfRoom.GetComponent<LevelCreatorRoom>());
    }

    /// <summary>
    /// Each frame runs, in order: the green border blend, the toggle check, one step of the fade
    /// state machine, then, while the title is shown and state is 2 or 3, exactly one of Return,
    /// Up, Escape, Backspace or a typed key.
    /// </summary>
    public void Update()
    {
        // Despite its name, this ends up holding the template item spawned by a "give" command,
        // which is cloned once per hero and then destroyed.
        GameObject monsterPrefab = null;

        if (executingGreenBorder)
        {
            // Mathf.SmoothStep eases the progress value. At 25% of the timer it returns 0.15625,
            // so the border is still mostly green.
            inputBorder.color = Color.Lerp(inputBorderGreen, inputBorderNormal,
                Mathf.SmoothStep(0.0F, 1.0F, sshBorder.GetPercentage()));

            if (sshBorder.IsDone())
            {
                executingGreenBorder = false;
            }
        }
        
        // True when there are several heroes and any of them uses keyboard input. The backquote
        // shortcut then stays off so it cannot clash with that hero's keys.
        bool controllerHeroIsHoggingTheKeyboard = false;
        bool showDevConsole = false;

        for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
        {
            var theHero = hero.ui.gameInfo.heroes[i];

            // Any hero's DevConsole action counts, but only while time is not paused and
            // massiveGui is inactive.
            if (HeroInput.GetActionDown(MimAction.DevConsole, theHero) && Time.timeScale > 0 && !hero.ui.massiveGui.gameObject.activeSelf)
            {
                showDevConsole = true;
            }

            if (hero.ui.gameInfo.heroes.Count > 1 && theHero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard)
            {
                controllerHeroIsHoggingTheKeyboard = true;
            }
        }

        //Open dev console on pressing backquote only if no hero is using the keyboard
        if (hero.ui.gameInfo.heroes.Count > 1 && !controllerHeroIsHoggingTheKeyboard && Input.GetKeyDown(KeyCode.BackQuote))
        {
            // The backquote shortcut works only in co-op. With one hero, only the DevConsole
            // action opens the console.
            showDevConsole = true;
        }

        // The toggle follows the title's visibility, not state. A press during fade-in starts
        // hiding. A press during fade-out starts showing again, because case 4 keeps the title
        // active.
        if (showDevConsole)
        {
            if (title.gameObject.activeSelf)
            {
                HideConsole();
            }
            else
            {
                ShowConsole();
            }
        }

        var alpha = 0.0F;
        GUITexture guiTexture = null;
        GUIText guiText = null;

        switch (state)
        {
            // States 0, 1 and 3 do nothing here: closed elements keep their last faded alpha, and
            // open ones stay at their recorded values.
            case 0:
                break;

            case 1:
                break;

            case 2:
                // Timer progress from 0 to 1 over the 0.2 second fade.
                alpha = ssh.GetPercentage();
                for (var i = 0; i < guiElements.Count; i++)
                {
                    var guiElement = guiElements[i];
                    // Elements are checked for GUITexture first, and only otherwise for GUIText,
                    // so each element gets one alpha write.
                    guiTexture = guiElement.GetComponent<GUITexture>();
                    guiText = guiElement.GetComponent<GUIText>();

                    if (guiTexture != null)
                    {
                        var color = guiTexture.color;
                        // IndexOf finds this element's own slot, which is i, because each
                        // component was added once. An element recorded at 0.8 sits at 0.4 when
                        // progress is 0.5.
                        color.a = Mathf.SmoothStep(0.0F, guiElementAlphas[guiElements.IndexOf(guiElement)], alpha);
                        guiTexture.color = color;
                    }

                    else if (guiText != null)
                    {
                        var color = guiText.color;
                        color.a = Mathf.SmoothStep(0.0F, guiElementAlphas[guiElements.IndexOf(guiElement)], alpha);
                        guiText.color = color;
                    }
                }

                // Shown on the first fade-in frame. From then on Update treats the console as
                // visible for both toggling and typing.
                if (!title.gameObject.activeSelf)
                {
                    title.gameObject.SetActive(true);
                }

                // At the end of the fade the state becomes 3, and the alphas stay at the values of
                // the last frame.
                if (ssh.IsDone())
                {
                    state = 3;
                }

                break;

            case 3:
                break;

            case 4:
                // Same progress as the fade-in, but each element moves from its recorded alpha
                // down to 0.
                alpha = ssh.GetPercentage();
                for (var i = 0; i < guiElements.Count; i++)
                {
                    var guiElement = guiElements[i];
                    guiTexture = guiElement.GetComponent<GUITexture>();
                    guiText = guiElement.GetComponent<GUIText>();

                    if (guiTexture != null)
                    {
                        var color = guiTexture.color;
                        // An element recorded at 0.8 reads 0.675 at 25% progress, because the
                        // eased factor there is 0.15625.
                        color.a = Mathf.SmoothStep(guiElementAlphas[guiElements.IndexOf(guiElement)], 0.0F, alpha);
                        guiTexture.color = color;
                    }

                    else if (guiText != null)
                    {
                        var color = guiText.color;
                        color.a = Mathf.SmoothStep(guiElementAlphas[guiElements.IndexOf(guiElement)], 0.0F, alpha);
                        guiText.color = color;
                    }
                }

                if (!title.gameObject.activeSelf)
                {
                    title.gameObject.SetActive(true);
                }

                // When the fade-out finishes, clearing the text and hiding the title stops all
                // typing until the console is shown again.
                if (ssh.IsDone())
                {
                    state = 1;

                    input.text = string.Empty;

                    title.gameObject.SetActive(false);
                }

                break;
        }

        //is the dev console active?
        if (title.gameObject.activeSelf)
        {
            //if so, is it fading in or open?
            if (state == 2 || state == 3)
            {
                // Trimming and lowercasing let input such as " Heal " match "heal". Typed
                // characters are already lowercased when appended.
                var inputText = input.text.ToLower().Trim();

                //if enter key was just pressed, execute command
                if (Input.GetKeyDown(KeyCode.Return))
                {
                    // commandSuccessful decides only whether the input is cleared. isValidCommand
                    // chooses between confirm and reject. Many recognised commands leave
                    // commandSuccessful false, so their text stays in the box for another Enter.
                    var commandSuccessful = false;
                    var isValidCommand = true;

                    monsterPrefab = null;

                    GameObject spawnItem = null;
                    GameObject chest = null;

                    // The spawn point is 3 units ahead in the direction the hero faces, read from
                    // the sign of localScale.x. A hero at (10, 2) with scale.x -1 gives (7, 2).
                    // The Vector2 cast drops z.
                    var spawnFromHeroesFeetToTheirSide = (Vector2)(hero.transform.position + new Vector3(hero.transform.localScale.x >= 0 ? 3: -3, 0));

                    // -1 means no "monsters N" command was matched this time.
                    var monstersToSpawnCount = -1;

                    Monster monster = null;

                    // Before the switch, the text is rewritten to "spawn " plus one of eight
                    // names, so an existing case handles it. Bloat is not among them. lastEntry
                    // later stores the rewritten text, so Up recalls the specific monster.
                    if (inputText == "spawn random monster")
                    {
                        var monsters = new List<string>();

                        monsters.Add("archer");
                        monsters.Add("conductor");
                        monsters.Add("fire mage");
                        monsters.Add("leaper");
                        monsters.Add("ogre");
                        monsters.Add("zaerie");
                        monsters.Add("flail knight");
                        monsters.Add("feeler");

                        // Without a System import, Random here is UnityEngine.Random. Its int
                        // overload gives an index from 0 to 7.
                        inputText = "spawn " + monsters[Random.Range(0, monsters.Count)];
                    }

                    switch (inputText)
                    {
                        // Creates a new instance on every use. It is not parented to anything.
                        case "show controller names":
                            var controllerNameDebuggerPrefab =
                                (GameObject)Resources.Load("ControllerNameDebugger");
                            Instantiate(controllerNameDebuggerPrefab);
                            commandSuccessful = true;
                            break;
                        // Each shrine command builds a shrine under the hero and gives it that
                        // shrine's own stone field. commandSuccessful stays false, so the text
                        // remains.
                        case "spawn fire shrine":
                            var fireShrine = CreateShrine();
                            fireShrine.InitStone(fireShrine.fireStone);
                            break;

                        case "spawn cold shrine":
                            var coldShrine = CreateShrine();
                            coldShrine.InitStone(coldShrine.coldStone);
                            break;
                        case "spawn wealth shrine":
                            var wealthShrine = CreateShrine();
                            wealthShrine.InitStone(wealthShrine.wealthStone);
                            break;
                        case "spawn haste shrine":
                            var hasteShrine = CreateShrine();
                            hasteShrine.InitStone(hasteShrine.hasteStone);
                            break;
                        case "spawn double damage shrine":
                            var doubleShrine = CreateShrine();
                            doubleShrine.InitStone(doubleShrine.doubleDamageStone);
                            break;
                        case "spawn health regen shrine":
                            var healthShrine = CreateShrine();
                            healthShrine.InitStone(healthShrine.healthRegenStone);
                            break;
                        // Reaches the heroes through GameInfo.global instead of hero.ui.gameInfo.
                        // Every hero's crit chance is set to 100.
                        case "hero always crits":
                            for (var i = 0; i < GameInfo.global.heroes.Count; i++)
                            {
                                Hero theHero = GameInfo.global.heroes[i];
                                theHero.passives.critChance = 100;
                            }
                            
                            commandSuccessful = true;
                            break;
                        case "tanky monsters":
                            tankyMonsters = true;
                            commandSuccessful = true;
                            break;

                        case "show decal counter":
                            hero.ui.decalCounter.SetActive(true);
                            commandSuccessful = true;
                            break;

                        case "respawn monsters":
                            FlagBanner.RespawnMobs(hero);
                            break;
                        // Finds every Monster under the current level container. Each one gets a
                        // blood splat at its position and is slain with an explosion impact.
                        case "slay all monsters":
                            var monstersInLevel = hero.levelCreator.currentLevelContainer.GetComponentsInChildren<Monster>();
                            foreach (var monsterComponent in monstersInLevel)
                            {
                                hero.ui.prefabMaster.CreateBloodSplat(monsterComponent.transform.position);
                                monsterComponent.GetComponent<Monster>().Slay(DamageImpactType.Explosion);
                            }

                            commandSuccessful = true;
                            break;

                        // With a single hero nothing is revived, but the command still counts as
                        // successful and clears the input.
                        case "revive fallen":

                            //Only multiple heroes will be able to revive heroes
                            if (hero.ui.gameInfo.heroes.Count > 1)
                            {
                                for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
                                {
                                    Hero theHero = hero.ui.gameInfo.heroes[i];

                                    if (!theHero.isAlive)
                                    {
                                        theHero.isAlive = true;
                                        // A revived hero gets a third of max health, rounded up.
                                        // maxHealth 10 gives 3.33, which becomes 4.
                                        theHero.health = Mathf.CeilToInt(theHero.maxHealth * 0.333F);
                                        // The hero is stood upright and lifted 1 unit. The splash
                                        // goes 1.5 below the new position, 0.5 below where the
                                        // body lay, and emits 100 particles.
                                        theHero.transform.localRotation = Quaternion.identity;

                                        var pos = theHero.transform.position;
                                        pos.y += 1;
                                        theHero.transform.position = pos;

                                        hero.ui.revivalSplash.transform.position = theHero.transform.position - new Vector3(0, 1.5F);
                                        hero.ui.revivalSplash.Emit(100);

                                        // Hides the revive prompt and bar, which only apply to a
                                        // fallen hero.
                                        theHero.reviveTrigger.SetActive(false);
                                        theHero.reviveBar.gameObject.SetActive(false);
                                    }
                                }
                            } 

                            commandSuccessful = true;
                            break;

                        case "reset achievements":
                            // SendMessage calls ResetAchievements on whichever component of that
                            // GameObject defines it.
                            hero.ui.achievementHelper.SendMessage("ResetAchievements");
                            commandSuccessful = true;
                            break;

                        case "force elites":
                            forceElites = true;

                            commandSuccessful = true;
                            break;

                        case "force shrines":
                            forceShrines = true;

                            commandSuccessful = true;
                            break;

                        case "start tutorial":
                            var tutorial = hero.ui.tutorial;
                            tutorial.BeginTutorial();
                            commandSuccessful = true;
                            break;

                        case "debug right trigger":
                            hero.ui.debugRightTrigger.gameObject.SetActive(!hero.ui.debugRightTrigger.gameObject.activeSelf);
                            commandSuccessful = true;
                            break;

                        // Rarity 0 does not store 0. It clears the override back to -1.
                        case "item rarity 0":
                            forceItemRarity = -1;
                            commandSuccessful = true;
                            break;
                        case "item rarity 1":
                            forceItemRarity = 1;
                            commandSuccessful = true;
                            break;

                        case "item rarity 2":
                            forceItemRarity = 2;
                            commandSuccessful = true;
                            break;

                        case "item rarity 3":
                            forceItemRarity = 3;
                            commandSuccessful = true;
                            break;

                        case "item rarity 4":
                            forceItemRarity = 4;
                            commandSuccessful = true;
                            break;

                        case "item rarity 5":
                            forceItemRarity = 5;
                            commandSuccessful = true;
                            break;

                        case "item rarity 6":
                            forceItemRarity = 6;
                            commandSuccessful = true;
                            break;

                        case "item rarity 7":
                            forceItemRarity = 7;
                            commandSuccessful = true;
                            break;

                        // For each index 0 to 9 two files are deleted. One is named
                        // HighScoreList_KittensSacrificed_<i> with the fixed final extension. The
                        // other has SaveLoad.FileExtension inserted before that extension. The
                        // high score GUI cache is then cleared so old entries are not shown.
                        case "delete high scores":
                            for (var i = 0; i <= 9; i++)
                            {
                                var path = Application.persistentDataPath + "/" + "HighScoreList_" + "KittensSacrificed_" + i.ToString() + "." + "tallowmere";
                                SaveLoad.DeleteFile(path);

                                path = Application.persistentDataPath + "/" + "HighScoreList_" + "KittensSacrificed_" + i.ToString() + "." + SaveLoad.FileExtension + "." + "tallowmere";
                                SaveLoad.DeleteFile(path);
                            }
                            hero.ui.highScoresGUI.ClearCache();

                            commandSuccessful = true;
                            break;

                        // Wipes every PlayerPrefs key, saves through PlayerPrefsManager, then
                        // quits. Application.Quit has no effect in the editor.
                        case "delete player prefs":

                            PlayerPrefs.DeleteAll();
                            PlayerPrefsManager.SavePlayerPrefs();
                            Application.Quit();
                            break;

                        // Disabling the camera container component stops its per-frame behaviour.
                        // "camera start" enables it again.
                        case "camera stop":
                            hero.ui.cameraContainer.enabled = false;
                            commandSuccessful = true;
                            break;

                        case "camera start":
                            hero.ui.cameraContainer.enabled = true;
                            commandSuccessful = true;
                            break;

                        case "camera zoom in":
                            // Zooming in lowers the first camera's orthographic size by 1, for
                            // example 5 to 4, and applies it through SetSize. This code sets no
                            // lower limit.
                            var cameraSize = (hero.ui.cameraContainer.cameras[0].orthographicSize - 1);
                            hero.ui.cameraContainer.SetSize(cameraSize);
                            break;

                        case "camera zoom out":
                            // cameraSize was declared in the zoom-in section. Switch sections
                            // share one scope, so it is reused here.
                            cameraSize = (hero.ui.cameraContainer.cameras[0].orthographicSize + 1);
                            hero.ui.cameraContainer.SetSize(cameraSize);
                            break;

                        case "give coins":
                            // Puts a coin with 100 at the hero's own position, while "spawn coin"
                            // puts one with 1 at the side spawn point.
                            hero.ui.poolManager.PutCoinAtPosition(hero.transform.position, 100);
                            break;

                        case "deal damage":
                            // Damages only the primary hero.
                            hero.DealDamage(1, ElementType.Physical);
                            break;

                        case "attack power up":
                            // "attack power up" and "attack power down" have no bound. "damage
                            // down" below clamps baseDamage to at least 1.
                            hero.baseDamage += 1;
                            break;

                        case "attack power down":
                            hero.baseDamage -= 1;
                            break;

                        case "spawn coin":
                            hero.ui.poolManager.PutCoinAtPosition(spawnFromHeroesFeetToTheirSide, 1);
                            break;

                        case "spawn key":
                            // The key is placed at the side spawn point and added to the current
                            // level. "give key" further down does neither.
                            var smallKey = (GameObject)GameObject.Instantiate(hero.ui.prefabMaster.smallKey,
                                spawnFromHeroesFeetToTheirSide, Quaternion.identity);
                            smallKey.GetComponent<SmallKey>().Init(hero);
                            hero.levelCreator.AddToCurrentLevel(smallKey);
                            break;

                        case "spawn heart":
                            hero.ui.poolManager.PutHeartAtPosition(spawnFromHeroesFeetToTheirSide);
                            break;

                        case "spawn health globe":
                            hero.ui.poolManager.PutHealthGlobeAtPosition(spawnFromHeroesFeetToTheirSide);
                            break;

                        // A chest with no content flag raised, placed one unit below the hero.
                        case "spawn chest":
                            commandSuccessful = true;

                            chest = (GameObject) Instantiate(hero.ui.prefabMaster.treasureChest,
                                hero.transform.position - new Vector3(0, 1), Quaternion.identity);
                            chest.GetComponent<TreasureChest>().Init(hero);
                            hero.levelCreator.AddToCurrentLevel(chest);
                            break;

                        case "spawn chest with shield":
                            commandSuccessful = true;
                            SpawnChestWithShield();
                            break;

                        case "spawn chest with katana":
                            commandSuccessful = true;

                            // The same raise, Init, lower, register sequence as
                            // SpawnChestWithHeadgear, written inline for the katana flag. The
                            // following chest cases repeat it for their own flags.
                            spawnChestWithKatana = true;

                            chest = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest,
                                hero.transform.position - new Vector3(0, 1), Quaternion.identity);
                            chest.GetComponent<TreasureChest>().Init(hero);

                            spawnChestWithKatana = false;

                            hero.levelCreator.AddToCurrentLevel(chest);
                            break;

                        case "spawn chest with ice wand":
                            commandSuccessful = true;

                            spawnChestWithIceWand = true;

                            chest = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest,
                                hero.transform.position - new Vector3(0,1), Quaternion.identity);
                            chest.GetComponent<TreasureChest>().Init(hero);

                            spawnChestWithIceWand = false;

                            hero.levelCreator.AddToCurrentLevel(chest);
                            break;

                        case "spawn chest with axe":
                            commandSuccessful = true;
                            SpawnChestWithAxe();
                            break;

                        case "spawn chest with emerald dagger":
                            commandSuccessful = true;

                            spawnChestWithEmeraldDagger = true;

                            chest = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest,
                                hero.transform.position - new Vector3(0, 1), Quaternion.identity);
                            chest.GetComponent<TreasureChest>().Init(hero);

                            spawnChestWithEmeraldDagger = false;

                            hero.levelCreator.AddToCurrentLevel(chest);
                            break;

                        case "spawn chest with flamethrower":
                            commandSuccessful = true;

                            spawnChestWithFlamethrower = true;

                            chest = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest,
                                hero.transform.position - new Vector3(0, 1), Quaternion.identity);
                            chest.GetComponent<TreasureChest>().Init(hero);

                            spawnChestWithFlamethrower = false;

                            hero.levelCreator.AddToCurrentLevel(chest);
                            break;

                        case "spawn chest with grenades":
                            commandSuccessful = true;

                            spawnChestWithGrenades = true;

                            chest = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest,
                                hero.transform.position - new Vector3(0, 1), Quaternion.identity);
                            chest.GetComponent<TreasureChest>().Init(hero);

                            spawnChestWithGrenades = false;

                            hero.levelCreator.AddToCurrentLevel(chest);
                            break;

                        case "spawn chest with rocket launcher":
                            commandSuccessful = true;

                            spawnChestWithRocketLauncher = true;

                            chest = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest,
                                hero.transform.position - new Vector3(0, 1), Quaternion.identity);
                            chest.GetComponent<TreasureChest>().Init(hero);

                            spawnChestWithRocketLauncher = false;

                            hero.levelCreator.AddToCurrentLevel(chest);
                            break;

                        case "spawn chest with club":
                            commandSuccessful = true;

                            spawnChestWithClub = true;

                            chest = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest,
                                hero.transform.position - new Vector3(0, 1), Quaternion.identity);
                            chest.GetComponent<TreasureChest>().Init(hero);

                            spawnChestWithClub = false;

                            hero.levelCreator.AddToCurrentLevel(chest);
                            break;

                        case "spawn chest with consumable":
                            commandSuccessful = true;

                            spawnChestWithConsumable = true;

                            chest = (GameObject)Instantiate(hero.ui.prefabMaster.treasureChest,
                                hero.transform.position - new Vector3(0, 1), Quaternion.identity);
                            chest.GetComponent<TreasureChest>().Init(hero);

                            spawnChestWithConsumable = false;

                            hero.levelCreator.AddToCurrentLevel(chest);
                            break;

                        case "spawn chest with headgear":
                            commandSuccessful = true;
                            SpawnChestWithHeadgear();
                            break;

                        case "spawn chest with outfit":
                            commandSuccessful = true;
                            SpawnChestWithOutfit();
                            break;

                        // Only the instance is created here. It is initialised and added to the
                        // level after the switch.
                        case "spawn archer":
                            monster = ((GameObject)Instantiate(hero.ui.prefabMaster.archer,
                                spawnFromHeroesFeetToTheirSide, Quaternion.identity)).GetComponent<Monster>();
                            break;

                        case "spawn conductor":
                            monster = ((GameObject)Instantiate(hero.ui.prefabMaster.conductor,
                                spawnFromHeroesFeetToTheirSide, Quaternion.identity)).GetComponent<Monster>();
                            break;

                        case "spawn fire mage":
                            monster = ((GameObject)Instantiate(hero.ui.prefabMaster.fireMage,
                                spawnFromHeroesFeetToTheirSide, Quaternion.identity)).GetComponent<Monster>();
                            break;

                        case "spawn leaper":
                            monster = ((GameObject)Instantiate(hero.ui.prefabMaster.leaper,
                                spawnFromHeroesFeetToTheirSide, Quaternion.identity)).GetComponent<Monster>();
                            break;

                        case "spawn ogre":
                            monster = ((GameObject)Instantiate(hero.ui.prefabMaster.ogre,
                                spawnFromHeroesFeetToTheirSide, Quaternion.identity)).GetComponent<Monster>();
                            break;

                        case "spawn zaerie":
                            monster = ((GameObject)Instantiate(hero.ui.prefabMaster.zaerie,
                                spawnFromHeroesFeetToTheirSide, Quaternion.identity)).GetComponent<Monster>();
                            break;

                        case "spawn flail knight":
                            monster = ((GameObject)Instantiate(hero.ui.prefabMaster.flailKnight,
                                spawnFromHeroesFeetToTheirSide, Quaternion.identity)).GetComponent<Monster>();
                            break;

                        case "spawn feeler":
                            monster = ((GameObject)Instantiate(hero.ui.prefabMaster.feeler,
                                spawnFromHeroesFeetToTheirSide, Quaternion.identity)).GetComponent<Monster>();
                            break;

                        case "spawn bloat":
                            monster = ((GameObject)Instantiate(hero.ui.prefabMaster.bloat,
                                spawnFromHeroesFeetToTheirSide, Quaternion.identity)).GetComponent<Monster>();
                            break;

                        // Replaces the upcoming room queue with the single room named in the
                        // command.
                        case "set room vials":
                            hero.levelCreator.upcomingRoomsToCreate.Clear();
                            hero.levelCreator.upcomingRoomsToCreate.Add(
                                hero.ui.prefabMaster.vialsRoom.GetComponent<LevelCreatorRoom>());
                            commandSuccessful = true;
                            break;

                        case "set room doubletrouble":
                            hero.levelCreator.upcomingRoomsToCreate.Clear();
                            hero.levelCreator.upcomingRoomsToCreate.Add(
                                hero.ui.prefabMaster.screenShotSaturdayRoom.GetComponent<LevelCreatorRoom>());
                            commandSuccessful = true;
                            break;

                        case "set room ctf":
                            SetRoomCTF();
                            commandSuccessful = true;
                            break;

                        case "set room jazza":
                            SetRoomJazza();
                            commandSuccessful = true;
                            break;

                        case "set room hydra":
                            SetRoomHydra();
                            commandSuccessful = true;
                            break;

                        case "set room timeflux":
                            hero.levelCreator.upcomingRoomsToCreate.Clear();
                            // The time flux and zaeries rooms are added as stored, without
                            // GetComponent.
                            hero.levelCreator.upcomingRoomsToCreate.Add(hero.ui.prefabMaster.timeFluxRoom);
                            commandSuccessful = true;
                            break;

                        case "set room zaeries":
                            hero.levelCreator.upcomingRoomsToCreate.Clear();
                            hero.levelCreator.upcomingRoomsToCreate.Add(hero.ui.prefabMaster.attackOfTheZaeriesRoom);
                            commandSuccessful = true;
                            break;

                        case "set room kidnapping":
                            SetRoomKidnapping(hero);
                            commandSuccessful = true;
                            break;

                        // Only 1 and 2 are accepted. Any other value, such as "timescale 0",
                        // reaches the default case and is rejected.
                        case "timescale 1":
                            Time.timeScale = 1F;
                            commandSuccessful = true;
                            break;
                        case "timescale 2":
                            Time.timeScale = 2F;
                            commandSuccessful = true;
                            break;

                        case "skip room":
                            SkipRoom();
                            break;

                        // The banner is placed 2 units above the hero and is added to the current
                        // level before its Init runs.
                        case "spawn flag":
                            var flagBanner =
                                Instantiate(hero.ui.prefabMaster.flagBanner,
                                    hero.transform.position + (Vector3)new Vector2(0.0F, 2.0F),
                                    Quaternion.identity) as GameObject;
                            var flagBannerComponent = flagBanner.GetComponent<FlagBanner>();

                            //The flag banner belongs to the current level
                            hero.levelCreator.AddToCurrentLevel(flagBannerComponent.gameObject);

                            flagBannerComponent.Init(hero);
                            break;

                        // Same gathering and random hand-out as GiveAllWeapons, except that an
                        // empty list marks the command invalid. A hero who already holds every
                        // weapon tag gets the shake and the invalid sound.
                        case "give all weapons":
                            var weaponsToAdd = new List<GameObject>();
                            var possibleContents =
                                hero.ui.prefabMaster.treasureChest.GetComponent<TreasureChest>().possibleContents;
                            for (var i = 0; i < possibleContents.Count; i++)
                            {
                                var thePossibleContent = possibleContents[i];
                                var possibleWeapon = thePossibleContent.GetComponent<Weapon2>();

                                if (possibleWeapon != null)
                                {
                                    var alreadyHasWeapon = false;

                                    for (var j = 0; j < hero.inventory.items.Count; j++)
                                    {
                                        var theInventoryItem = hero.inventory.items[j];

                                        if (theInventoryItem != null &&
                                            theInventoryItem.gameObject.CompareTag(possibleWeapon.tag))
                                        {
                                            alreadyHasWeapon = true;
                                            break;
                                        }
                                    }

                                    if (!alreadyHasWeapon)
                                    {
                                        weaponsToAdd.Add(possibleWeapon.gameObject);
                                    }
                                }
                            }

                            if (weaponsToAdd.Count > 0)
                            {
                                while (weaponsToAdd.Count > 0)
                                {
                                    var randomIndex = UnityEngine.Random.Range(0, weaponsToAdd.Count);
                                    var weaponToAdd = weaponsToAdd[randomIndex];
                                    weaponsToAdd.RemoveAt(randomIndex);

                                    weaponToAdd = (GameObject)GameObject.Instantiate(weaponToAdd, hero.transform.position,
                                        Quaternion.identity);

                                    var attributes = weaponToAdd.gameObject.AddComponent<EquipmentAttributes>();
                                    attributes.AssignRandomAttributes(0, hero);

                                    TreasureChest.InitLootForHero(null, weaponToAdd, hero, true);
                                }
                                commandSuccessful = true;
                            }

                            else
                            {
                                isValidCommand = false;
                            }
                            break;

                        case "heal":
                            // Gives the primary hero a super heart, then restores every hero to
                            // full health.
                            HealHero.GiveSuperHeart(hero);

                            for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
                            {
                                Hero Hero = hero.ui.gameInfo.heroes[i];
                                Hero.health = Hero.maxHealth;
                            }

                            commandSuccessful = true;
                            break;

                        case "give bow":
                            // The "give" cases only choose what to spawn. The bow comes from a
                            // Resources path, and the others come from prefabMaster fields.
                            // Instantiation and the hand-out to each hero happen after the switch.
                            spawnItem = (GameObject)Resources.Load("Prefabs/Weapons/Bow");
                            commandSuccessful = true;
                            break;

                        case "give mr bigguns":
                            spawnItem = hero.ui.prefabMaster.mrBiggunsWeapon;
                            commandSuccessful = true;
                            break;

                        case "give axe":
                            spawnItem = hero.ui.prefabMaster.axe;
                            commandSuccessful = true;
                            break;

                        case "give emerald dagger":
                            spawnItem = hero.ui.prefabMaster.emeraldDagger;
                            commandSuccessful = true;
                            break;

                        case "give flamethrower":
                            spawnItem = hero.ui.prefabMaster.flamethrower;
                            commandSuccessful = true;
                            break;

                        case "give grenades":
                            spawnItem = hero.ui.prefabMaster.baseballGrenade;
                            commandSuccessful = true;
                            break;

                        case "give ice wand":
                            spawnItem = hero.ui.prefabMaster.iceWand;
                            commandSuccessful = true;
                            break;

                        case "give katana":
                            spawnItem = hero.ui.prefabMaster.katana;
                            commandSuccessful = true;
                            break;

                        case "give rocket launcher":
                            spawnItem = hero.ui.prefabMaster.rocketLauncher;
                            commandSuccessful = true;
                            break;

                        case "give club":
                            spawnItem = hero.ui.prefabMaster.spikedClub;
                            commandSuccessful = true;
                            break;

                        case "give antistun potion":
                            spawnItem = hero.ui.prefabMaster.antiStunPotion;
                            commandSuccessful = true;
                            break;

                        case "give health potion":
                            spawnItem = hero.ui.prefabMaster.healthPotion;
                            commandSuccessful = true;
                            break;

                        case "give key":
                            // Spawns at the hero's position and is not added to the current level.
                            var key = (GameObject)GameObject.Instantiate(hero.ui.prefabMaster.smallKey,
                                hero.transform.position, Quaternion.identity);
                            key.GetComponent<SmallKey>().Init(hero);
                            break;

                        case "kill":
                            for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
                            {
                                Hero Hero = hero.ui.gameInfo.heroes[i];
                                // Each hero's health is set to 1 and then dealt exactly that much
                                // damage.
                                Hero.health = 1;
                                Hero.DealDamage(Hero.health, ElementType.Physical);
                            }
                            commandSuccessful = true;
                            break;

                        case "max health up":
                            
                            for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
                            {
                                Hero Hero = hero.ui.gameInfo.heroes[i];
                                // Every hero gains 10 max and 10 current health, with the sparkles
                                // emitted twice each. The sound plays once. commandSuccessful
                                // stays false.
                                Hero.maxHealth += 10;
                                Hero.health += 10;

                                Hero.ui.EmitMaxHealthIncreasedSparkles();
                                Hero.ui.EmitMaxHealthIncreasedSparkles();
                            }

                            hero.ui.vm.PlaySoundEffect(hero.maxHealthIncreaseSound);

                            break;

                        case "max health down":
                            // Affects only the primary hero. Both values are clamped to at least
                            // 1. Health 8 and max 12 become -2 and 2, then health is raised to 1
                            // and max stays 2.
                            hero.health -= 10;
                            hero.maxHealth -= 10;

                            if (hero.health < 1)
                            {
                                hero.health = 1;
                            }

                            if (hero.maxHealth < 1)
                            {
                                hero.maxHealth = 1;
                            }

                            break;

                        case "damage up":
                            hero.baseDamage += 1;
                            break;

                        case "damage down":
                            hero.baseDamage -= 1;

                            if (hero.baseDamage < 1)
                            {
                                hero.baseDamage = 1;
                            }
                            break;

                        case "max souls":
                            
                            for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
                            {
                                Hero Hero = hero.ui.gameInfo.heroes[i];
                                // Each hero is set one soul below maxSouls, and a soul is then put
                                // at that hero's position.
                                Hero.souls = Hero.maxSouls - 1;

                                hero.ui.poolManager.PutSoulAtPosition(Hero.transform.position, Hero);
                            }
                            
                            break;

                        case "monsters 10":
                            // These cases only record the count. It is copied to monstersToSpawn
                            // after the switch.
                            monstersToSpawnCount = 10;
                            break;

                        case "monsters 20":
                            monstersToSpawnCount = 20;
                            break;

                        case "monsters 30":
                            monstersToSpawnCount = 30;
                            break;

                        case "monsters 40":
                            monstersToSpawnCount = 40;
                            break;

                        case "monsters 50":
                            monstersToSpawnCount = 50;
                            break;

                        case "monsters 60":
                            monstersToSpawnCount = 60;
                            break;

                        case "monsters 70":
                            monstersToSpawnCount = 70;
                            break;

                        case "monsters 80":
                            monstersToSpawnCount = 80;
                            break;

                        case "monsters 90":
                            monstersToSpawnCount = 90;
                            break;

                        case "monsters 100":
                            monstersToSpawnCount = 100;
                            break;

                        default:
                            // Unmatched text is rejected and stays in the box for editing.
                            isValidCommand = false;
                            break;
                    }

                    if (monster != null)
                    {
                        // Only the monster chosen by a "spawn" case reaches this point. It is
                        // initialised for the primary hero and added to the current level.
                        // commandSuccessful stays false, so pressing Enter again spawns another.
                        Monster.InitMonster(monster, hero, false);
                        hero.levelCreator.AddToCurrentLevel(monster.gameObject);
                    }

                    if (monstersToSpawnCount > -1)
                    {
                        // For example, "monsters 30" stores 30.
                        monstersToSpawn = monstersToSpawnCount;
                        commandSuccessful = true;
                    }

                    if (spawnItem != null && isValidCommand)
                    {
                        // One temporary instance is made at the hero. It serves as the template
                        // for the per-hero copies below.
                        monsterPrefab = ((GameObject)Instantiate(spawnItem, hero.transform.position, Quaternion.identity));
                    }

                    if (isValidCommand)
                    {
                        // Stores the text after any random-monster rewrite, so Up recalls the
                        // exact command that ran.
                        lastEntry = inputText;

                        //Spawn one copy of the item per hero
                        if (monsterPrefab != null)
                        {
                            for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
                            {
                                var theHero = hero.ui.gameInfo.heroes[i];

                                // Each copy is cloned from the template instance, not the prefab.
                                // Non-consumables then get their own EquipmentAttributes, so every
                                // hero's copy is rolled separately.
                                var instantiatedItemForSpecificHero = GameObject.Instantiate(monsterPrefab);

                                if (instantiatedItemForSpecificHero.gameObject.GetComponent<Consumable>() == null)
                                {
                                    var attributes = instantiatedItemForSpecificHero.gameObject.AddComponent<EquipmentAttributes>();
                                    attributes.AssignRandomAttributes(0, theHero);

                                }

                                TreasureChest.InitLootForHero(null, instantiatedItemForSpecificHero, theHero, true);
                            }

                            // The template is no longer needed once every hero has a copy.
                            GameObject.Destroy(monsterPrefab.gameObject);
                        }

                        hero.ui.vm.PlaySoundEffect(confirmSound);

                        ExecuteGreenBorder();

                        // This runs only for the first valid command, because cheatLines then
                        // stays active. It also sets the loading bar's pixelInset y to 7.
                        if (!cheatLines.activeSelf)
                        {
                            cheatLines.SetActive(true);

                            var rect = hero.ui.loadingBar.bar.pixelInset;
                            rect.y = 7F;
                            hero.ui.loadingBar.bar.pixelInset = rect;
                        }
                    }

                    else
                    {
                        // A rejected command keeps its text, shakes the screen and plays the
                        // invalid sound.
                        hero.ShakeScreen();
                        hero.ui.vm.PlaySoundEffect(invalidSound);
                        commandSuccessful = false;
                    }

                    // Only commands marked successful clear the box. Many other valid ones leave
                    // their text ready to repeat.
                    if (commandSuccessful)
                    {
                        input.text = string.Empty;
                    }
                }

                //else if up arrow key was just pressed, recall the last dev console entry
                else if (Input.GetKeyDown(KeyCode.UpArrow))
                {
                    // Does nothing when no command has been accepted yet.
                    if (lastEntry.Length > 0)
                    {
                        input.text = lastEntry;

                        hero.ui.vm.PlaySoundEffect(keyDownSound);
                    }
                }

                //else the escape key was just pressed, close the dev console
                else if (Input.GetKeyDown(KeyCode.Escape))
                {
                    // Starts the 0.2 second fade-out. Typing is still handled only while the state
                    // is 2 or 3, so no more keys are read.
                    HideConsole();
                }

                //else if backspace was just pressed or has been held for 300ms, remove the last character
                else if ((Input.GetKeyDown(KeyCode.Backspace)) || (Input.GetKey(KeyCode.Backspace) &&
                                                                   Time.time >= timeLastPressedBackspace + 0.3F))
                {
                    // A fresh press deletes one character and stamps the time. If the key is still
                    // held 0.3 seconds later, one character is removed on every frame. For
                    // example, a press at t 10.0 repeats from t 10.3 on.
                    if (Input.GetKeyDown(KeyCode.Backspace))
                    {
                        timeLastPressedBackspace = Time.time;
                    }

                    // Backspace on an empty line does nothing and plays no sound.
                    if (input.text.Length > 0)
                    {
                        input.text = input.text.Substring(0, input.text.Length - 1);
                        hero.ui.vm.PlaySoundEffect(keyDownSound);
                    }
                }

                //otherwise, test if any valid keys were pressed
                else
                {
                    // Scans the accepted keys in list order. The break below appends only the
                    // first one pressed this frame.
                    for (var i = 0; i < inputKeyCodes.Count; i++)
                    {
                        var inputKeyCode = inputKeyCodes[i];

                        if (Input.GetKeyDown(inputKeyCode))
                        {
                            var keyCode = string.Empty;
                            // Space and the digit keys are mapped by hand because their KeyCode
                            // names are "Space" and "Alpha0" to "Alpha9". Letter keys fall to the
                            // default branch, where KeyCode.A gives "A" and then "a". Any other
                            // key code in the list appends its whole name, so KeyCode.Minus would
                            // add "minus".
                            switch (inputKeyCode)
                            {
                                case KeyCode.Space:
                                    keyCode = " ";
                                    break;

                                case KeyCode.Alpha0:
                                    keyCode = "0";
                                    break;

                                case KeyCode.Alpha1:
                                    keyCode = "1";
                                    break;

                                case KeyCode.Alpha2:
                                    keyCode = "2";
                                    break;

                                case KeyCode.Alpha3:
                                    keyCode = "3";
                                    break;

                                case KeyCode.Alpha4:
                                    keyCode = "4";
                                    break;

                                case KeyCode.Alpha5:
                                    keyCode = "5";
                                    break;

                                case KeyCode.Alpha6:
                                    keyCode = "6";
                                    break;

                                case KeyCode.Alpha7:
                                    keyCode = "7";
                                    break;

                                case KeyCode.Alpha8:
                                    keyCode = "8";
                                    break;

                                case KeyCode.Alpha9:
                                    keyCode = "9";
                                    break;

                                default:
                                    keyCode = inputKeyCode.ToString();
                                    break;
                            }

                            // Lowercasing here keeps the stored text in the same case as the
                            // command strings it is compared against.
                            input.text = input.text + keyCode.ToLower();
                            hero.ui.vm.PlaySoundEffect(keyDownSound);
                            break;
                        }
                    }
                }
            }
        }
    }
}
