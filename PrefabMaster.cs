/*
 * Serves game prefabs from a Resources folder through read-only properties, runs the per-frame
 * input check that opens and closes the pause menu and the inventory, applies explosion effects to
 * a batch of colliders, and spawns blood splats, scorch marks and souls into the current level.
 * Awake stores the level creator, the starting hero and the platform marker objects. Update and
 * the spawning methods then work through actualHero, so Awake has to run before them. Update can
 * swap actualHero to whichever local player pressed a menu key, and later spawns go through that
 * player's level creator. The static explosion handler picks what to do from each collider's layer
 * and the explosion producer's tag or name.
 */
using System.Collections.Generic;
using UnityEngine;
using DarkTonic.MasterAudio;
using UnityEngine.UI;
using System.Linq;
using System.Xml.Serialization;
using System.CodeDom;

/// <summary>
/// Each property getter calls Resources.Load again on every access, and nothing is cached here. A
/// path is relative to a Resources folder and has no file extension. Resources.Load returns null
/// for a missing path, and the `as GameObject` cast also yields null when the asset is not a
/// GameObject.
/// </summary>
public class PrefabMaster : MonoBehaviour {
	/// <summary>
	/// Filled in by Awake from LevelCreator.GetLevelCreator(). The spawning methods below go
	/// through actualHero.levelCreator instead of this field.
	/// </summary>
	public LevelCreator levelCreator;
	public GameObject challengeKeeper
	{
		get
		{
			return Resources.Load("Prefabs/People/ChallengeKeeper", typeof( GameObject ) ) as GameObject;
		}
	}
	public GameObject invisibleCoinWall
	{
		get
		{
			return Resources.Load("Prefabs/InvisibleCoinWall", typeof( GameObject ) ) as GameObject;
		}
	}
	public GameObject newsParser
	{
		get
		{
			return Resources.Load("Prefabs/NewsParser", typeof( GameObject ) ) as GameObject;
		}
	}
	public GameObject guard
	{
		get
		{
			return Resources.Load( "Prefabs/People/Guard", typeof( GameObject ) ) as GameObject;
		}
	}
	public GameObject playerColumn
	{
		get
		{
			return Resources.Load("Prefabs/PlayerColumn", typeof(GameObject)) as GameObject;
		}
	}
	public GameObject waypoint
	{
		get
		{
			return Resources.Load("Prefabs/LevelCreator/Waypoint", typeof(GameObject)) as GameObject;
		}
	}
	public GameObject vsyncTerminal
	{
		get
		{
			return ( Resources.Load( "Prefabs/VsyncTerminal", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject versionia
	{
		get
		{
			return Resources.Load( "Prefabs/People/Versionia", typeof( GameObject ) ) as GameObject;
		}
	}
	public GameObject mrBigguns
	{
		get
		{
			return Resources.Load( "Prefabs/RhinoCat", typeof( GameObject ) ) as GameObject;
		}
	}
	public GameObject wanderingMerchant
	{
		get
		{
			return Resources.Load( "Prefabs/People/Merchant", typeof( GameObject ) ) as GameObject;
		}
	}
	public GameObject lockedBlock
	{
		get
		{
			return Resources.Load( "Prefabs/LevelCreator/LockedBlock", typeof( GameObject ) ) as GameObject;
		}
	}

    public GameObject archer
    {
        get
        {
            return Resources.Load("Prefabs/Monsters/Archer", typeof(GameObject)) as GameObject;
        }
    }

    public GameObject conductor
    {
        get
        {
            return Resources.Load("Prefabs/Monsters/Conductor", typeof(GameObject)) as GameObject;
        }
    }

    public GameObject fireMage
    {
        get
        {
            return Resources.Load("Prefabs/Monsters/FireMage", typeof(GameObject)) as GameObject;
        }
    }

    public GameObject leaper
	{
		get
		{
			return Resources.Load("Prefabs/Monsters/Leaper", typeof(GameObject)) as GameObject;
		}
	}

    public GameObject ogre
    {
        get
        {
            return Resources.Load("Prefabs/Monsters/Ogre", typeof(GameObject)) as GameObject;
        }
    }

	public GameObject zaerie
    {
        get
        {
            return Resources.Load("Prefabs/Monsters/Zaerie", typeof(GameObject)) as GameObject;
        }
    }

	public GameObject flailKnight
    {
        get
        {
            return Resources.Load("Prefabs/Monsters/FlailKnight", typeof(GameObject)) as GameObject;
        }
    }

	public GameObject feeler
    {
        get
        {
            return Resources.Load("Prefabs/Monsters/Feeler", typeof(GameObject)) as GameObject;
        }
    }

	public GameObject bloat
	{
		get{
			return ( Resources.Load( "Prefabs/Monsters/Bloat", typeof(GameObject) ) as GameObject );
		}
	}

    public GameObject zaerieExplosion { get
        {
            return Resources.Load("Prefabs/ZaerieExplosion", typeof( GameObject ) ) as GameObject; }
    }

	public GameObject shieldBlockSpark { get
        {
            return Resources.Load("Prefabs/ShieldBlockSpark", typeof( GameObject ) ) as GameObject; }
    }
	public GameObject treasureChest { get
        {
            return Resources.Load("Prefabs/TreasureChest", typeof( GameObject ) ) as GameObject; }
    }
	
	public GameObject bloodSplatPrefab
	{
		get
		{
			return Resources.Load("Prefabs/BloodSplat3", typeof(GameObject)) as GameObject;
		}
	}

	public GameObject scorchMarkPrefab
	{
		get
		{
			return Resources.Load("Prefabs/BombScorchMark", typeof( GameObject )) as GameObject;
		}
	}

	/// <summary>
	/// Uses the untyped Resources.Load overload, like the other weapon properties below. Without a
	/// type filter, the `as GameObject` cast is what turns a non-GameObject asset into null.
	/// </summary>
	public GameObject rocketLauncher
	{
		get
		{
			return Resources.Load( "Prefabs/Weapons/RocketLauncher" ) as GameObject;
		}
	}
    public GameObject axe
    {
        get
        {
            return Resources.Load("Prefabs/Weapons/Axe") as GameObject;
        }
    }
    public GameObject katana
    {
        get
        {
            return Resources.Load("Prefabs/Weapons/Katana") as GameObject;
        }
    }
    public GameObject flamethrower
    {
        get
        {
            return Resources.Load("Prefabs/Weapons/Flamethrower") as GameObject;
        }
    }
    public GameObject baseballGrenade
    {
        get
        {
            return Resources.Load("Prefabs/Weapons/BaseballGrenade") as GameObject;
        }
    }
    public GameObject iceWand
    {
        get
        {
            return Resources.Load("Prefabs/Weapons/IceWand") as GameObject;
        }
    }
    public GameObject emeraldDagger
    {
        get
        {
            return Resources.Load("Prefabs/Weapons/EmeraldDagger") as GameObject;
        }
    }
    public GameObject mrBiggunsWeapon
    {
        get
        {
            return Resources.Load("Prefabs/Weapons/MrBiggunsWeapon") as GameObject;
        }
    }
    public GameObject flagBanner
    {
        get
        {
            return Resources.Load("Prefabs/Weapons/FlagBanner") as GameObject;
        }
    }
    public GameObject soul
    {
        get
        {
            return Resources.Load("Prefabs/Soul") as GameObject;
        }
    }
    public GameObject monsterExclamation
    {
        get
        {
            return Resources.Load("Prefabs/MonsterExclamation", typeof(GameObject) ) as GameObject;
        }
    }
    public GameObject hero
    {
        get
        {
            return Resources.Load("Prefabs/Hero", typeof(GameObject)) as GameObject;
        }
    }
    public GameObject exclamationMark
    {
        get
        {
            return Resources.Load("Prefabs/ExclamationMark", typeof(GameObject)) as GameObject;
        }
    }
    public GameObject creatureOnFire
    {
        get
        {
            return Resources.Load("Prefabs/CreatureOnFire", typeof(GameObject)) as GameObject;
        }
    }
	
	public GameObject encampmentRoom
	{
		get
		{
			return ( Resources.Load( "Prefabs/LevelCreator/Encampment/LevelCreatorRoom Encampment", typeof( GameObject ) ) as GameObject );
		}
	}
	
	public GameObject forestRoom
	{
		get
		{
			return ( Resources.Load( "Prefabs/LevelCreator/Forest/LevelCreatorRoom Forest", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject hydraLairRoom
	{
		get
		{
			return ( Resources.Load( "Prefabs/LevelCreator/HydraLair/LevelCreatorRoom HydraLair", typeof( GameObject ) ) as GameObject );
		}
	}
    public GameObject ctfRoom
    {
        get
        {
            return (Resources.Load("Prefabs/LevelCreator/CTF/LevelCreatorRoom CTF", typeof(GameObject)) as GameObject);
        }
    }

    public GameObject jazzaRoom
	{
        get
        {
            return (Resources.Load("Prefabs/LevelCreator/JazzaLair/LevelCreatorRoom Jazza", typeof(GameObject)) as GameObject);
        }
	}

	/// <summary>
	/// The room properties return the LevelCreatorRoom component of the prefab asset itself, not of
	/// a scene instance. If the path does not resolve, tmpGameObject is null and GetComponent
	/// throws a NullReferenceException instead of returning null.
	/// </summary>
	public LevelCreatorRoom kidnappingRoom
	{
		get
		{
			GameObject tmpGameObject = ( Resources.Load( "Prefabs/LevelCreator/KidnappingRoom/LevelCreatorRoom Kidnapping", typeof( GameObject ) ) as GameObject );
			return tmpGameObject.GetComponent<LevelCreatorRoom>();
		}
	}
	
	public LevelCreatorRoom kidnappingBossRoom
	{
		get
		{
			GameObject tmpGameObject = ( Resources.Load( "Prefabs/LevelCreator/KidnappingBossRoom/LevelCreatorRoom KidnappingBoss", typeof( GameObject ) ) as GameObject );
			return tmpGameObject.GetComponent<LevelCreatorRoom>();
		}
	}
	public LevelCreatorRoom screenShotSaturdayRoom
	{
		get
		{
			GameObject tmpGameObject = (Resources.Load("Prefabs/LevelCreator/ScreenShotSaturday/LevelCreatorRoom SSS", typeof(GameObject)) as GameObject);
			return tmpGameObject.GetComponent<LevelCreatorRoom>();
		}
	}
	
	public LevelCreatorRoom attackOfTheZaeriesRoom
    {
		get
		{
			GameObject tmpGameObject = (Resources.Load("Prefabs/LevelCreator/Attack of the Zaeries/LevelCreatorRoom Zaeries", typeof(GameObject)) as GameObject);
			return tmpGameObject.GetComponent<LevelCreatorRoom>();
		}
    }
	
	public LevelCreatorRoom timeFluxRoom
    {
		get
		{
			GameObject tmpGameObject = (Resources.Load("Prefabs/LevelCreator/TimeFlux/LevelCreatorRoom TimeFlux", typeof(GameObject)) as GameObject);
			return tmpGameObject.GetComponent<LevelCreatorRoom>();
		}
    }

	public LevelCreatorRoom vialsRoom
	{
		get
		{
			GameObject tmpGameObject = (Resources.Load("Prefabs/LevelCreator/MysteriousVials/LevelCreatorRoom Vials", typeof(GameObject)) as GameObject);
			return tmpGameObject.GetComponent<LevelCreatorRoom>();
		}
	}
	
	/// <summary>
	/// Goes through mrBigguns, so both names return the asset at "Prefabs/RhinoCat".
	/// </summary>
	public GameObject rhinoCat
	{
		get
		{
			return mrBigguns;
		}
	}
	public GameObject humanCage
	{
		get
		{
			return ( Resources.Load( "Prefabs/HumanCage", typeof( GameObject ) ) as GameObject );
		}
	}
	
	public GameObject rhinoCatBoss
    {
        get
        {
			return (Resources.Load("Prefabs/RhinoCatBoss", typeof(GameObject)) as GameObject);
        }
    }
	
	public GameObject jazzaWaypoint
    {
        get
        {
			return (Resources.Load("Prefabs/JazzaWaypoint", typeof(GameObject)) as GameObject);
        }
    }
	
	public GameObject jazzaLairBackground
	{
		get
        {
			return (Resources.Load("Prefabs/JazzaLairBackground", typeof(GameObject)) as GameObject);
		}
	}

	public GameObject jazzaLairLights
	{
		get
        {
			return (Resources.Load("Prefabs/JazzaLairLights", typeof(GameObject)) as GameObject);
		}
	}

	public GameObject encampmentElevatorPlatform
	{
		get
		{
			return ( Resources.Load( "Prefabs/LevelCreator/Encampment/ElevatorPlatform", typeof( GameObject ) ) as GameObject );
		}
	}
	
	public GameObject elevatorButtonPanel
	{
		get
		{
			return ( Resources.Load( "Prefabs/ElevatorButtonPanel", typeof( GameObject ) ) as GameObject );
		}
	}
	
	public GameObject elevator
	{
		get
		{
			return ( Resources.Load( "Prefabs/Elevator", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject elevatorDoor
	{
		get
		{
			return ( Resources.Load( "Prefabs/ElevatorDoor", typeof( GameObject ) ) as GameObject );
		}
	}
	
	public GameObject questGiver
	{
		get
		{
			return ( Resources.Load( "Prefabs/People/QuestGiver", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject kidnappingCutsceneController
	{
		get
		{
			return ( Resources.Load( "Prefabs/KidnappingCutsceneController", typeof( GameObject ) ) as GameObject );
		}
	}
	/// <summary>
	/// Returns the CutsceneController on the loaded prefab asset, so callers still have to
	/// instantiate it to get a live copy. A missing path throws here, as with the room properties.
	/// </summary>
	public CutsceneController goGetLaxativeFromTownCC
	{
		get
		{
			GameObject tmpGameObject = ( Resources.Load( "Prefabs/GoGetLaxativeFromTownCC" ) as GameObject );
			return tmpGameObject.GetComponent<CutsceneController>();
		}
	}
	
	public GameObject healthGlobe
	{
		get
		{
			return ( Resources.Load( "Prefabs/HealthGlobe", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject coin
	{
		get
		{
			return ( Resources.Load( "Prefabs/Coin", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject heart
	{
		get
		{
			return ( Resources.Load( "Prefabs/Heart", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject levelUpVial
	{
		get
		{
			return ( Resources.Load( "Prefabs/LevelUpVial", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject levelUpStatue
	{
		get
		{
			return ( Resources.Load( "Prefabs/LevelUpStatue", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject floatingText
	{
		get
		{
			return ( Resources.Load( "Prefabs/FloatingText", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject jazza
	{
		get
		{
			return ( Resources.Load( "Prefabs/Jazza", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject versionChecker
	{
		get
		{
			return ( Resources.Load( "Prefabs/VersionChecker", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject laxative
	{
		get
		{
			return ( Resources.Load( "Prefabs/Laxative", typeof( GameObject ) ) as GameObject );
		}
	}
	/// <summary>
	/// Like the cutscene property above, a missing prefab or a missing HeroGotLaxativeCC component
	/// surfaces at the caller as a null reference or an exception.
	/// </summary>
	public HeroGotLaxativeCC heroGotLaxativeCC
	{
		get
		{
			GameObject tmpGameObject = ( Resources.Load( "Prefabs/HeroGotLaxativeCC", typeof( GameObject ) ) as GameObject );
			return tmpGameObject.GetComponent<HeroGotLaxativeCC>();
		}
	}
	public GiveLaxativeToBiggunsCC giveLaxativeToBiggunsCC
	{
		get
		{
			GameObject tmpGameObject = ( Resources.Load( "Prefabs/GiveLaxativeToBiggunsCC", typeof( GameObject ) ) as GameObject );
			return tmpGameObject.GetComponent<GiveLaxativeToBiggunsCC>();
		}
	}
	public GameObject creatureHealthBarGuiTexture
	{
		get
		{
			return Resources.Load( "Prefabs/CreatureHealthBarGuiTexture", typeof( GameObject ) ) as GameObject;
		}
	}
	public GameObject smallKey
	{
		get
		{
			return ( Resources.Load( "Prefabs/SmallKey", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject antiStunPotion
	{
		get
		{
			return ( Resources.Load( "Prefabs/Consumables/AntiStunPotion", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject healthPotion
	{
		get
		{
			return ( Resources.Load( "Prefabs/Consumables/HealthPotion", typeof( GameObject ) ) as GameObject );
		}
	}
	
	public GameObject pixelKittenBasket
	{
		get
		{
			return ( Resources.Load( "Prefabs/PixelKittenBasket", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject catLady
	{
		get
		{
			return ( Resources.Load( "Prefabs/People/CatLady", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject soulGroup
	{
		get
		{
			return ( Resources.Load( "Prefabs/SoulGroup", typeof( GameObject ) ) as GameObject );
		}
	}
	
	public GameObject defaultShield { get
        {
            return Resources.Load("Prefabs/Equipment/DefaultShield", typeof(GameObject)) as GameObject; } }
	public GameObject defaultHair { get
        {
            return Resources.Load("Prefabs/Equipment/DefaultHair", typeof(GameObject)) as GameObject; } }
	public GameObject adventureHat { get
        {
            return Resources.Load("Prefabs/Equipment/AdventurerHat", typeof(GameObject)) as GameObject; } }
	public GameObject treasureHunterOutfit { get
        {
            return Resources.Load("Prefabs/Equipment/TreasureHunterOutfit", typeof(GameObject)) as GameObject; } }
	public GameObject adventurerOutfit { get
        {
			return Resources.Load("Prefabs/Equipment/AdventurerOutfit", typeof(GameObject)) as GameObject; } }
	public GameObject darsonsArmour
	{
		get
		{
			return ( Resources.Load( "Prefabs/Equipment/DarsonsArmour", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject darsonsHelm
	{
		get
		{
			return ( Resources.Load( "Prefabs/Equipment/DarsonsHelm", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject darsonsShield
	{
		get
		{
			return ( Resources.Load( "Prefabs/Equipment/DarsonsShield", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject punisher
    {
        get
        {
            return (Resources.Load("Prefabs/People/Punisher", typeof(GameObject)) as GameObject);
        }
    }
	public GameObject ghoulhideArmour
    {
        get
        {
            return (Resources.Load("Prefabs/Equipment/Ghoulhide", typeof(GameObject)) as GameObject);
        }
    }
	public GameObject ghoulhideHelm
	{
		get
		{
			return ( Resources.Load( "Prefabs/Equipment/GhoulhideMask", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject ghoulhideShield
	{
		get
		{
			return ( Resources.Load( "Prefabs/Equipment/GhoulhideShield", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject mercenaryHelm
	{
		get
		{
			return ( Resources.Load( "Prefabs/Equipment/MercenaryHelm", typeof( GameObject ) ) as GameObject );
		}
	}

	public GameObject mercenarySuit
	{
		get
		{
			return ( Resources.Load( "Prefabs/Equipment/MercenarySuit", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject finaleCutsceneController
	{
		get
		{
			return ( Resources.Load( "Prefabs/FinaleCC", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject finaleManager
	{
		get
		{
			return ( Resources.Load( "Prefabs/FinaleManager", typeof( GameObject ) ) as GameObject );
		}
	}
	public GameObject spikedClub
	{
		get
		{
			return ( Resources.Load( "Prefabs/Weapons/SpikedClub", typeof( GameObject ) ) as GameObject );
		}
	}
	
	/// <summary>
	/// Not assigned anywhere in this class.
	/// </summary>
	public Weapon2[] weapons;
	
	/// <summary>
	/// Starts as Hero.GetHero() in Awake. Update reassigns it to the player who pressed pause, back
	/// or inventory, and CreateBloodSplat, CreateScorchMark and CreateSoul place their objects
	/// through its levelCreator.
	/// </summary>
	public Hero actualHero;

	/// <summary>
	/// These three are looked up by tag in Awake, and each is non-null only when an object with
	/// that tag was in the scene at that moment. CreateScorchMark reads them to decide how often to
	/// spawn a mark.
	/// </summary>
	public GameObject IS_AMAZON_FIRE_TV;
	public GameObject IS_ANDROID;
	public GameObject IS_IOS;
	
	/// <summary>
	/// CreateBloodSplat picks an index in [0, Length), so this array must hold at least one sprite
	/// whenever blood is allowed.
	/// </summary>
	public Sprite[] bloodSplats;
	public int gibLayers;
	public List<GibContainer> commonGibContainers = new List<GibContainer>();

	/// <summary>
	/// FindWithTag returns null when no object carries the tag, and the platform fields rely on
	/// that null to mean "not this platform". Hero.GetHero() must return a hero by now, because
	/// Update dereferences actualHero on its first frame.
	/// </summary>
	public void Awake ()
	{
		this.levelCreator = LevelCreator.GetLevelCreator();
		
		this.actualHero = Hero.GetHero();
		
		this.IS_AMAZON_FIRE_TV = GameObject.FindWithTag( "IS_AMAZON_FIRE_TV" );
		this.IS_ANDROID = GameObject.FindWithTag( "IS_ANDROID" );
		this.IS_IOS = GameObject.FindWithTag( "IS_IOS" );
	}
	
	public void Update()
	{
		// Menu input is ignored entirely while the menu is sliding, a conversation or cutscene is
		// running, the black overlay is visible or the dev console is open. This keeps a key press
		// from interrupting those states.
		if( !actualHero.ui.massiveGui.slidingUp && !actualHero.ui.massiveGui.slidingDown &&
			actualHero.currentConversation == null && actualHero.cutsceneController == null &&
			!actualHero.ui.bigBlackScreenOverlay.gameObject.activeSelf && !actualHero.ui.devConsole.IsOpen())
		{
			// These flags are overwritten for every hero the loop visits. After a break they
			// describe pauseHero. If nobody pressed anything, they hold the last hero's values,
			// which are all false.
			bool escKeyDown = false;
			bool pauseActionDown = false;
			bool backActionDown = false;

			// This is the first hero whose input type is Keyboard. It is used to give the Escape
			// key to one player only. When no hero uses the keyboard, Escape counts for the first
			// hero checked, because the loop breaks on the first press.
			Hero anyKeyboardHero = null;

			for(int i = 0; i < actualHero.ui.gameInfo.heroes.Count; i++)
			{
				Hero heroInLoop = actualHero.ui.gameInfo.heroes[i];

				if(heroInLoop.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard)
				{
					anyKeyboardHero = heroInLoop;
					break;
				}
			}

			Hero pauseHero = null;
			for(int i = 0; i < actualHero.ui.gameInfo.heroes.Count; i++)
			{
				Hero heroInLoop = actualHero.ui.gameInfo.heroes[i];

				// Inputs for text box cancel (and behaviors that use it) can only control the cat of the player who holds the keyboard.
				escKeyDown = Input.GetKeyDown(KeyCode.Escape) && (anyKeyboardHero == null || anyKeyboardHero == heroInLoop);
				// Example: heroes [A on gamepad, B on keyboard]. For A, escKeyDown is false even
				// when Escape is pressed, because anyKeyboardHero is B. For B it is true, so
				// pauseHero becomes B.
				pauseActionDown = HeroInput.GetActionDown(MimAction.Pause, heroInLoop);
				backActionDown = HeroInput.GetActionDown(MimAction.GoBack, heroInLoop);

				if(escKeyDown || pauseActionDown || backActionDown)
				{
					pauseHero = heroInLoop;
					break;
				}
			}

			// The menu is rebound to the player who pressed the key, so it opens for and shows
			// that player's data. actualHero stays switched after the menu closes.
			if(pauseHero != null)
			{
				actualHero = pauseHero;
				actualHero.ui.massiveGui.hero = actualHero;
			}

			if(escKeyDown || pauseActionDown || backActionDown)
			{
				if( actualHero.ui.massiveGui.gameObject.activeSelf )
				{
					// While the menu is open, Escape or Back climbs one category and plays the
					// back sound. Pause, or Escape/Back at a root category, closes the menu
					// instead.
					if( actualHero.ui.massiveGui.currentCategory.parentCategory != null && (escKeyDown || backActionDown) )
					{
						actualHero.ui.massiveGui.currentCategory.parentCategory.SetAsCurrentCategory();
                        actualHero.ui.vm.PlaySoundEffect(actualHero.ui.massiveGui.leftPanel.backSound);
					}
					else
					{
						// Closing undoes the pause below: the time scale goes back to 1 and the
						// screen is kept awake again during gameplay.
						TimeScaleHelper.SetTimeScale( 1 );
						Screen.sleepTimeout = SleepTimeout.NeverSleep;
						actualHero.ui.massiveGui.SlideDown();
					}

				}
				else if( !actualHero.ui.massiveGui.gameObject.activeSelf )
				{
					// With the menu closed, only Escape or Pause opens it, and a Back press does
					// nothing. It also does not open while the player column manager is active.
					if(escKeyDown || pauseActionDown)
					{
                        if (!actualHero.ui.playerColumnManager.gameObject.activeSelf)
                        {
                            // The main category is selected before SlideUp, so the menu always
                            // opens at its root and not where it was last left.
                            actualHero.ui.massiveGui.mainCat.SetAsCurrentCategory();

                            // Setting the time scale to zero freezes gameplay while paused. The
                            // sleep timeout is handed back to the system, and a locked cursor is
                            // released and shown so the mouse can use the menu.
                            Time.timeScale = 0;
                            actualHero.ui.massiveGui.SlideUp();

                            Screen.sleepTimeout = SleepTimeout.SystemSetting;

                            if (Cursor.lockState == CursorLockMode.Locked) 
                            {
                                Cursor.lockState = CursorLockMode.None;
                                Cursor.visible = true;
                            }
                        }
                    }
				}
			}
			else
			{
				// The inventory key is only checked on frames with no Escape, Pause or Back press.
				// That also means pauseHero is still null when this branch starts.
				bool showInventoryKeyPressed = false;

				for(int i = 0; i < actualHero.ui.gameInfo.heroes.Count; i++)
				{
					Hero heroInLoop = actualHero.ui.gameInfo.heroes[i];

					// The variable ends true only when the loop broke on a hero. Otherwise it
					// holds the last hero's value, which is false.
					showInventoryKeyPressed = HeroInput.GetActionDown(MimAction.ShowInventory, heroInLoop);

					if(showInventoryKeyPressed)
					{
						pauseHero = heroInLoop;
						break;
					}
				}

				if(pauseHero != null)
				{
					actualHero = pauseHero;
					actualHero.ui.massiveGui.hero = actualHero;
				}

				if( showInventoryKeyPressed &&
					!actualHero.ui.devConsole.IsOpen())
				{
					if( !actualHero.ui.massiveGui.gameObject.activeSelf )
					{
						// The five item lists are refreshed against the newly bound hero before
						// the menu slides up, so they show that player's current equipment.
						actualHero.ui.massiveGui.inventoryCat.SetAsCurrentCategory();

						actualHero.ui.massiveGui.hero = actualHero;
						actualHero.ui.massiveGui.UpdateWeaponItems ();
						actualHero.ui.massiveGui.UpdateOutfitItems ();
						actualHero.ui.massiveGui.UpdateShieldItems ();
						actualHero.ui.massiveGui.UpdatePotionItems ();
						actualHero.ui.massiveGui.UpdateHeadgearItems();

						if(actualHero.mobileButtonArea != null)
						{
							// Opening the inventory hides the on-screen hint about a new garment
							// and clears the flag that would show the how-to-open prompt again.
							if(actualHero.mobileButtonArea.youAcquiredAGarment.activeSelf)
							{
								actualHero.mobileButtonArea.youAcquiredAGarment.SetActive( false );
								
								actualHero.mobileButtonArea.needToShowHowToOpenInventory = false;
							}
						}
						
						// Unlike the pause path, opening the inventory does not set Time.timeScale
						// to 0 or touch the sleep timeout.
						actualHero.ui.massiveGui.SlideUp();
					}
					else
					{
						// The inventory key closes the menu only when the current category sits
						// under the inventory root. In any other menu section the press is
						// ignored.
						if( actualHero.ui.massiveGui.currentCategory.GetRootCategory() == actualHero.ui.massiveGui.inventoryCat )
						{
							actualHero.ui.massiveGui.SlideDown();
						}
					}
				}
			}
		}
	}
	
	/// <summary>
	/// Applies one explosion to every collider it caught, choosing the effect from the collider's
	/// layer. Monsters take damage, a log entry, floating text and a push. Heroes either block or
	/// take damage, and are pushed either way. Bombs, grenades and rockets can be set off in a
	/// chain, and loot is flung. `hero` is the player credited with the damage and the owner of the
	/// UI used for lightning sparks and monster log entries.
	/// </summary>
	public static void PushRigidbodiesFromExplosion( Collider2D[] colliders, GameObject explosionProducer, int damage, Hero hero, bool damageIsCrit, bool explosionIsCold, bool explosionCausesFireDots  )
	{
        // Holds the Hero found on the most recent layer-13 collider. It is only read within that
        // case.
        Hero source = null;

        // An empty collider array does nothing.
        if ( colliders.Length > 0 )
	    {
            List<GameObject> objectsToPush = new List<GameObject>();

	        // Declared outside the loop, so once a grenade or rocket hits a living monster, every
	        // later monster in the same call also triggers GiveHealthOnHit and adds to
	        // damageDealt.
	        bool hitGameObjectWithHealth = false;
		    for ( int i = 0; i < colliders.Length; i++ )
		    {
		        Collider2D collider = colliders[i];
		        // Recomputed per collider. A grenade scales the push by a random 1.3–1.6, and a
		        // LevelUpSoulExplosion or Bloat producer by 1.5. For example, a Bloat's vertical
		        // push of 110–130 becomes 165–195.
		        float forceMultiplier = 1;
                if (explosionProducer.CompareTag("BaseballGrenade"))
                {
                    forceMultiplier *= UnityEngine.Random.Range(1.3f, 1.6f);
                }
                else if (explosionProducer.CompareTag("LightningBoltGroup"))
                {
                    // The sparks fire before the duplicate check below, so an object with two
                    // caught colliders gets two bursts of 18.
                    hero.ui.lightningSparksHit.transform.position = collider.transform.position;
                    hero.ui.lightningSparksHit.Emit(18);
                }
                else if (explosionProducer.name == "LevelUpSoulExplosion")
                {
                    forceMultiplier *= 1.5f;
                }
                else if (explosionProducer.name == "Bloat")
                {
                    forceMultiplier *= 1.5f;
                }

                // An object with several colliders is handled only once per explosion. Contains is
                // a linear search over the objects already processed.
                if (!objectsToPush.Contains(collider.gameObject))
                {
                    Vector3 floatingTextPosition = Vector3.zero;

                    // Layer numbers are matched directly. Each case fetches the component it needs
                    // (Monster, Hero, Bomb, grenade or rocket) and assumes the collider's object
                    // carries it, except where a null check is shown.
                    switch ( collider.gameObject.layer )
                    {
                        case 8:
                            {
                                Monster monster = collider.gameObject.GetComponent<Monster>();
                                if (monster != null)
                                {
                                    // Only monsters with health above zero get floating text and a
                                    // log entry. A dead monster still receives the Bloat stun, the
                                    // damage call and the push. A crit multiplies the font size by
                                    // 1.25, truncated to an int.
                                    if (monster.health > 0)
                                    {
                                        floatingTextPosition = monster.floatingTextSpawnPoint != null
                                            ? monster.floatingTextSpawnPoint.transform.position : collider.transform.position;
                                        FloatingText.CreateFloatingText(collider.transform.position, FloatingText.FormatDamageForText(damage), Color.white,
                                            damageIsCrit ? (int)(FloatingText.DamageDealtFontSize * 1.25f) : FloatingText.DamageDealtFontSize, hero);

                                        string nameString = CombatLog.FormatStringWithColorTag(monster.gameObject.name);
                                        // Only grenade and rocket hits set
                                        // hitGameObjectWithHealth, so lightning hits never grant
                                        // health-on-hit. Other tags write no log entry.
                                        switch ( explosionProducer.tag )
                                        {
                                            case "BaseballGrenade":
                                                hitGameObjectWithHealth = true;
                                                hero.ui.combatLog.AddEntryWithTextures("Your <color=" + BaseballGrenade.fontColor + ">Grenade Explosion</color> shredded " + nameString + " for " + damage + " damage."
                                                    , hero.ui.combatLog.grenadeTexture, null, null);
                                                break;
                                            case "LightningBoltGroup":
                                                hero.ui.combatLog.AddEntryWithTextures("<color=" + Conductor.fontColor + ">Conductor's Lightning</color> zapped " + nameString + " for " + damage + " damage.", hero.ui.combatLog.conductorTexture, null, null);
                                                break;
                                            case "RocketLauncherRocket":
                                                hitGameObjectWithHealth = true;
                                                hero.ui.combatLog.AddEntryWithTextures("Your <color=" + RocketLauncher.fontColor
                                                    + ">Rocket Launcher</color> hit " + nameString + " for " + damage + " damage."
                                                    , hero.ui.combatLog.rocketLauncherTexture, null, null);
                                                break;
                                        }
                                    }
                                    // When a Bloat explodes, every other monster caught is
                                    // stunned. Any other Bloat caught is told to Slay 0.3 s later,
                                    // which lets Bloat explosions chain from one to the next.
                                    if (explosionProducer.name == "Bloat" && monster.gameObject != explosionProducer)
                                    {
                                        if (monster.monsterIsStunned != null)
                                        {
                                            monster.monsterIsStunned.Stun();
                                        }
                                        else
                                        {
                                            Debug.LogError(monster.gameObject.name + " does not have a MonsterIsStunned component!");
                                        }
                                        if (monster.monsterType == MonsterType.Bloat)
                                        {
                                            monster.GetComponent<Bloat>().Invoke("Slay", 0.3f);
                                        }
                                    }
                                    
                                    if (hitGameObjectWithHealth)
                                    {
                                        hero.passives.GiveHealthOnHit();
                                        hero.stats.damageDealt += damage;
                                    }

                                    // Damage is skipped only when a Bloat explosion catches a
                                    // different Bloat, which is slain by the Invoke above instead.
                                    // Every other combination takes the damage, the optional
                                    // icicles and the optional fire DoT.
                                    if (explosionProducer.name != "Bloat"
                                        || monster.gameObject == explosionProducer || monster.monsterType != MonsterType.Bloat)
                                    {
                                        monster.DealDamage(damage, DamageImpactType.Explosion, explosionProducer, damageIsCrit, hero);
                                        if (explosionIsCold)
                                        {
                                            monster.ActivateIcicles();
                                        }
                                        if (explosionCausesFireDots)
                                        {
                                            monster.ApplyFireDot(damage, hero);
                                        }
                                    }

                                    
                                    // The push points away from the explosion horizontally and
                                    // always upward. Example: monster at x=3, explosion at x=1,
                                    // random draws 100 and 120, grenade multiplier 1.5, giving a
                                    // force of (150, 180). A monster at the same x as the producer
                                    // is pushed left.
                                    float forceXComponent = collider.gameObject.transform.position.x > explosionProducer.transform.position.x ?
                                        UnityEngine.Random.Range( 80f, 120f ) : -UnityEngine.Random.Range( 80f, 120f );
                                    monster.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceXComponent, UnityEngine.Random.Range(110f, 130f)) * forceMultiplier);
                                }
                                break;
                            }
                        case 9:
                            // Loot on this layer, and on layer 22 below, is thrown away from the
                            // producer by Monster.MakeLootFly.
                            Monster.MakeLootFly( collider.gameObject, explosionProducer );
                            break;
                        case 13:
                            {
                                // Hero damage is logged to this hero's own combat log, not to the
                                // `hero` parameter's.
                                source = collider.gameObject.GetComponent<Hero>();
                                CombatLog masterLog = source.ui.combatLog;

                                // Blocking is tested first. A blocking hero shakes the screen,
                                // counts a shield block and gets "Blocked" text, and takes no
                                // damage. Only grenade, flameball and lightning blocks are logged.
                                if (source.CanBlockExplosion(explosionProducer.transform.position))
                                {
                                    source.ShakeScreen();

                                    if (explosionProducer.CompareTag("LightningBoltGroup"))
                                    {
                                        source.ui.vm.PlaySoundEffect(source.shieldBlockAudioSource);
                                        source.lightningBlockSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
                                        source.ui.vm.PlaySoundEffect(source.lightningBlockSound);
                                    }
                                    source.stats.shieldBlocks++;
                                    source.shield.Vibrate();
                                    FloatingText.CreateFloatingText(collider.transform.position, "Blocked", Color.white, FloatingText.BlockedFontSize, source);

                                    string heroBlockedExplosionEntry = "Your " +
                                        "<color=" + Shield.fontColor + ">Shield</color>" +
                                        " blocked ";
                                    switch (explosionProducer.tag)
                                    {
                                        case "BaseballGrenade":
                                            masterLog.AddEntryWithTextures(heroBlockedExplosionEntry + "your " +
                                                                           "<color=" + BaseballGrenade.fontColor + ">Grenade's Explosion</color>.", masterLog.shieldTexture, masterLog.shieldTexture, masterLog.fireMageTextureLeft);
                                            break;
                                        case "FireMageFlameBall":
                                            masterLog.AddEntryWithTextures(heroBlockedExplosionEntry + "<color=" + FireMage.fontColor + ">Fire Mage's Flameball</color>.", masterLog.shieldTexture, masterLog.shieldTexture, masterLog.fireMageTextureLeft);
                                            break;
                                        case "LightningBoltGroup":
                                            masterLog.AddEntryWithTextures(heroBlockedExplosionEntry + "<color=" + Conductor.fontColor + ">Conductor's Lightning</color>.", masterLog.shieldTexture, masterLog.shieldTexture, masterLog.conductorTextureLeft);
                                            break;
                                        default:
                                            break;
                                    }
                                }
                                else if (source.CanTakeDamage())
                                {
                                    floatingTextPosition = source.floatingTextSpawnPoint != null
                                        ? source.floatingTextSpawnPoint.transform.position : collider.transform.position;

                                    source.ui.prefabMaster.CreateBloodSplat( source.transform.position );
                                    source.ui.EmitBloodSplashAtPosition(source.transform.position);
                                    // A rocket's damage to a hero is capped at a third of max
                                    // health. Example: maxHealth 90 gives RoundToInt(29.97) = 30,
                                    // so 50 damage becomes 30 while 20 stays 20. Other producers
                                    // pass damage through unchanged.
                                    int tempDamage = damage;
                                    // Damage defaults to the Fire element, and a Bloat explosion
                                    // switches it to Acid.
                                    ElementType elementType = ElementType.Fire;
                                    if (explosionProducer.CompareTag("RocketLauncherRocket"))
                                    {
                                        tempDamage = Mathf.Min(Mathf.RoundToInt(source.maxHealth * 0.333f), tempDamage);
                                    }
                                    else if (explosionProducer.CompareTag("BaseballGrenade"))
                                    {
                                    }
                                    else if (explosionProducer.name == "Bloat")
                                    {
                                        elementType = ElementType.Acid;
                                    }

                                    // Records what kind of explosive hit the hero, for code
                                    // elsewhere that reads these flags.
                                    if (explosionProducer.CompareTag("BaseballGrenade"))
                                    {
                                        source.hitByGrenade = true;
                                    }
                                    else if (explosionProducer.CompareTag("RocketLauncherRocket"))
                                    {
                                        source.hitByRocketLauncher = true;
                                    }

                                    // The log entries and floating text below show the value
                                    // DealDamage returns, which may differ from the requested
                                    // tempDamage.
                                    int actualDamage = source.DealDamage(tempDamage, elementType);
                                    // A Bloat is recognised by the producer's name, not its tag,
                                    // so it gets its own log entry here and then stuns the hero.
                                    if (explosionProducer.name == "Bloat")
                                    {
                                        masterLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color=" + Bloat.fontColor + ">Bloat Explosion</color> nipped you for " + actualDamage + " damage."), masterLog.bloatTexture, masterLog.bloatTexture, masterLog.bloatTexture);
                                        Bloat.StunHero(source);
                                    }

                                    switch (explosionProducer.tag)
                                    {
                                        case "BaseballGrenade":
                                            masterLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("Your "
                                                + "<color=" + BaseballGrenade.fontColor
                                                + ">Grenade Explosion</color> shredded you for " + actualDamage + " damage."), masterLog.grenadeTexture, masterLog.shieldTexture, masterLog.fireMageTextureLeft);
                                            break;
                                        case "FireMageFlameBall":
                                            masterLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color=" + FireMage.fontColor + ">Fire Mage's Flameball</color> blazed you for " + actualDamage + " damage."), masterLog.fireMageTexture, masterLog.fireMageFlameBallTexture, masterLog.heroTextureLeft);
                                            break;
                                        case "LightningBoltGroup":
                                            elementType = ElementType.Lightning;
                                            masterLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color=" + Conductor.fontColor + ">Conductor's Lightning</color> zapped you for " + actualDamage + " damage."), masterLog.conductorTexture, masterLog.lightningTexture, masterLog.heroTextureLeft);
                                            break;
                                        case "RocketLauncherRocket":
                                            masterLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("Your <color="
                                                + RocketLauncher.fontColor + ">Rocket Launcher</color> hit you for " + actualDamage + " damage."), masterLog.rocketLauncherTexture, null, null);
                                            break;
                                    }

                                    FloatingText.CreateFloatingText(floatingTextPosition, FloatingText.FormatDamageForText(actualDamage), Color.white,
                                        FloatingText.HeroTookDamageFontSize, source);
                                }

		                    	// The hero gets only a vertical push of 100 times the multiplier,
		                    	// for example 150 from a Bloat, and none while waypointing.
		                    	// Blocked and damaged heroes are both pushed.
		                    	if ( !source.isWaypointing )
		                    	{
                                    source.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 100) * forceMultiplier);
		                    	}
                                break;
                            }
                        case 17:
                            {
                                // A bomb caught in the blast explodes at once, which can start
                                // another explosion chain.
                                Bomb bomb = collider.gameObject.GetComponent<Bomb>();
                                bomb.Explode();
                                break;
                            }
                        case 20:
                            {
                                // If no hero was passed in, the scene's hero is used. The
                                // reassigned parameter then stays set for all later colliders in
                                // this call.
                                if (hero == null)
                                {
                                    hero = Hero.GetHero();
                                }
                                hero.ShakeScreen();
                                break;
                            }
                        case 22:
                            Monster.MakeLootFly(collider.gameObject, explosionProducer);
                            break;
                        case 10:
                            // Only lightning sets off grenades or rockets on this layer. Other
                            // explosions leave them untouched.
                            if(explosionProducer.CompareTag("LightningBoltGroup"))
                            {
                                BaseballGrenade grenade = collider.gameObject.GetComponent<BaseballGrenade>();
                                if(grenade != null)
                                {
                                    grenade.Explode();
                                }
                                else
                                {
                                    RocketLauncherRocket rocketLauncherOtherRocket = collider.gameObject.GetComponent<RocketLauncherRocket>();
                                    if(rocketLauncherOtherRocket != null)
                                    {
                                        rocketLauncherOtherRocket.Explode();
                                    }
                                }
                            }
                            break;
                        case 21:
                            // This layer is deliberately left alone, but its objects still go on
                            // the processed list.
                            break;
                    }

                    // The object is recorded after its effects run, so any further colliders of
                    // the same object in this batch are skipped.
                    objectsToPush.Add( collider.gameObject );
	            }
		    }
	    }
	}

    /// <summary>
    /// Searches for the tag on every call, so callers in hot paths should keep the result. It
    /// throws if no object is tagged "PrefabMaster".
    /// </summary>
    public static PrefabMaster GetPrefabMaster()
    {
        return GameObject.FindGameObjectWithTag("PrefabMaster").GetComponent<PrefabMaster>();
    }

    /// <summary>
    /// Returns the new splat, or null when blood is disabled in settings. The splat gets a random
    /// sprite, an offset of up to ±0.5 on x and y, a random z rotation, a uniform scale of 0.5–0.6
    /// and a 50% horizontal flip.
    /// </summary>
    public GameObject CreateBloodSplat( Vector3 position )
	{
		if( SettingsManager.Global.savedSettings.allowBlood )
		{
            Sprite sprite = bloodSplats[ UnityEngine.Random.Range( 0, this.bloodSplats.Length ) ];

            GameObject newBloodSplat = (GameObject)Object.Instantiate(this.bloodSplatPrefab, position, Quaternion.identity);
            newBloodSplat.transform.position += new Vector3(UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f));
            Vector3 bloodSplatRotation = newBloodSplat.transform.localEulerAngles;
            bloodSplatRotation.z = (UnityEngine.Random.Range(0f, 360.0f));
            newBloodSplat.transform.localEulerAngles = bloodSplatRotation;
			
			newBloodSplat.GetComponent<SpriteRenderer>().sprite = sprite;
			
			float bloodSplatScaleFloat = UnityEngine.Random.Range( 0.5f, 0.6f );
			
			Vector3 bloodSplatScale = newBloodSplat.transform.localScale;
			
			bloodSplatScale.x = bloodSplatScaleFloat;
			bloodSplatScale.y = bloodSplatScaleFloat;
			
			newBloodSplat.transform.localScale = bloodSplatScale;

			// The integer Random.Range excludes its upper bound, so this yields 0 or 1, giving an
			// even chance of mirroring the splat.
			if( UnityEngine.Random.Range( 0, 2 ) == 1 )
			{
				Vector3 flippedScale = newBloodSplat.transform.localScale;
				flippedScale.x *= -1;
				newBloodSplat.transform.localScale = flippedScale;
			}
			
			// The splat is parented into the current level and then tied to that level's
			// LevelCreatorRoom through Decal.Init. This assumes currentLevelContainer carries a
			// LevelCreatorRoom.
			actualHero.levelCreator.AddToCurrentLevel( newBloodSplat );
			
			newBloodSplat.GetComponent<Decal>().Init(actualHero.levelCreator.currentLevelContainer.GetComponent<LevelCreatorRoom>());	

			return newBloodSplat;
		}
		return null;
	}

	/// <summary>
	/// Spawning is random and thinned by platform. The gates apply in order: the Fire TV marker
	/// passes 10%, an iOS or Android marker passes 20%, and the final roll passes 60%. Android
	/// gives 0.2 × 0.6 = 12%, Fire TV 6% (1.2% if also tagged Android), and anything else 60%.
	/// </summary>
	public void CreateScorchMark( Vector3 position )
	{
		// An absent key counts as allowed. Only a stored value of 0 turns scorch marks off.
		if(PlayerPrefs.HasKey ("AllowScorchMarks") && PlayerPrefs.GetInt ("AllowScorchMarks") == 0) 
		{
			return;
		}
		
		if( this.IS_AMAZON_FIRE_TV != null && UnityEngine.Random.Range( 0f, 1f ) > 0.1f )
		{
			return;
		}
		
		if( IS_IOS != null || IS_ANDROID != null )
		{
			if( UnityEngine.Random.Range( 0f, 1f ) > 0.2f )
			{
				return;
			}
		}
		
		if( UnityEngine.Random.Range( 0f, 1f ) < 0.6f )
		{
			GameObject newScorchMark = (GameObject)Object.Instantiate( this.scorchMarkPrefab, position, Quaternion.identity );
			// The prefab is given only a random z rotation, with no scale or flip changes, before
			// it joins the current level and its room.
			Vector3 bloodSplatRotation = newScorchMark.transform.localEulerAngles;
			bloodSplatRotation.z = UnityEngine.Random.Range( 0f, 360f );
			newScorchMark.transform.localEulerAngles = bloodSplatRotation;
			
			actualHero.levelCreator.AddToCurrentLevel( newScorchMark );
			
			newScorchMark.GetComponent<Decal>().Init(actualHero.levelCreator.currentLevelContainer.GetComponent<LevelCreatorRoom>());	
		}
	}
	/// <summary>
	/// Loads the soul prefab through the property on each call and places the new instance into
	/// actualHero's current level.
	/// </summary>
	public void CreateSoul(Vector3 position)
	{
		GameObject Soul;
		Soul = (GameObject)Instantiate (soul, position, Quaternion.identity);
		actualHero.levelCreator.AddToCurrentLevel (Soul);
	}
}
