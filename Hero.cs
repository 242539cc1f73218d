/*
 * Runs one player-controlled hero in a 2D Unity game. Awake resets the hero's stats and registers
 * it in the shared ui.gameInfo.heroes list. It also equips starting gear picked by the current
 * challenge. Each frame, Update moves the hero, checks for walls, jumps, and shows or runs the
 * action for the interactive collider the hero stands on. DealDamage applies resistances, a damage
 * cap and hit feedback. LateUpdate turns zero health into death and shows the end screen once no
 * hero in the list is alive; several checks read every hero, so co-op heroes block and wait on one
 * another.
 */
using UnityEngine;
using System.Collections.Generic;
using InControl;

[System.Serializable]
public class Hero : Creature {
	/// <summary>
	/// Set by the first hero whose Awake runs; later heroes leave it unchanged.
	/// </summary>
	public static Hero HeroOne = null;
	/// <summary>
	/// Reused hit buffer for the per-frame interactive overlap test in Update, so no array is
	/// allocated each frame. It holds at most 20 colliders, and only element 0 is acted on.
	/// </summary>
	private Collider2D[] interactiveColliders = new Collider2D[20];
	/// <summary>
	/// Base and gear bonuses read by the weapon damage sum, crit rolls, resistances in DealDamage
	/// and the movement speed bonus in Update.
	/// </summary>
	public Passives passives = new Passives();
	/// <summary>
	/// The level-up statue only starts its sequence while this list has at least one entry.
	/// </summary>
	public List<SoulGroup> soulGroups = new List<SoulGroup> ();
	[Header("Shrine Stuff")]
	public ParticleSystem shrineHealthRegenParticles;
	public GameObject hasteEffect;
	public GameObject wealthEffect;
	[SerializeField]
	[Header("Wii U Controller Type")]
	private WiiUControllerType wiiUControllerType;
	public int wiiUClassicControllerIndex = 0;
	public int wiiUProControllerIndex = 0;
	[Header("Bellybutton")]
	public GameObject bellyButtonPoint;
	public HeroIsWalking heroIsWalking;
	public Rigidbody2D thisRigidbody2D;
	/// <summary>
	/// While set, CanDoStuff returns false, and each attack or jump press in Update hurts the hero
	/// instead of moving it.
	/// </summary>
	public Feeler feelerPullingHero;
	/// <summary>
	/// With the shield raised, the positions of these feelers relative to the hero's facing decide
	/// whether movement input is ignored in Update.
	/// </summary>
	public List<Feeler> feelers;
	public MobileInputType mobileInputType;
	public InventoryItem inventoryItemHeldBeforePickingUpFlag;
	public GameObject soulPassagePoint;
	public Vibrator vibrator;
	public InputDevice inputDevice;
	public List<GameObject> colliderCornerPoints;
	/// <summary>
	/// Update ignores interact presses and prompts until 0.5 seconds after this time.
	/// </summary>
	public float timeFinishedWaypointing = 0;
	public float attackRateLimit;
	public float timeLastAttacked;
	public float timeElapsedFromPreviousSavedGame;
	public bool wasLoadedFromSave = false;
	public HeroInputRateLimiter rateLimiter;
	public HeroInput input;
	public HeroInputAxisHelper inputAxisHelper;
	/// <summary>
	/// Set to this in Awake and passed to helpers that take a Hero.
	/// </summary>
	public Hero thisHero;
	public GameObject reviveTrigger;
	public Player player;
	public Merchant homeTownMerchant;
	public HeroStats stats;
	public EquipmentManager em;
	public int healthVialMultiplier = 0;
	public int attackVialMultiplier = 0;
	public int mysteryVialMultiplier = 0;
	public HeroBuffs buffs;
	public ParticleSystem antiStunRings;
	public ParticleSystem antiStunRingFlakes;
	/// <summary>
	/// Awake starts every hero at 1.
	/// </summary>
	public int level = 0;
	public GameObject redArrow;
	public Quaternion originalWeaponRotation;
	public GameObject fireballPrefab;
	public GameObject targetMonster;
	public GameObject coinPrefab;
	public GameObject bloodSplashPrefab;
	public AudioClip hitSound;
	public AudioSource hitAudioSource;
	public GameObject floatingTextPrefab;
	public GameObject cameras;
	public float screenShakeStart = 0;
	public float screenShakeStop = 0;
	public Shield shield;
	public AudioClip shieldBlockSound;
	public GameObject shieldBlockSparkPrefab;
	public float timeLastPressedA = 0.0f, timeLastPressedD = 0.0f;
	public GameObject bombPrefab;
	/// <summary>
	/// Position at the end of the previous Update step. It is used to derive fakeVelocity and to
	/// snap the hero back when a wall is detected ahead.
	/// </summary>
	public Vector3 previousPosition;
	/// <summary>
	/// Units per second measured from transform displacement, not read from the rigidbody.
	/// </summary>
	public Vector3 fakeVelocity;
	public BloodOverlay bloodOverlay;
	/// <summary>
	/// Set to 6 in Awake; Update scales it by gear, flinch, flamethrower, zoom, shield and haste
	/// multipliers.
	/// </summary>
	public float baseMoveSpeed;
	/// <summary>
	/// Starting soul cap; Awake copies it into maxSouls.
	/// </summary>
	public static int maxSoulsIncrement = 15;
	public HeartBar heartBar;
	public GUIText bigRedText;
	public InteractionText interactionText;
	public GameObject rightArm;
	public GameObject leftArm;
	public GUIText healthText;
	public ParticleSystem heartSparkles;
	public SpriteRenderer heartGradient;
	public ParticleSystem soulDust;
	public ParticleSystem soulDustRed;
	public ParticleSystem soulDustGreen;
	public ParticleSystem soulDustPurple;
	public AudioSource soulDustSound;
	public SpriteRenderer soulGradient;
	public AudioSource coinSound;
	public ParticleSystem feetDust;
	public AudioSource footstepSound;
	public AudioSource elevatorFootstepSound;
	public ParticleSystem jumpSparks;
	public Vector3 jumpSparksOrigForward;
	public GameObject feetPosition;
	public AudioSource keyPickupSound;
	public AudioSource healthWarningSound;
	public LevelCreator levelCreator;
	/// <summary>
	/// Spent one at a time by locked blocks and cage triggers; a value of 0 gives the key-required
	/// feedback.
	/// </summary>
	public int smallKeys;
	public int souls = 0;
	public int maxSouls;
	public int coins = 0;
	public AudioSource lightningBlockSound;
	public AudioSource shieldBlockAudioSource;
	public GameObject futureWallCheck;
	public GameObject futureWallBackCheck;
	public bool isStunned = false;
	public GameObject neck;
	public ParticleSystem ogreStunParticles;
	public Conversation currentConversation;
	public ParticleSystem waypointSwirls;
	/// <summary>
	/// While true, DealDamage returns 0, CanTakeDamage is false and CanDoStuff is false.
	/// </summary>
	public bool isWaypointing = false;
	public MyUI ui;
	public HeroDrippingHydraVomit drippingHydraVomit;
	public AudioSource starGetSound;
	public ParticleSystem starSparklesGet;
	public AudioSource keyRequiredSound;
	public Inventory inventory;
	public int flagsTurnedIn = 0;
	public GameObject baseballGrenadeEmptyTarget;
	public AudioSource maxHealthIncreaseSound;
	public AudioSource soulsAreMaxedOutAudio;
	public float timeSpawned = 0.0f;
	public float timeDied = 0.0f;
	public int roomsCleared = 0;
	public CutsceneController cutsceneController;
	public HeroItemGet itemGet;
	public HealthPotionSwirls healthPotionSwirls;
	/// <summary>
	/// Fraction of maxHealth at or below which HealthIsLow is true; for example 0.25 with maxHealth
	/// 100 makes 25 or less count as low.
	/// </summary>
	public float healthWarningThreshold;
	public ParticleSystem iceWandFloatySparkles;
	public bool isUsingFlamethrower = false;
	/// <summary>
	/// Any nonzero value makes CanSubmitAchievements return false.
	/// </summary>
	public int kittensSacrificed = 0;
	public int eventsCompleted = 0;
	public AudioSource healthGlobePickupSound;
	public ParticleSystem healthGlobeHealingParticles;
	public Color skinColor;
	public Hat hat;
	public Hair hair;
	public Outfit outfit;
	public Pants pants;
	public SpriteRenderer rightSleeve;
	public SpriteRenderer leftSleeve;
	public SpriteRenderer head;
	public bool isStealthed = false;
	public HeroIsStealthed stealthComponent;
	public SpriteRenderer eyesWhite;
	public ParticleSystem emeraldStealthSmoke;
	public ParticleSystem emeraldStealthSmoke2;
	public SpriteRenderer emeraldDaggerGlow;
	public GameObject soulGroupPoint;
	public int soulGroupsTurnedIn = 0;
	public float timeLastHit = 0f;
	public KeybindHelper keybindHelper;
	public RevivingAHero revivingAHero;
	public ReviveBar reviveBar;
	public HeroMultiplayerGlow multiplayerGlow;
	public SpriteHitFlasher skinSpriteFlasher;
	public AudioSource revivalTune;
	[Header("Mobile Stuff")]
	public MobileMovementArea mobileMovementArea;
	public MobileButtonArea mobileButtonArea;
	/// <summary>
	/// Set by callers before DealDamage and cleared at the end of every DealDamage call. A killing
	/// blow can therefore only report the source of that same hit.
	/// </summary>
	public bool hitByGrenade = false;
	public bool hitByRocketLauncher = false;
	public bool needToSpawnChestWithWeapon = false;
	public AudioSource healthRegenSound;
	public AudioSource healthOnKillSound;
	public ObjectIsFlipping objectIsFlipping;
	public HeroHealthWarning heroHealthWarning;
	[Header("Corner Block Stuck Fixer")]
	public Transform cornerBlockStuckFixerAirPoint;
	public Transform cornerBlockStuckFixerBlockPoint;

	/// <summary>
	/// A challenge-mode marker blocks achievements first. After that, either a platform manager
	/// (ui.steamManager, or a touch layout plus the authenticated tag) or a local achievement
	/// manager object allows them. Both paths also require the cheat lines to be hidden and no
	/// kittens sacrificed.
	/// </summary>
	public bool CanSubmitAchievements() {
		if(GameObject.FindWithTag("CHALLENGE_MODE_IS_ACTIVE") != null) {
			return false;
		}
		if((ui.steamManager != null
			|| (mobileButtonArea != null && GameObject.FindWithTag("GameCenterAuthenticated") != null))
			&& !ui.devConsole.cheatLines.gameObject.activeSelf && kittensSacrificed == 0) {
			return true;
		}
		if(GameObject.FindWithTag("LOCAL_ACHIEVEMENT_MANAGER") != null && !ui.devConsole.cheatLines.gameObject.activeSelf && kittensSacrificed == 0) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// PlayerPrefs.GetInt yields 0 for a missing key, so the setting is off until it has been
	/// stored as 1.
	/// </summary>
	public static bool AutoEquipBetterLoot() {
		if(PlayerPrefs.GetInt("AutoEquipBetterLoot") == 1) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Always returns false.
	/// </summary>
	public bool TattieBogle() {
		return false;
	}

	/// <summary>
	/// Only zeroes health; the next LateUpdate performs the actual death handling.
	/// </summary>
	public void SlayFromDemo() {
		health = 0;
	}

	/// <summary>
	/// Sums hero base damage, weapon base damage and gear base damage, then adds the bonus for the
	/// weapon type. For example, baseDamage 0, a katana with base 10, gear base 2, katana bonus 3
	/// and melee bonus 1 gives 16. Without a Weapon2 on the equipped item only the hero's
	/// baseDamage is returned.
	/// </summary>
	public int GetCurrentBaseDamageWithWeapon() {
		int retVal = 0;
		Weapon2 weapon = inventory.equippedItem.GetComponent<Weapon2>();
		if(weapon != null) {
			int damageValue = baseDamage + weapon.baseDamage + passives.gear_baseDamage;
			switch(weapon.weaponType) {
			// Melee types also receive the melee bonus, and grenade and rocket launcher also
			// receive the explosion bonus. Flamethrower and ice wand get only their own bonus;
			// types without a case get none.
			case WeaponType.Axe:
				damageValue += passives.gear_axeDamage + passives.gear_meleeDamage;
				break;
			case WeaponType.BaseballGrenade:
				damageValue += passives.gear_grenadeDamage + passives.gear_explosionDamage;
				break;
			case WeaponType.EmeraldDagger:
				damageValue += passives.gear_emeraldDaggerDamage + passives.gear_meleeDamage;
				break;
			case WeaponType.Flamethrower:
				damageValue += passives.gear_flamethrowerDamage;
				break;
			case WeaponType.Katana:
				damageValue += passives.gear_katanaDamage + passives.gear_meleeDamage;
				break;
			case WeaponType.IceWand:
				damageValue += passives.gear_iceWandDamage;
				break;
			case WeaponType.RocketLauncher:
				damageValue += passives.gear_rocketLauncherDamage + passives.gear_explosionDamage;
				break;
			case WeaponType.SpikedClub:
				damageValue += passives.gear_spikedClubDamage + passives.gear_meleeDamage;
				break;
			}
			retVal = damageValue;
		} else {
			retVal = baseDamage;
		}
		return retVal;
	}

	/// <summary>
	/// Raises both the current balance and the lifetime earned statistic.
	/// </summary>
	public void GiveCoins(int amount) {
		coins += amount;
		stats.coinsEarned += amount;
	}

	/// <summary>
	/// Does not compare against the balance, so callers decide whether the hero can afford the
	/// amount.
	/// </summary>
	public void SpendCoins(int amount) {
		coins -= amount;
		stats.coinsSpent += amount;
	}

	/// <summary>
	/// player.number is 1-based, so player 1 reads index 0.
	/// </summary>
	public LocalCoopSetupInputType GetPlayerInputType() {
		return ui.gameInfo.PlayerInputTypes[player.number-1];
	}

	/// <summary>
	/// Damage is refused while waypointing, dead, at zero health, under the full black overlay, or
	/// while cutscene bars are shown.
	/// </summary>
	public bool CanTakeDamage() {
		return !isWaypointing && isAlive && health > 0 && ui.bigBlackScreenOverlay.state != BigBlackScreenOverlayState.ShowingOverlay && !ui.cutsceneBlackBars.activeSelf;
	}

	/// <summary>
	/// Scans every hero's own maxed-out voice source; if any is already playing, nothing is queued,
	/// so co-op heroes do not stack the same line.
	/// </summary>
	public void PlaySoulsAreMaxedOutAudio() {
		bool heroesAreTalking = true;
		for(int i = 0; i < ui.gameInfo.heroes.Count; i++) {
			Hero h = ui.gameInfo.heroes[i];
			if(h.soulsAreMaxedOutAudio.isPlaying) {
				heroesAreTalking = false;
				break;
			}
		}
		if(heroesAreTalking) {
			ui.vm.AddVoiceClipToQueue(soulsAreMaxedOutAudio.clip);
		}
	}

	public void RestoreAudioListenerVolume() {
		AudioListener.volume = 1f;
	}
	
	/// <summary>
	/// Looks for a root object named Hero first, then falls back to any object tagged Hero.
	/// </summary>
	public static Hero GetHero() {
		GameObject heroObject = GameObject.Find("/Hero");
		if(heroObject == null) {
			heroObject = GameObject.FindGameObjectWithTag("Hero");
		}
		Hero hero = heroObject.GetComponent<Hero>();
		return hero;
	}

	/// <summary>
	/// Reused buffer for the line-of-sight cast; only the first 50 hits are examined.
	/// </summary>
	private RaycastHit2D[] viewFromPositionHits = new RaycastHit2D[50];
	/// <summary>
	/// Stealth always hides the hero. Otherwise a linecast runs from the given point to the hero,
	/// and any hit tagged Block breaks line of sight; with no Block hit the hero counts as visible.
	/// </summary>
	public bool IsInViewFromPosition(Vector3 fromPoint) {
		if(isStealthed) {
			return false;
		}
		var inView = true;
		int overlaps = Physics2D.LinecastNonAlloc(
			new Vector2(fromPoint.x, fromPoint.y),
			new Vector2(transform.position.x, transform.position.y),
			viewFromPositionHits, 1
			);
		for(int i = 0; i < overlaps; i++) {
			RaycastHit2D col = viewFromPositionHits[i];
			if(col && col.transform.gameObject.CompareTag("Block")) {
				inView = false;
				break;
			}
		}
		return inView;
	}

	public void Awake() {
		// Uses Unity object truthiness, so a destroyed HeroOne is also replaced.
		if(!HeroOne) {
			HeroOne = this;
		}
		heroHealthWarning = (HeroHealthWarning)GetComponent(typeof(HeroHealthWarning));
		objectIsFlipping = (ObjectIsFlipping)GetComponent(typeof(ObjectIsFlipping));
		heroIsWalking = (HeroIsWalking)GetComponent(typeof(HeroIsWalking));
		thisRigidbody2D = (Rigidbody2D)GetComponent(typeof(Rigidbody2D));
		// When the mobile button area exists but is inactive, both mobile references are cleared.
		// Later checks then treat mobileButtonArea being null as meaning no touch layout.
		if(mobileButtonArea != null && !mobileButtonArea.gameObject.activeInHierarchy) {
			mobileButtonArea.DisableGameObjects();
			mobileMovementArea = null;
			mobileButtonArea = null;
		}
		thisHero = this;
		Cursor.visible = false;
		timeSpawned = Time.time;
		level = 1;
		baseDamage = 0;
		maxSouls = maxSoulsIncrement;
		// Integer Random.Range excludes the upper bound, so the starting crit chance is 1 to 5
		// percent.
		passives.critChance = UnityEngine.Random.Range(1, 6);
		passives.rarityChance = 0.333f;
		ui = MyUI.GetUI();
		levelCreator = LevelCreator.GetLevelCreator();
		// Input is initialised before the hero is added to the shared list, and before any code
		// that reads this hero's input.
		input.Init(thisHero, false);
		ui.massiveGui.Init(thisHero);
		// The list position of this hero sets its player number for the keyboard co-op menu item
		// below.
		ui.gameInfo.heroes.Add(thisHero);
		/* SET TAGS FOR MODES */
		if(GameObject.FindWithTag("KEYBOARD_COOP") != null) {
			// The first hero never gets the item because the list holds only it at that point. A
			// second hero sees Count 2 and IndexOf 1, giving "Player 2".
			if(ui.gameInfo.heroes.Count > 1) {
				int playerNumber = ui.gameInfo.heroes.IndexOf(thisHero)+1;
				MassiveGuiPanelItem keyboardCoopInstructions = ui.massiveGui.leftPanel.CreateItem(
					"Edit Controls for Player "+playerNumber+"...", "#ffffff",
					"Edit the keyboard mappings for Player "+playerNumber+".",
					null, ui.massiveGui.keyboardCoopControls_ChoosePlayerCat, null);
				keyboardCoopInstructions.actionText = "Edit controls for Player "+playerNumber;
				keyboardCoopInstructions.mobileActionText = "Edit Controls";
				keyboardCoopInstructions.action = MassiveGuiPanelItemAction.EditControlsForKeyboardCoopPlayer;
				keyboardCoopInstructions.keyboardCoopHero = thisHero;
			}
		}
		// Adds the version greeting to the combat log only when a level creator exists.
		if(levelCreator != null) {
			string welcome = "Welcome to Tallowmere version " + levelCreator.versionChecker.thisVersion + levelCreator.versionChecker.subPoint + ".  Please enjoy your stay.";
			ui.combatLog.AddEntryWithTextures(welcome, ui.combatLog.wallTexture, ui.combatLog.wallTexture, ui.combatLog.wallTexture);
		}
		// Without a level creator and without the quick-restart marker, the black overlay is
		// hidden right away.
		if(levelCreator == null && GameObject.FindWithTag("QUICK_RESTART") == null) {
			ui.bigBlackScreenOverlay.HideOverlay(thisHero);
		}
		souls = 0;
		isAlive = true;
		smallKeys = 0;
		coins = 0;
		// Saved so DoJumpEffects can reset the spark direction before each emission.
		jumpSparksOrigForward = jumpSparks.transform.forward;
		//Hair
		PrefabMaster pm = PrefabMaster.GetPrefabMaster();
		// Hair, outfit and shield are instantiated from the prefab master and equipped; outfit and
		// shield get random attributes rolled at level 1.
		Hair hair = (Instantiate(pm.defaultHair) as GameObject).GetComponent<Hair>();
		hair.Equip(thisHero);
		//Outfit
		Outfit outfit = (Instantiate(pm.treasureHunterOutfit) as GameObject).GetComponent<Outfit>();
		EquipmentAttributes easOutfit = outfit.gameObject.AddComponent<EquipmentAttributes>();
		easOutfit.AssignRandomAttributes(1, thisHero);
		outfit.Equip(thisHero);
		//Shield
		Shield shield = (Instantiate(pm.defaultShield) as GameObject).GetComponent<Shield>();
		EquipmentAttributes easShield = shield.gameObject.AddComponent<EquipmentAttributes>();
		easShield.panelIconTexture = ui.massiveGui.defaultShieldTexture;
		easShield.AssignRandomAttributes(1, thisHero);
		shield.Equip(thisHero);
		// Refreshes every equipment panel once the starting gear is in place.
		ui.massiveGui.UpdateWeaponItems();
		ui.massiveGui.UpdateOutfitItems();
		ui.massiveGui.UpdateShieldItems();
		ui.massiveGui.UpdatePotionItems();
		ui.massiveGui.UpdateHeadgearItems();
		// Acquisition speech is muted while starting items are added, and turned back on after the
		// weapon is equipped.
		inventory.playAcquiredSpeech = false;
		//Axe or challenge axe
		GameObject axeToGive = pm.axe;
		// The axe is the default, and each weapon challenge swaps in its own starting weapon.
		switch(ChallengeManager.Get().currentChallenge.type) {
		case ChallengeType.ShieldChallenge: axeToGive = pm.mrBiggunsWeapon; break;
		case ChallengeType.EmeraldDaggerChallenge: axeToGive = pm.emeraldDagger; break;
		case ChallengeType.FlamethrowerChallenge: axeToGive = pm.flamethrower; break;
		case ChallengeType.GrenadeChallenge: axeToGive = pm.baseballGrenade; break;
		case ChallengeType.IceWandChallenge: axeToGive = pm.iceWand; break;
		case ChallengeType.KatanaChallenge: axeToGive = pm.katana; break;
		case ChallengeType.RocketLauncherChallenge: axeToGive = pm.rocketLauncher; break;
		case ChallengeType.SpikedClubChallenge: axeToGive = pm.spikedClub; break;
		}
		Weapon2 heroWeapon = (Instantiate(axeToGive) as GameObject).GetComponent<Weapon2>();
		heroWeapon.gameObject.AddComponent<EquipmentAttributes>().AssignRandomAttributes(1, thisHero);
		inventory.AddItemToInventory(heroWeapon);
		//Health potion
		if(ChallengeManager.Get().currentChallenge.type != ChallengeType.OneHundredHealthChallenge) {
			HealthPotion hp = (Instantiate(pm.healthPotion) as GameObject).GetComponent<HealthPotion>();
			inventory.AddItemToInventory(hp);
		}
		// The weapon is equipped only after the potion is in the inventory, so the equipment text
		// update sees the full starting inventory.
		inventory.Equip(heroWeapon.gameObject, false);
		inventory.playAcquiredSpeech = true;
		inventory.UpdateEquipmentText(true);
		isFlinching = false;
		baseMoveSpeed = 6f;
		//One hundred health challenge override
		if(ChallengeManager.Get().currentChallenge.type == ChallengeType.OneHundredHealthChallenge) {
			maxHealth = 100;
		}
		health = maxHealth;
		// Falls back to the shared UI interaction text when none was assigned.
		if(interactionText == null) {
			interactionText = ui.interactionText;
		}
		UpdateCollectablesText ();
		isStunned = false;
		bloodOverlay = ui.bloodOverlay;
	}

	/// <summary>
	/// Co-op heroes without their own canvas text borrow the first registered hero's canvas text.
	/// </summary>
	public void Start() {
		HeroCollectablesText.UpdateSoulText (thisHero);
		if(interactionText.canvasText == null) {
			interactionText.canvasText = ui.gameInfo.heroes[0].interactionText.canvasText;
		}
	}

	/// <summary>
	/// Jump pitch is 1.02 while spinning, 0.95 with the shield raised, and 1 otherwise. Volume is
	/// halved when stealthed, then scaled by sfxLevel times 0.1. For example, sfxLevel 5 while
	/// stealthed gives 0.5 × 0.5 = 0.25.
	/// </summary>
	public void DoJumpEffects(bool playSound) {
		if(playSound) {
			HeroIsSpinning hs = (HeroIsSpinning)GetComponent(typeof(HeroIsSpinning));
			AudioSource jumpAudioSource = GetComponent<AudioSource>();
			if(hs.enabled) {
				jumpAudioSource.pitch = 1.02f;
			} else {
				jumpAudioSource.pitch = shield.IsRaised() ? 0.95f : 1f;
			}
			jumpAudioSource.volume = isStealthed ? 0.5f : 1f;
			jumpAudioSource.volume *= ui.vm.sfxLevel * 0.1f;
			ui.vm.PlaySoundEffect(jumpAudioSource);
		}
		// Stealthed jumps emit no sparks.
		if(!isStealthed) {
			// The spark system is mirrored to match the hero's facing, taken from the sign of
			// localScale.x.
			if(transform.localScale.x >= 0f) {
				Vector3 v = jumpSparks.transform.localScale;
				v.x = 1f;
				jumpSparks.transform.localScale = v;
			} else {
				Vector3 v = jumpSparks.transform.localScale;
				v.x = -1f;
				jumpSparks.transform.localScale = v;
			}
			jumpSparks.transform.forward = jumpSparksOrigForward;
			SpriteRenderer sr = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
			// Sparks are placed at the bottom edge of the hero's sprite bounds; 15 are emitted
			// with the shield raised and 30 otherwise.
			jumpSparks.transform.position = new Vector3 (transform.position.x, transform.position.y + sr.sprite.bounds.min.y, 0f);
			jumpSparks.Emit(shield.IsRaised() ? 15 : 30);
		}
	}

	/// <summary>
	/// Any hero can use the keyboard in single player; in co-op only the hero whose input type is
	/// Keyboard can.
	/// </summary>
	public bool CanUseKeyboard () {
		return ui.gameInfo.heroes.Count < 2 || GetPlayerInputType() == LocalCoopSetupInputType.Keyboard;
	}

	/// <summary>
	/// Vibrates on every attempt. A key is spent only when the hero has one and the cage flag is
	/// clear; otherwise the key-required sound and a screen shake play.
	/// </summary>
	public void UnlockLockedBlock (LockedBlockTrigger lockedBlockTrigger) {
		vibrator.AddVibration(0.4f, 0.1f);
		if(smallKeys != 0 && !ui.homeTownManager.ladyTIsCaged) {
			smallKeys--;
			UpdateCollectablesText();
			lockedBlockTrigger.Unlock (thisHero);
		} else {
			ui.vm.PlaySoundEffect (keyRequiredSound);
			ShakeScreen ();
		}
	}

	public void Update () {
		// Any left or right click locks and hides the cursor again.
		if (Input.GetMouseButtonDown(0) || Input.GetMouseButtonDown(1)) {
			Cursor.lockState = CursorLockMode.Locked;
			Cursor.visible = false;
		}
		Shrine shrine;
		LevelUpVial levelUpVial = null;
		LevelUpStatue levelUpStatue = null;
		// Holds the spiked club only when the equipped item is tagged SpikedClub. While its club
		// is up, movement and jumping are skipped below.
		SpikedClub raisedSpikedClub = (inventory.equippedItem != null && inventory.equippedItem.gameObject.CompareTag("SpikedClub")) ? inventory.equippedItem.GetComponent<SpikedClub>() : null;
		// A paused game (timeScale 0) or a dead hero skips all of this and only hides the prompts
		// in the final else.
		if (Time.timeScale > 0 && isAlive) {
			// Ends up true only when feelers are present and either the shield is down, or a
			// feeler lies behind the hero relative to its facing. When true, movement input is
			// skipped, and a jump press plays the key-required feedback instead of jumping.
			bool canMove = false;
			if (feelers.Count > 0) {
				if (shield.IsRaised()) {
					for (int i = 0; i < feelers.Count; i++) {
						Feeler feeler = feelers[i];
						if (transform.localScale.x < 0 && feeler.transform.position.x >= transform.position.x) {
							canMove = true;
							break;
						} else if (transform.localScale.x >= 0 && feeler.transform.position.x < transform.position.x) {
							canMove = true;
							break;
						}
					}
				} else {
					canMove = true;
				}
			}
			// Worked out before previousPosition is overwritten. For example, moving 0.1 units in
			// a 0.02 s frame gives 5 units per second.
			fakeVelocity = (transform.position-previousPosition)/Time.deltaTime;
			previousPosition = transform.position;
			// Clamps any overheal back to maxHealth once per frame.
			if (health > maxHealth) {
				health = maxHealth;
			}
			// The flamethrower counts as in use only while attack is held and the shield is down.
			if(inventory.equippedItem.gameObject.CompareTag("Flamethrower") && !shield.IsRaised() && HeroInput.GetAction(MimAction.Attack, thisHero)) {
				isUsingFlamethrower = true;
			} else {
				isUsingFlamethrower = false;
			}
			// The gear value is a percentage: 20 gives 0.2, so a base of 6 becomes 7.2. Only one
			// of the flinch, flamethrower or zoom multipliers below applies, checked in that
			// order.
			float speedBuffFromPassive = passives.gear_movementSpeed * 1f / 100;
			float moveSpeed = baseMoveSpeed + baseMoveSpeed * speedBuffFromPassive;
			if(isFlinching) {
				moveSpeed *= 0.2f;
			} else if(isUsingFlamethrower) {
				moveSpeed *= 0.5f;
			} else if(ui.cameraContainer.stealthKillZoom.zoomingIn) {
				moveSpeed *= 0.75f;
			}
			// Each attack or jump press while held by a feeler deals a quarter of the feeler
			// monster's base damage, rounded and floored at 1. For example, base damage 1 rounds
			// to 0 and becomes 1.
			if(feelerPullingHero != null && CanTakeDamage() && !isStunned) {
				if(HeroInput.GetActionDown(MimAction.Attack, thisHero) || HeroInput.GetActionDown(MimAction.Jump, thisHero)) {
					int preScaleDamage = Mathf.RoundToInt(feelerPullingHero.monster.baseDamage * 0.25f);
					if(preScaleDamage < 1) {
						preScaleDamage = 1;
					}
					int dealt = DealDamage(preScaleDamage, ElementType.Physical);
					FloatingText.CreateFloatingText(floatingTextSpawnPoint.transform.position, FloatingText.FormatDamageForText(dealt), Color.white, FloatingText.HeroTookDamageFontSize, thisHero);
					ui.prefabMaster.CreateBloodSplat(transform.position);
					ui.combatLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color=" + Feeler.fontColor + ">Feeler's Tongue</color> constricted you for " + dealt + " damage."), ui.combatLog.feelerTexture, null, null);
					ui.vm.PlaySoundEffect(feelerPullingHero.constrictSound);
				}
			}
			// When the hero cannot act, the walk animation and both interaction prompts are
			// switched off and no input is read.
			if (!CanDoStuff()) {
				if(heroIsWalking.enabled) {
					heroIsWalking.enabled = false;
				}
				if(interactionText.gameObject.activeSelf) {
					interactionText.gameObject.SetActive(false);
				}
				if(ui.gameInfo.heroes.Count == 1 && ui.newCanvas.singleplayerInteractionBox.activeSelf) {
					ui.newCanvas.singleplayerInteractionBox.SetActive(false);
				}
			} else {
				bool jumpingLeft = false;
				bool jumpingRight = false;
				// The open weapon wheel also blocks movement.
				if(!ui.weaponWheel.IsActive() && !canMove) {
					if (raisedSpikedClub == null || !raisedSpikedClub.clubIsUp) {
						jumpingLeft = HeroInput.GetAction(MimAction.MoveLeft, thisHero);
						jumpingRight = HeroInput.GetAction(MimAction.MoveRight, thisHero);
						if (jumpingLeft && !jumpingRight) {
							// Horizontal rigidbody velocity is zeroed, so sideways motion comes
							// only from the transform shift below.
							Vector2 v = thisRigidbody2D.velocity;
							v.x = 0;
							thisRigidbody2D.velocity = v;
							// The shield halves speed, and feelers cut it by a further 0.675. For
							// example, 6 becomes 3, then 2.025. An active haste effect then
							// multiplies by 1.25.
							if(shield.IsRaised()) {
								moveSpeed *= 0.5f;
								if(feelers.Count > 0) {
									moveSpeed *= 0.675f;
								}
							}
							if(hasteEffect.activeSelf) {
								moveSpeed *= 1.25f;
							}
							Vector3 v2 = transform.position;
							v2.x -= moveSpeed*Time.deltaTime;
							transform.position = v2;
							// Facing flips only with the shield down and no flip already running,
							// so a raised shield keeps the hero facing one way while stepping
							// back.
							if (!shield.IsRaised() && jumpingLeft && !objectIsFlipping.enabled) {
								objectIsFlipping.FlipToNegative ();
							}
						}
						if (jumpingRight && !jumpingLeft) {
							Vector2 v = thisRigidbody2D.velocity;
							v.x = 0;
							thisRigidbody2D.velocity = v;
							if(shield.IsRaised()) {
								moveSpeed *= 0.5f;
								if(feelers.Count > 0) {
									moveSpeed *= 0.675f;
								}
							}
							if(hasteEffect.activeSelf) {
								moveSpeed *= 1.25f;
							}
							Vector3 v2 = transform.position;
							v2.x += moveSpeed*Time.deltaTime;
							transform.position = v2;
							if (!shield.IsRaised() && jumpingRight && !objectIsFlipping.enabled) {
								objectIsFlipping.FlipToPositive ();
							}
						}
					}
				}
				bool wallAhead = false;
				if(jumpingLeft || jumpingRight) {
					GameObject testPosition;
					// Moving against the current facing tests the back check point; moving with it
					// tests the front one.
					if(transform.localScale.x >= 0 && jumpingLeft || transform.localScale.x < 0 && jumpingRight) {
						testPosition = futureWallBackCheck;
					} else {
						testPosition = futureWallCheck;
					}
					Collider2D hit = Physics2D.OverlapPoint(testPosition.transform.position, 1);
					// Only Block-tagged colliders count as walls, and the object named TheCage is
					// exempt.
					if(hit != null && hit.gameObject.CompareTag("Block") && hit.gameObject.name != "TheCage") {
						wallAhead = true;
						//We need to go back to the previous position here in the event that the hero is moving forward and a wall pops up in the future that will prevent the level creation code from triggering.
						transform.position = previousPosition;
						if(heroIsWalking.enabled) {
							heroIsWalking.enabled = false;
						}
					}
					if(!wallAhead) {
						//Staggered interfight goose chase fix
						Collider2D overlapA = Physics2D.OverlapPoint(cornerBlockStuckFixerAirPoint.position, 1);
						// When the air probe is clear but the block probe overlaps, the hero is
						// lifted 0.075 units so it does not stay stuck on the corner.
						if(!overlapA) {
							Collider2D overlapB = Physics2D.OverlapPoint(cornerBlockStuckFixerBlockPoint.position, 1);
							if(overlapB) {
								Vector3 v = transform.position;
								v.y += 0.075f;
								transform.position = v;
							}
						}
					}
				}
				// Walking animation turns on while exactly one direction is held. It turns off on
				// releasing a direction with the other not held, and off again if both or neither
				// are held.
				if(!wallAhead) {
					bool isStopping = HeroInput.GetActionUp(MimAction.MoveRight, thisHero);
					bool isStoppingTwo = HeroInput.GetActionUp(MimAction.MoveLeft, thisHero);
					if(jumpingRight && !jumpingLeft) {
						if(!heroIsWalking.enabled) {
							heroIsWalking.enabled = true;
						}
					} else if(isStopping && !jumpingLeft) {
						heroIsWalking.enabled = false;
					}
					if(jumpingLeft && !jumpingRight) {
						if(!heroIsWalking.enabled) {
							heroIsWalking.enabled = true;
						}
					} else if(isStoppingTwo && !jumpingRight) {
						heroIsWalking.enabled = false;
					}
					if(heroIsWalking.enabled) {
						if(!jumpingLeft && !jumpingRight || jumpingLeft && jumpingRight) {
							heroIsWalking.enabled = false;
						}
					}
				}
				// Jumping is refused with the key-required sound and a shake while the feeler
				// check above blocks movement.
				if (canMove && HeroInput.GetActionDown(MimAction.Jump, thisHero)) {
					ui.vm.PlaySoundEffect (keyRequiredSound);
					ShakeScreen ();
				} else if (HeroInput.GetActionDown(MimAction.Jump, thisHero)) {
					if (raisedSpikedClub == null || !raisedSpikedClub.clubIsUp) {
						if(!isStealthed) {
							stealthComponent.Unstealth();
						}
						feetDust.enableEmission = false;
						float force = 0f;
						// Jump force is 387.5 with the shield raised or the flamethrower in use,
						// 581.25 during the stealth-kill zoom, and 775 otherwise.
						if(shield.IsRaised() || isUsingFlamethrower) {
							force = 50f*7.75f;
						} else if(ui.cameraContainer.stealthKillZoom.zoomingIn) {
							force = 50f*11.625f;
						} else {
							force = 50f*15.5f;
						}
						// Vertical velocity is cleared before the impulse, so each jump gives the
						// same lift whether the hero was falling or rising.
						Vector2 v = thisRigidbody2D.velocity;
						v.y = 0;
						thisRigidbody2D.velocity = v;
						// With a flamethrower equipped but not firing, horizontal velocity is
						// cleared as well.
						if(!isUsingFlamethrower && inventory.equippedItem.GetComponent<Flamethrower>() != null) {
							Vector2 v2 = thisRigidbody2D.velocity;
							v2.x = 0;
							thisRigidbody2D.velocity = v2;
						}
						thisRigidbody2D.AddForce(new Vector2(0f, force));
						stats.jumps++;
						// Stealthed jumps always spin. Otherwise a spin needs no spin in progress,
						// the shield down, and no flamethrower or flag banner equipped. The roll
						// passes at 45% with that weapon and 33.3% otherwise.
						float spinOdds = inventory.equippedItem.GetComponent<MrBiggunsWeapon>() != null ? 0.45f : 0.333f;
						if((isStealthed || (!GetComponent<HeroIsSpinning>().enabled
							&& !shield.IsRaised()
							&& UnityEngine.Random.Range(0f, 1f) <= spinOdds
							&& inventory.equippedItem.GetComponent<Flamethrower>() == null
							&& inventory.equippedItem.GetComponent<FlagBanner>() == null))) {
							Spin();
						}
						DoJumpEffects(true);
					}
				}
				// The wheel counts as open while its object is visible and not hiding, unless a
				// flag banner is held.
				bool open = ui.weaponWheel.wheelObjectRectTransform.gameObject.activeSelf && !ui.weaponWheel.hiding && !(inventory.equippedItem.gameObject.CompareTag("FlagBanner"));
				// Filters by the given layer mask and fills interactiveColliders; only the first
				// result decides the prompt and the action.
				int overlaps = Physics2D.OverlapPointNonAlloc(new Vector2(transform.position.x, transform.position.y), interactiveColliders, 8388608);
				if(open || overlaps > 0) {
					// For 0.5 seconds after a waypoint trip, prompts stay hidden and presses are
					// ignored.
					if(Time.time - thisHero.timeFinishedWaypointing >= 0.5f) {
						TreasureChest chest = null;
						if(HeroInput.GetActionDown(MimAction.Interact, thisHero)) {
							// With the wheel open, Interact toggles between normal and edit mode
							// instead of using the object underfoot.
							if(open) {
								if(ui.weaponWheel.mode == WeaponWheelMode.Normal) {
									ui.weaponWheel.ActivateEditMode();
								} else if(ui.weaponWheel.mode == WeaponWheelMode.Edit) {
									ui.weaponWheel.ExitEditMode();
								}
							} else {
								switch(interactiveColliders[0].gameObject.tag) {
								case "Shrine":
									shrine = interactiveColliders[0].gameObject.GetComponent<Shrine>();
									if(!shrine.hasBeenActivated) {
										shrine.Activate(this);
									}
									break;
								case "DeadHero":
									// The revive collider sits on a child of the dead hero, so the
									// Hero is read from its parent. Reviving starts only if that
									// hero's revive bar is not already showing.
									Hero heroToRevive = interactiveColliders[0].gameObject.transform.parent.gameObject.GetComponent<Hero>();
									if(!heroToRevive.reviveBar.gameObject.activeSelf) {
										revivingAHero.BeginRevivingHero(heroToRevive);
									}
									break;
								case "LevelUpStatue":
									levelUpStatue = interactiveColliders[0].gameObject.GetComponent<LevelUpStatue>();
									if(!levelUpStatue.isBusy) {
										vibrator.AddVibration(0.4f, 0.1f);
										// Without a soul group the statue refuses with a shake and
										// the key-required sound.
										if(thisHero.soulGroups.Count > 0) {
											levelUpStatue.StartSequence(thisHero);
										} else {
											ShakeScreen();
											ui.vm.PlaySoundEffect(keyRequiredSound);
										}
									}
									break;
								case "PixelKittenBasket":
									// Kitten sacrifice is only allowed in the standard game.
									if(ChallengeManager.Get().currentChallenge.type != ChallengeType.StandardGame) {
										ShakeScreen();
										ui.vm.PlaySoundEffect(keyRequiredSound);
									} else {
										stealthComponent.Unstealth();
										PixelKittenBasket basket = interactiveColliders[0].gameObject.GetComponent<PixelKittenBasket>();
										basket.SacrificeAKitten();
									}
									break;
								case "ButtonsController":
									stealthComponent.Unstealth();
									ControllerSetup controllerSetup = interactiveColliders[0].gameObject.GetComponent<ControllerSetup>();
									controllerSetup.Begin(thisHero);
									break;
								case "VsyncTerminal":
									vibrator.AddVibration(0.4f, 0.1f);
									interactiveColliders[0].gameObject.GetComponent<VsyncTerminal>().ToggleVsync();
									break;
								case "CageUnlockTrigger":
									vibrator.AddVibration(0.4f, 0.1f);
									// Opening the cage costs one key, and the collectable count is
									// refreshed right after.
									if(smallKeys != 0) {
										smallKeys--;
										stealthComponent.Unstealth();
										UpdateCollectablesText();
										QuestGiver qg = interactiveColliders[0].gameObject.transform.parent.GetComponent<QuestGiver>();
										qg.EscapeFromCage();
									} else {
										ui.vm.PlaySoundEffect(keyRequiredSound);
										ShakeScreen();
									}
									break;
								case "FinaleTrigger":
									stealthComponent.Unstealth();
									// The finale collider is disabled before starting the scene,
									// so it can only be triggered once.
									interactiveColliders[0].gameObject.GetComponent<BoxCollider2D>().enabled = false;
									GameObject.FindWithTag("FinaleCC").GetComponent<FinaleCC>().StartScene(thisHero);
									break;
								case "MrBigguns":
									stealthComponent.Unstealth();
									interactiveColliders[0].gameObject.GetComponent<GoGetLaxativeFromTownCCTrigger>().Engage(thisHero);
									break;
								case "ElevatorButtonPanel":
									vibrator.AddVibration(0.4f, 0.1f);
									ElevatorButtonPanel ebp = interactiveColliders[0].gameObject.GetComponent<ElevatorButtonPanel>();
									ebp.Activate(thisHero);
									break;
								case "LevelUpVial":
									levelUpVial = interactiveColliders[0].gameObject.GetComponent<LevelUpVial>();
									// A vial is only used while idle; each colour can be banned by
									// a final punishment, which refuses with a floating message.
									if(levelUpVial.state == LevelUpVialState.Idle) {
										bool canConsume = true;
										switch(levelUpVial.vialType) {
										case LevelUpVialType.MaxHealth:
											if(ui.punisher.finalPunishments.NoRedLevelUpVials()) {
												canConsume = false;
												ui.vm.PlaySoundEffect(keyRequiredSound);
												ShakeScreen();
												FloatingText.CreateFloatingText(transform.position, "No red vials allowed!", Color.white, FloatingText.PotionConsumptionFontSize, thisHero);
											}
											break;
										case LevelUpVialType.AttackPower:
											if(ui.punisher.finalPunishments.NoGreenLevelUpVials()) {
												canConsume = false;
												ui.vm.PlaySoundEffect(keyRequiredSound);
												ShakeScreen();
												FloatingText.CreateFloatingText(transform.position, "No green vials allowed!", Color.white, FloatingText.PotionConsumptionFontSize, thisHero);
											}
											break;
										case LevelUpVialType.Mystery:
											if(ui.punisher.finalPunishments.NoPurpleLevelUpVials()) {
												canConsume = false;
												ui.vm.PlaySoundEffect(keyRequiredSound);
												ShakeScreen();
												FloatingText.CreateFloatingText(transform.position, "No purple vials allowed!", Color.white, FloatingText.PotionConsumptionFontSize, thisHero);
											}
											break;
										}
										if(canConsume) {
											stealthComponent.Unstealth();
											levelUpVial.Consume(thisHero);
										}
									}
									break;
								case "Conversation":
									// Ignored while a conversation is already set, and in the
									// frame the menu slid down.
									if(currentConversation == null && ui.massiveGui.slideDownFrameNumber != Time.frameCount) {
										Conversation conversation = interactiveColliders[0].gameObject.GetComponent<Conversation>();
										conversation.hero = thisHero;
										// In that one room type currentConversation is not set, so
										// CanDoStuff does not freeze the heroes for it.
										if(levelCreator.currentLevelContainer.GetComponent<LevelCreatorRoom>().prefab != LevelCreatorRoomPrefab.AttackOfTheZaeries) {
											currentConversation = conversation;
										}
										stealthComponent.Unstealth();
										switch(interactiveColliders[0].gameObject.name) {
										case "Conversation Merchant":
											Merchant newMerchant;
											newMerchant = (Merchant)interactiveColliders[0].transform.parent.GetComponent(typeof(Merchant));
											newMerchant.hero = thisHero;
											break;
										case "Conversation Wizard":
											LilWizard lilwiz = (LilWizard)interactiveColliders[0].transform.parent.GetComponent(typeof(LilWizard));
											lilwiz.PrepForSmallTalk();
											break;
										case "Conversation CatLady":
											CatLady catLady = (CatLady)interactiveColliders[0].transform.parent.GetComponent(typeof(CatLady));
											catLady.PrepConvo();
											break;
										case "Conversation RhinoCat":
											RhinoCat rhinoCat = (RhinoCat)interactiveColliders[0].transform.parent.GetComponent(typeof(RhinoCat));
											// With the laxative in hand, a cutscene starts and
											// Update returns early, skipping the conversation
											// start below.
											if(ui.homeTownManager.heroHasLaxativeForBigguns) {
												rhinoCat.conversation.GetComponent<CircleCollider2D>().enabled = false;
												rhinoCat.giveLaxativeToBiggunsCC.StartScene(thisHero);
												return;
											}
											rhinoCat.PrepareConversation(true);
											break;
										case "Conversation OldMan1":
											OldMan1 oldMan1 = (OldMan1)interactiveColliders[0].transform.parent.GetComponent(typeof(OldMan1));
											oldMan1.hasIntroducedHimself = true;
											oldMan1.PrepareConversation(true);
											break;
										case "Conversation ChallengeKeeper":
											ChallengeKeeper challengeKeeper = (ChallengeKeeper)interactiveColliders[0].transform.parent.GetComponent(typeof(ChallengeKeeper));
											challengeKeeper.PrepareConversation(thisHero);
											break;
										case "Conversation Audiophile":
											Audiophile audiophile = (Audiophile)interactiveColliders[0].transform.parent.GetComponent(typeof(Audiophile));
											audiophile.PrepareConversation();
											break;
										case "Conversation QuestGiverApparition":
											break;
										case "Conversation QuestGiver":
											QuestGiver questGiver = (QuestGiver)interactiveColliders[0].transform.parent.GetComponent(typeof(QuestGiver));
											// This quest giver variant ends the conversation at
											// once, starts its own scene and returns early.
											if(questGiver.GetComponent<LadyTMournsBiggunsCC>() != null) {
												currentConversation.isImportant = false;
												currentConversation.CheckForImportance();
												currentConversation = null;
												questGiver.GetComponent<LadyTMournsBiggunsCC>().StartScene(thisHero);
												return;
											}
											// Holding a flag sets up the flag turn-in talk.
											// Otherwise the quest giver introduces herself once
											// rooms created plus rooms cleared in the previous
											// game exceed 2 (for example 2 + 1 = 3), and heals on
											// later visits.
											if(inventory.equippedItem.GetComponent<FlagBanner>() != null) {
												questGiver.PrepForFlagTurnIn();
											} else {
												if(!questGiver.hasIntroducedHerself && levelCreator.roomsCreated.Count + levelCreator.roomsClearedInPreviousGame > 2) {
													questGiver.hasIntroducedHerself = true;
												}
												FlagBanner flag = inventory.equippedItem.GetComponent<FlagBanner>();
												//Brand new flags that have not yet been turned in
												if(flag != null && !flag.hasBeenTurnedIn) {
													flag.hasBeenTurnedIn = true;
												} else if(questGiver.hasIntroducedHerself) {
													questGiver.PrepForHealing();
												} else {
													questGiver.PrepForIntroduction();
												}
											}
											break;
										}
										conversation.enabled = true;
										//Flip each hero to face the speaker
										for(int i = 0; i < ui.gameInfo.heroes.Count; i++) {
											Hero h = ui.gameInfo.heroes[i];
											h.objectIsFlipping.FlipTowardsX(interactiveColliders[0].transform.position.x);
										}
										conversation.Advance();
									}
									break;
								// A closed chest opens unless a boss or elite still locks it. An
								// open chest hands over its loot; if the loot is gone, the
								// interaction closes the chest.
								case "TreasureChest":
									chest = interactiveColliders[0].gameObject.GetComponent<TreasureChest>();
									if(chest.state == TreasureChestState.Closed) {
										vibrator.AddVibration(0.4f, 0.1f);
										if(chest.lockedByBoss || chest.lockedByElite) {
											ui.vm.PlaySoundEffect(keyRequiredSound);
											ShakeScreen();
										} else {
											stealthComponent.Unstealth();
											chest.Open();
										}
									} else if(chest.state == TreasureChestState.Open) {
										vibrator.AddVibration(0.4f, 0.1f);
										stealthComponent.Unstealth();
										if(chest.loot != null) {
											bool lootIsAnUpgrade = ui.treasureChestPopUp.lootIsAnUpgrade;
											// Auto-equip stays on only when the setting is on, the
											// loot is not a consumable, and the loot is not a
											// weapon of a different tag than the one equipped.
											if(chest.loot.GetComponent<Consumable>() != null || (lootIsAnUpgrade && chest.loot.GetComponent<Weapon2>() != null && !chest.loot.CompareTag(inventory.equippedItem.gameObject.tag)) || !AutoEquipBetterLoot()) {
												lootIsAnUpgrade = false;
											}
											TreasureChest.InitLootForHero(chest, chest.loot, thisHero, lootIsAnUpgrade);
											// Clearing the loot means the next Interact on this
											// chest takes the close path.
											chest.loot = null;
											if(chest.unbossedGlow.gameObject.activeSelf) {
												FadeOutSpriteRenderer uGlow = chest.unbossedGlow.gameObject.AddComponent<FadeOutSpriteRenderer>();
												uGlow.duration = 1.5f;
											}
											stats.itemsGainedFromChests++;
											chest.Close();
										} else {
											chest.Close();
										}
									}
									break;
								case "Waypoint":
									// Needs both waypoints linked and the level creator idle.
									if(ui.waypointManager.waypointA != null && ui.waypointManager.waypointB != null && levelCreator.state == LevelCreatorState.Idle) {
										Waypoint waypoint = interactiveColliders[0].gameObject.GetComponent<Waypoint>();

										if(ui.gameInfo.heroes.Count < 2) {
											// The level creator is set to enable the room behind
											// the other waypoint. The overlay shows after the
											// swirl, and SwitchLevel runs after overlay duration
											// plus creation delay plus swirl. These are string
											// Invokes, so renaming those methods breaks them.
											levelCreator.state = LevelCreatorState.CreatingLevel;
											//The level creator and each hero gets a reference to the waypoint the hero is entering.
											if(ui.waypointManager.waypointA == waypoint) {
												levelCreator.containerToEnable = ui.waypointManager.roomB.gameObject;
												levelCreator.waypointHeroIsEntering = ui.waypointManager.waypointB;
											} else {
												levelCreator.containerToEnable = ui.waypointManager.roomA.gameObject;
												levelCreator.waypointHeroIsEntering = ui.waypointManager.waypointA;
											}
											soulPassagePoint = levelCreator.waypointHeroIsEntering.gameObject;
											levelCreator.passageHeroIsEntering = null;
											Invoke ("ShowBigBlackOverlay", Waypoint.swirlDuration);
											Invoke ("SwitchLevel", BigBlackScreenOverlay.duration + LevelCreator.creationDelay + Waypoint.swirlDuration);
											HeroIsWaypointing hw = (HeroIsWaypointing)GetComponent(typeof(HeroIsWaypointing));
											hw.isDeparting = true;
											hw.enabled = true;
											ui.vm.PlaySoundEffect(waypoint.departureSound);
										} else if(ui.gameInfo.heroes.Count > 1) {
											//Make sure all heroes are standing within the bounds of the waypoint
											bool anyPlayerOutsideWaypointBounds = true;
											for(int i = 0; i < ui.gameInfo.heroes.Count; i++) {
												Hero h = ui.gameInfo.heroes[i];
												BoxCollider2D wpCollider = (BoxCollider2D)waypoint.GetComponent(typeof(BoxCollider2D));
												if(!h.isWaypointing && wpCollider.bounds.Contains(h.transform.position)) {
													continue;
												} else {
													anyPlayerOutsideWaypointBounds = false;
													break;
												}
											}
											if(anyPlayerOutsideWaypointBounds) {
												levelCreator.state = LevelCreatorState.CreatingLevel;
												//The level creator and each hero gets a reference to the waypoint the hero is entering.
												if(ui.waypointManager.waypointA == waypoint) {
													levelCreator.containerToEnable = ui.waypointManager.roomB.gameObject;
													levelCreator.waypointHeroIsEntering = ui.waypointManager.waypointB;
												} else {
													levelCreator.containerToEnable = ui.waypointManager.roomA.gameObject;
													levelCreator.waypointHeroIsEntering = ui.waypointManager.waypointA;
												}
												// Each co-op hero gets the same destination point,
												// and each hero's waypointing component is started.
												for(int i = 0; i < ui.gameInfo.heroes.Count; i++) {
													Hero h = ui.gameInfo.heroes[i];
													h.soulPassagePoint = levelCreator.waypointHeroIsEntering.gameObject;
												}
												levelCreator.passageHeroIsEntering = null;
												Invoke ("ShowBigBlackOverlay", Waypoint.swirlDuration);
												Invoke ("SwitchLevel", BigBlackScreenOverlay.duration + LevelCreator.creationDelay + Waypoint.swirlDuration);
												for(int i = 0; i < ui.gameInfo.heroes.Count; i++) {
													Hero h = ui.gameInfo.heroes[i];
													HeroIsWaypointing hw = (HeroIsWaypointing)h.GetComponent(typeof(HeroIsWaypointing));
													hw.isDeparting = true;
													hw.enabled = true;
												}
												ui.vm.PlaySoundEffect(waypoint.departureSound);
											} else {
												ShakeScreen();
												ui.vm.PlaySoundEffect(keyRequiredSound);
											}
										}
									}
									break;
								case "LockedBlock":
									UnlockLockedBlock (interactiveColliders [0].gameObject.GetComponent<LockedBlockTrigger>());
									break;
								case "FlagBanner":
									// Only a flag whose parent sits on layer 12 can be picked up;
									// a raised shield is lowered first, including the mobile
									// shield toggle.
									if(interactiveColliders[0].transform.parent.gameObject.layer == 12) {
										stealthComponent.Unstealth();
										//Lower the shield if it was raised
										if(shield.IsRaised()) {
											if(mobileButtonArea != null) {
												mobileButtonArea.shield = false;
											}
											shield.LowerShield(true);
										}
										FlagBanner newFlag = interactiveColliders[0].transform.parent.gameObject.GetComponent<FlagBanner>();
										inventory.AddItemToInventory(newFlag);
										inventory.Equip(newFlag.gameObject, true);
										vibrator.AddVibration(0.4f, 0.1f);
									}
									break;
								}
							}
						} else {
							// No press this frame, so only the prompt text is built.
							string prompt = null;
							bool shouldUseKeyboardPrompt = false;
							// Keyboard and touch players get a text prefix. On the touch layout
							// the prefix is empty; otherwise it shows the interact binding's name
							// in yellow brackets.
							if(ui.gameInfo.PlayerInputTypes[player.number-1] == LocalCoopSetupInputType.Keyboard || mobileInputType == MobileInputType.Touch) {
								shouldUseKeyboardPrompt = true;
							}
							if(shouldUseKeyboardPrompt) {
								if(mobileButtonArea != null) {
									prompt = "";
								} else {
									prompt = "<color=#ffd800>[" + input.interact.GetDisplayName(this) + "]</color> ";
								}
								if(interactionText.controllerButton.gameObject.activeSelf) { interactionText.controllerButton.gameObject.SetActive(false); }
								if(ui.newCanvas.singleplayerInteractionButtonImage.gameObject.activeSelf) {
									ui.newCanvas.singleplayerInteractionButtonImage.gameObject.SetActive(false);
								}
							} else {
								// Controller players get six spaces of padding, and a button image
								// whose material is looked up from "P" plus player number plus the
								// binding name.
								prompt = "      ";
								if(!interactionText.controllerButton.gameObject.activeSelf || !interactionText.gameObject.activeSelf) {
									interactionText.controllerButton.material = HeroInput.GetButtonMaterialFromButtonName("P"+player.number + " " + input.interact.GetDisplayName(thisHero), thisHero);
									interactionText.controllerButton.gameObject.SetActive(true);
								}
							}
							// Default canvas label; most cases below replace it.
							interactionText.canvasText.text = "Interact";
							if(open) {
								if(ui.weaponWheel.mode == WeaponWheelMode.Normal) {
									EquipmentAttributes ea = inventory.equippedItem.GetComponent<EquipmentAttributes>();
									int rarityInt = (ea != null) ? ea.rarity : 1;
									string yours = inventory.equippedItem.GetComponent<MrBiggunsWeapon>() != null ? "" : "your ";
									interactionText.GetComponent<GUIText>().text = prompt + "Assign " + yours + "<color=" + EquipmentAttributes.GetRarityHexColorFromInt(rarityInt) + ">" + inventory.equippedItem.GetItemName() + "</color> to a new slot...";
									interactionText.canvasText.text = "Assign Item to Slot...";
									interactionText.gameObject.SetActive(true);
									// In single player, the same text is copied into the
									// single-player interaction box; the pattern repeats in the
									// cases below.
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
								} else if(ui.weaponWheel.mode == WeaponWheelMode.Edit) {
									interactionText.GetComponent<GUIText>().text = prompt + "Finish editing slot assignment";
									interactionText.canvasText.text = "Finish Editing";
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
								}
							} else {
								switch(interactiveColliders[0].gameObject.tag) {
								case "Shrine":
									shrine = interactiveColliders[0].gameObject.GetComponent<Shrine>();
									interactionText.GetComponent<GUIText>().text = prompt + "Activate " + shrine.currentStone.shrineName;
									interactionText.canvasText.text = "Activate Shrine";
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
									// The shrine pop-up is refilled every frame the hero stands on
									// the shrine.
									ui.shrinePopUp.shrine = shrine;
									ui.shrinePopUp.SetText(shrine.currentStone.shrineName, shrine.currentStone.fontColor, 0, shrine.currentStone.description, shrine.gameObject, thisHero);
									break;
								case "LevelUpStatue":
									levelUpStatue = interactiveColliders[0].gameObject.GetComponent<LevelUpStatue>();
									if(!levelUpStatue.isBusy) {
										interactionText.GetComponent<GUIText>().text = prompt + ((soulGroups.Count > 0)?"Activate statue":"(Soul group required)");
										interactionText.canvasText.text = (soulGroups.Count > 0)?"Activate Statue":"(Soul Group Required)";
										interactionText.gameObject.SetActive(true);
										if(ui.gameInfo.heroes.Count == 1) {
											ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
											ui.newCanvas.singleplayerInteractionBox.SetActive(true);
										}
									}
									break;
								case "DeadHero":
									Hero heroToRevive = interactiveColliders[0].gameObject.transform.parent.gameObject.GetComponent<Hero>();
									// While another hero's revive is in progress, the prompt is
									// hidden.
									if(heroToRevive.reviveBar.gameObject.activeSelf) {
										interactionText.gameObject.SetActive(false);
									} else {
										interactionText.GetComponent<GUIText>().text = prompt + "Revive (press and hold)";
										interactionText.canvasText.text = "Revive";
										interactionText.gameObject.SetActive(true);
									}
									break;
								case "PixelKittenBasket":
									if(ChallengeManager.Get().currentChallenge.type != ChallengeType.StandardGame) {
										// Without the input prefix, because the action is refused.
										interactionText.GetComponent<GUIText>().text = "(Can't sacrifice with challenge active)";
										interactionText.canvasText.text = "(Can't Sacrifice)";
									} else {
										interactionText.GetComponent<GUIText>().text = prompt + "Sacrifice a kitten";
										interactionText.canvasText.text = "Sacrifice a Kitten";
									}
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
									break;
								case "ButtonsController":
									string controllerStyleString = null;
									// The gamepad style shown depends only on the collider
									// object's name.
									if(interactiveColliders[0].gameObject.name == "XboxButtonsController") {
										controllerStyleString = "\"ABXY\"";
									} else {
										controllerStyleString = "\"Shapes\"";
									}
									interactionText.GetComponent<GUIText>().text = prompt + "Initialise " + controllerStyleString + " gamepad";
									interactionText.gameObject.SetActive(true);
									break;
								case "VsyncTerminal":
									// Reads the stored VSync setting, so the prompt offers the
									// opposite state.
									if(PlayerPrefs.GetInt("EnableVsync") == 1) {
										interactionText.GetComponent<GUIText>().text = prompt + "Disable VSync";
									} else {
										interactionText.GetComponent<GUIText>().text = prompt + "Enable VSync";
									}
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
									break;
								case "CageUnlockTrigger":
									if(smallKeys != 0) {
										interactionText.GetComponent<GUIText>().text = prompt + "Unlock";
										interactionText.canvasText.text = "Unlock";
									} else {
										interactionText.GetComponent<GUIText>().text = prompt + "(Key required to unlock)";
										interactionText.canvasText.text = "(Key Required)";
									}
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
									break;
								case "FinaleTrigger":
									interactionText.GetComponent<GUIText>().text = prompt + "Investigate";
									interactionText.canvasText.text = "Investigate";
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
									break;
								case "MrBigguns":
									interactionText.GetComponent<GUIText>().text = prompt + "Investigate";
									interactionText.canvasText.text = "Investigate";
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
									break;
								case "ElevatorButtonPanel":
									interactionText.GetComponent<GUIText>().text = prompt + "Push the button";
									interactionText.canvasText.text = "Push the Button";
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
									break;
								case "LevelUpVial":
									levelUpVial = interactiveColliders[0].gameObject.GetComponent<LevelUpVial>();
									// A banned vial colour leaves its refusal text in the GUIText;
									// otherwise the prompt reads Consume.
									bool canConsume = true;
									switch(levelUpVial.vialType) {
									case LevelUpVialType.MaxHealth:
										if(ui.punisher.finalPunishments.NoRedLevelUpVials()) {
											canConsume = false;
											interactionText.GetComponent<GUIText>().text = prompt + "(Red vials not allowed)";
										}
										break;
									case LevelUpVialType.AttackPower:
										if(ui.punisher.finalPunishments.NoGreenLevelUpVials()) {
											canConsume = false;
											interactionText.GetComponent<GUIText>().text = prompt + "(Green vials not allowed)";
										}
										break;
									case LevelUpVialType.Mystery:
										if(ui.punisher.finalPunishments.NoPurpleLevelUpVials()) {
											canConsume = false;
											interactionText.GetComponent<GUIText>().text = prompt + "(Purple vials not allowed)";
										}
										break;
									}
									if(canConsume) {
										interactionText.GetComponent<GUIText>().text = prompt + "Consume";
										interactionText.canvasText.text = "Consume";
									}
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
									break;
								case "Conversation":
									if(interactiveColliders[0].gameObject.name == "Conversation RhinoCat") {
										if(ui.homeTownManager.heroHasLaxativeForBigguns) {
											interactionText.GetComponent<GUIText>().text = prompt + "Administer laxative";
											interactionText.canvasText.text = "Give Laxative";
										} else {
											interactionText.GetComponent<GUIText>().text = prompt + "Talk to Mr Bigguns";
											interactionText.canvasText.text = "Talk";
										}
									} else {
										NPC npc = (NPC)interactiveColliders[0].transform.parent.GetComponent(typeof(NPC));
										interactionText.GetComponent<GUIText>().text = prompt + "Talk to " + npc.npcName;
										interactionText.canvasText.text = "Talk";
									}
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
									break;
								case "TreasureChest":
									chest = interactiveColliders[0].gameObject.GetComponent<TreasureChest>();
									// Boss lock is reported before elite lock when both are set.
									switch(chest.state) {
									case TreasureChestState.Closed:
										if(chest.lockedByBoss) {
											interactionText.GetComponent<GUIText>().text = prompt + "(Defeat boss to open)";
											interactionText.canvasText.text = "(Defeat Boss to Open)";
										} else if(chest.lockedByElite) {
											interactionText.GetComponent<GUIText>().text = prompt + "(Defeat elite to open)";
											interactionText.canvasText.text = "(Defeat Elite to Open)";
										} else {
											interactionText.GetComponent<GUIText>().text = prompt +  "Open";
											interactionText.canvasText.text = "Open";
										}
										interactionText.gameObject.SetActive(true);
										if(ui.gameInfo.heroes.Count == 1) {
											ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
											ui.newCanvas.singleplayerInteractionBox.SetActive(true);
										}
										break;
									case TreasureChestState.Open:
										if(chest.loot != null) {
											ui.treasureChestPopUp.chest = chest;
											string lootName = null;
											EquipmentAttributes ea = chest.loot.GetComponent<EquipmentAttributes>();
											bool lootIsAnUpgrade = false;
											if(ea != null) {
												// SetText both fills the pop-up and returns whether
												// the loot counts as an upgrade.
												lootIsAnUpgrade = ui.treasureChestPopUp.SetText(ea.equipmentName, ea.GetRarityColorColor(), ea.rarity, ea.condensedDescription, ea.gameObject, thisHero);
												lootName = ea.equipmentName;
											} else {
												Consumable cons = chest.loot.GetComponent<Consumable>();
												lootIsAnUpgrade = ui.treasureChestPopUp.SetText(chest.loot.name, Color.white, 0, (cons != null) ? cons.description : null, chest.loot, thisHero);
												lootName = chest.loot.name;
											}
											// The label reads Equip only under the same rule the
											// Interact branch uses to auto-equip; otherwise it
											// reads Take.
											bool equippingLootMakesSense = lootIsAnUpgrade && AutoEquipBetterLoot();
											if(equippingLootMakesSense && chest.loot.GetComponent<Weapon2>() != null && !chest.loot.gameObject.CompareTag(inventory.equippedItem.gameObject.tag)) {
												equippingLootMakesSense = false;
											}
											interactionText.GetComponent<GUIText>().text = prompt + (equippingLootMakesSense ? "Equip " : "Take ") + lootName;
											interactionText.canvasText.text = equippingLootMakesSense ? "Equip Loot" : "Take Loot";
										} else {
											interactionText.GetComponent<GUIText>().text = prompt + "Close";
											interactionText.canvasText.text = "Close";
										}
										interactionText.gameObject.SetActive(true);
										if(ui.gameInfo.heroes.Count == 1) {
											ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
											ui.newCanvas.singleplayerInteractionBox.SetActive(true);
										}
										break;
									// Other chest states show no prompt.
									default:
										interactionText.gameObject.SetActive(false);
										if(ui.gameInfo.heroes.Count == 1) {
											ui.newCanvas.singleplayerInteractionBox.SetActive(false);
										}
										break;
									}
									break;
								case "Door":
									// Doors only offer a prompt while the level creator is idle.
									if(levelCreator.state == LevelCreatorState.Idle) {
										interactionText.GetComponent<GUIText>().text = prompt + "Open";
										interactionText.canvasText.text = "Open";
										interactionText.gameObject.SetActive(true);
										if(ui.gameInfo.heroes.Count == 1) {
											ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
											ui.newCanvas.singleplayerInteractionBox.SetActive(true);
										}
									} else {
										interactionText.gameObject.SetActive(false);
										if(ui.gameInfo.heroes.Count == 1) {
											ui.newCanvas.singleplayerInteractionBox.SetActive(false);
										}
									}
									break;
								case "Waypoint":
									WaypointManager wpManager = ui.GetComponent<WaypointManager>();
									// The waypoint prompt needs an idle level creator, a hero not
									// already waypointing and both waypoints linked.
									if(levelCreator.state == LevelCreatorState.Idle && !isWaypointing && wpManager.waypointA != null && wpManager.waypointB != null) {
										interactionText.GetComponent<GUIText>().text = prompt + "Use waypoint";
										interactionText.canvasText.text = "Use Waypoint";
										interactionText.gameObject.SetActive(true);
										if(ui.gameInfo.heroes.Count == 1) {
											ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
											ui.newCanvas.singleplayerInteractionBox.SetActive(true);
										}
									} else {
										interactionText.gameObject.SetActive(false);
										if(ui.gameInfo.heroes.Count == 1) {
											ui.newCanvas.singleplayerInteractionBox.SetActive(false);
										}
									}
									break;
								case "LockedBlock":
									// With a key, the cage flag takes priority over Unlock.
									// Without a key, any FlagBanner in the scene changes the
									// message before falling back to the key-required text.
									if(smallKeys != 0) {
										if(ui.homeTownManager.ladyTIsCaged) {
											interactionText.GetComponent<GUIText>().text = prompt + "(Rescue Lady Tallowmere first!)";
											interactionText.canvasText.text = "(Rescue Lady Tallowmere First!)";
										} else {
											interactionText.GetComponent<GUIText>().text = prompt + "Unlock";
											interactionText.canvasText.text = "Unlock";
										}
									} else if(GameObject.FindWithTag("FlagBanner") != null) {
										interactionText.GetComponent<GUIText>().text = prompt + "(Lady Tallowmere would like her flag back)";
										interactionText.canvasText.text = "(Return Flag to Tallowmere)";
									} else {
										interactionText.GetComponent<GUIText>().text = prompt + "(Key required to unlock)";
										interactionText.canvasText.text = "(Key Required)";
									}
									interactionText.gameObject.SetActive(true);
									if(ui.gameInfo.heroes.Count == 1) {
										ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
										ui.newCanvas.singleplayerInteractionBox.SetActive(true);
									}
									break;
								case "FlagBanner":
									if(interactiveColliders[0].transform.parent.gameObject.layer == 12) {
										interactionText.GetComponent<GUIText>().text = prompt + "Pick up Lady Tallowmere's flag";
										interactionText.canvasText.text = "Pick Up";
										interactionText.gameObject.SetActive(true);
										if(ui.gameInfo.heroes.Count == 1) {
											ui.newCanvas.singleplayerInteractionText.text = interactionText.GetComponent<GUIText>().text;
											ui.newCanvas.singleplayerInteractionBox.SetActive(true);
										}
									} else {
										interactionText.gameObject.SetActive(false);
										if(ui.gameInfo.heroes.Count == 1) {
											ui.newCanvas.singleplayerInteractionBox.SetActive(false);
										}
									}
									break;
								}
							}
							// The background is resized after the text for this frame is final.
							if(interactionText != null && interactionText.gameObject.activeSelf) {
								interactionText.UpdateBackgroundWidth();
							}
						}
					} else {
						// Within the post-waypoint grace window the prompts are hidden.
						if(interactionText != null && interactionText.gameObject.activeSelf) {
							interactionText.gameObject.SetActive(false);
						}
						if(ui.gameInfo.heroes.Count == 1 && ui.newCanvas.singleplayerInteractionBox.activeSelf) {
							ui.newCanvas.singleplayerInteractionBox.SetActive(false);
						}
					}
				} else {
					// Nothing to interact with and no open wheel, so both prompts are hidden.
					if(interactionText != null && interactionText.gameObject.activeSelf) {
						interactionText.gameObject.SetActive(false);
					}
					if(ui.gameInfo.heroes.Count == 1 && ui.newCanvas.singleplayerInteractionBox.activeSelf) {
						ui.newCanvas.singleplayerInteractionBox.SetActive(false);
					}
				}
			}
		} else {
			// Paused or dead: prompts are hidden unconditionally.
			interactionText.gameObject.SetActive(false);
			if(ui.gameInfo.heroes.Count == 1) {
				ui.newCanvas.singleplayerInteractionBox.SetActive(false);
			}
		}
	}

	public void LoadNewLevel () {
		levelCreator.CreateNewLevel();
	}

	/// <summary>
	/// Called by string name from the waypoint Invoke in Update.
	/// </summary>
	public void SwitchLevel () {
		levelCreator.SwitchLevel ();
	}

	/// <summary>
	/// True only when the hero can act, the shield is raised, and the explosion is strictly on the
	/// side the hero faces. An explosion at the same x, or a zero x scale, is never blocked.
	/// </summary>
	public bool CanBlockExplosion(Vector3 explosionPosition) {
		if(CanDoStuff() && shield.IsRaised() && ((explosionPosition.x < transform.position.x && transform.localScale.x < 0) || explosionPosition.x > transform.position.x && transform.localScale.x > 0)) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Single player shakes via this hero's ScreenIsShaking component; co-op shakes only this
	/// player's HUD, indexed by player number minus one.
	/// </summary>
	public void ShakeScreen () {
		if(ui.gameInfo.heroes.Count == 1) {
			ScreenIsShaking si = (ScreenIsShaking)GetComponent(typeof(ScreenIsShaking));
			si.BeginShaking ();
		} else {
			ui.playerHudManager.huds[player.number-1].isShaking.Shake();
		}
	}

	/// <summary>
	/// Range(1, 101) yields 1 to 100, so the total crit chance is a percentage. For example, 3 + 2
	/// means a roll of 5 or less doubles the damage.
	/// </summary>
	public int GetAdjustedDamage(int d) {
		if(UnityEngine.Random.Range(1, 101) <= passives.critChance + passives.gear_critChance) {
			return d*2;
		}
		return d;
	}

	/// <summary>
	/// Waypointing heroes take no damage and the source flags are cleared. Otherwise a punishment
	/// may double the amount, and resistances subtract half of the summed element and all-resist
	/// values, rounded up, with a floor of 1. The result is then capped at a quarter of maxHealth.
	/// For example, 20 doubled to 40, with mod 12 subtracting 6, gives 34, capped to 25 when
	/// maxHealth is 100.
	/// </summary>
	public int DealDamage (int amount, ElementType elementType) {
		if(isWaypointing) {
			ResetLastHitByDamageSources();
			return 0;
		}
		if(ui.punisher.finalPunishments.EnemiesDealDoubleDamage()) {
			amount *= 2;
		}
		// Kitten sacrifice damage skips resistances and the floor of 1, but still meets the cap
		// below.
		if(elementType != ElementType.SacrificialKittens) {
			if(!ui.punisher.finalPunishments.ResistancesAreNulled()) {
				int mod = 0;
				switch(elementType) {
				case ElementType.Physical:
					mod += passives.physicalResistance + passives.gear_physicalResistance;
					break;
				case ElementType.Fire:
					mod += passives.fireResistance + passives.gear_fireResistance;
					break;
				case ElementType.Lightning:
					mod += passives.lightningResistance + passives.gear_lightningResistance;
					break;
				case ElementType.Acid:
					mod += passives.acidResistance + passives.gear_acidResistance;
					break;
				}
				mod += passives.resistAll + passives.gear_resistAll;
				amount -= Mathf.CeilToInt(mod*0.5f);
			}
			if(amount < 1) {
				amount = 1;
			}
		}

		// No single hit removes more than 25% of maxHealth, rounded, so a full-health hero
		// survives at least three hits.
		int damageCap = Mathf.RoundToInt(maxHealth * 0.25f);
		if(amount > damageCap) {
			amount = damageCap;
		}
		health -= amount;
		stats.damageTaken += amount;
		timeLastHit = Time.time;
		// Health is clamped at zero; death itself is processed in LateUpdate.
		if(health < 0) {
			health = 0;
		}
		// A killing blow reports the grenade or rocket launcher achievement when an achievement
		// backend is present and the cheat lines are hidden.
		if(health == 0) {
			if((mobileButtonArea != null && GameObject.FindWithTag("GameCenterAuthenticated") != null)
				|| (ui.steamManager != null || LocalAchievementManager.Get() != null || ThisPlatform.IsXboxOne)) {
				if(!ui.devConsole.cheatLines.gameObject.activeSelf) {
					if(hitByGrenade) {
						ui.achievementHelper.SendMessage("KilledByGrenade");
					} else if(hitByRocketLauncher) {
						ui.achievementHelper.SendMessage("KilledByRocketLauncher");
					}
				}
			}
		}
		// Screen shake runs for any hit on a living hero. The blood overlay or the co-op HUD glow
		// runs only when some damage got through.
		if(isAlive) {
			ShakeScreen ();
			if(amount > 0) {
				if(ui.gameInfo.heroes.Count == 1) {
					bloodOverlay.Enable ();
					ui.damageIndicator.Indicate();
				} else {
					ui.playerHudManager.huds[player.number-1].ShowDamageGlow();
				}
			}
		}
		if(amount > 0) {
			hitAudioSource.enabled = true;
			ui.vm.PlaySoundEffect (hitAudioSource);
		}
		// Multiplying by 1f avoids integer division. The strength is the fraction of health
		// missing, at least 0.35: health 30 of 100 gives 0.7.
		float percentile = 1f-(health/(maxHealth*1f));
		vibrator.AddVibration(Mathf.Max(0.35f, percentile), 0.15f);
		// Unstealthed heroes always flinch and flash. A stealthed hero has a 15% chance per hit to
		// be revealed and flinch.
		if(!isStealthed || UnityEngine.Random.Range(0f, 1f) <= 0.15f) {
			stealthComponent.Unstealth();
			HeroIsFlinching hf = (HeroIsFlinching)GetComponent(typeof(HeroIsFlinching));
			hf.Flinch();
			if(amount > 0) {
				outfit.spriteHitFlasher.FlashSprites();
				hair.spriteHitFlasher.FlashSprites();
				if(hat != null) {
					hat.spriteHitFlasher.FlashSprites();
				}
				skinSpriteFlasher.FlashSprites();
			}
		}
		// Shows the floating warning only while alive and before LateUpdate has started the
		// low-health warning.
		if(HealthIsLow() && !heroHealthWarning.enabled && health > 0) {
			FloatingText.CreateFloatingText(transform.position, "Low health!", Color.white, FloatingText.WarningFontSize, thisHero);
		}
		// Cleared after every hit, so a later non-explosive kill does not report an explosive
		// source.
		ResetLastHitByDamageSources();
		return amount;
	}

	public void ResetLastHitByDamageSources() {
		hitByGrenade = false;
		hitByRocketLauncher = false;
	}

	/// <summary>
	/// Disabling and re-enabling the spin component restarts its enable handling, even mid-spin.
	/// </summary>
	public void Spin() {
		HeroIsSpinning hs = (HeroIsSpinning)GetComponent(typeof(HeroIsSpinning));
		hs.enabled = false;
		hs.enabled = true;
	}

	/// <summary>
	/// An already-dead hero just stays rotated 270 degrees. On the first frame at zero health the
	/// hero is marked dead and death handling runs once. A living hero with low health starts the
	/// warning if it is not already running.
	/// </summary>
	public void LateUpdate() {
		if(health <= 0 && !isAlive) {
			Vector3 v = transform.localEulerAngles;
			v.z = 270;
			transform.localEulerAngles = v;
		} else if(health <= 0) {
			// isAlive is cleared before the scan, so this hero is not counted when checking
			// whether anyone is still alive.
			isAlive = false;
			reviveTrigger.SetActive(true);
			bool canDisplayEndScreen = true;
			for(int i = 0; i < ui.gameInfo.heroes.Count; i++) {
				Hero h = ui.gameInfo.heroes[i];
				if(h.isAlive) {
					canDisplayEndScreen = false;
					break;
				}
			}
			Vector3 v = transform.localEulerAngles;
			v.z = 270;
			transform.localEulerAngles = v;
			health = 0;
			ui.vm.PlaySoundEffect (ui.youHaveDiedSound);
			HeroIsWalking walkScript = (HeroIsWalking)GetComponent (typeof(HeroIsWalking));
			walkScript.enabled = false;
			HeroHealthWarning hhw = (HeroHealthWarning)GetComponent(typeof(HeroHealthWarning));
			hhw.enabled = false;
			ui.heroEquipmentText.SetActive(false);
			shield.LowerShield(false);
			// The shoulders component is looked up among the children and disabled for the corpse.
			Component component = transform.GetComponentInChildren(typeof(CreatureShoulders));
			CreatureShoulders cS = (CreatureShoulders)component.GetComponent(typeof(CreatureShoulders));
			cS.enabled = false;
			// When no hero is alive, the end screen shows, the death time is stored on the first
			// hero, any speech bubble is hidden, and this player's red arrow is turned off.
			if(canDisplayEndScreen) {
				if(ui.devConsole.IsOpen()) {
					ui.devConsole.HideConsole();
				}
				ui.gameInfo.heroes[0].timeDied = Time.time;
				ui.youHaveDied.Show();
				GameObject sp = GameObject.FindGameObjectWithTag("SpeechBubble");
				if(sp != null) {
					sp.gameObject.SetActive(false);
				}
				ui.redArrows[player.number-1].gameObject.SetActive(false);
			} else {
				// While other heroes live, only the revive trigger sound plays, and this hero
				// waits to be revived.
				ui.vm.PlaySoundEffect (reviveTrigger.GetComponent<AudioSource>());
			}
		} else if(HealthIsLow() && !heroHealthWarning.enabled) {
			heroHealthWarning.Warn();
		}
	}

	/// <summary>
	/// An int compared with a float threshold; zero health also counts as low.
	/// </summary>
	public bool HealthIsLow() {
		return health <= maxHealth*healthWarningThreshold ? true : false;
	}

	/// <summary>
	/// Only the key count is shown in the collectables text.
	/// </summary>
	public void UpdateCollectablesText () {
		ui.collectablesText.GetComponent<GUIText> ().text = smallKeys.ToString ();
		ui.collectablesText.UpdateSizes ();
	}
	
	/// <summary>
	/// Called by string name from the waypoint Invoke in Update.
	/// </summary>
	public void ShowBigBlackOverlay () {
		ui.bigBlackScreenOverlay.ShowOverlay();
	}
	
	/// <summary>
	/// A conversation held by any hero blocks every hero. So do death, pause, flinch, stun,
	/// waypointing, vial drinking, a cutscene, the dev console, reviving and a feeler's pull. The
	/// big menu blocks unless it is sliding down.
	/// </summary>
	public bool CanDoStuff () {
		bool isConversing = false;
		for(int i = 0; i < ui.gameInfo.heroes.Count; i++) {
			Hero h = ui.gameInfo.heroes[i];
			if(h.currentConversation != null) {
				isConversing = true;
				break;
			}
		}
		return isAlive && Time.timeScale > 0 && !isFlinching && !isStunned && !isConversing && !isWaypointing && drinkingVial == null && cutsceneController == null && !ui.devConsole.IsOpen() && (!ui.massiveGui.gameObject.activeSelf || ui.massiveGui.slidingDown) && !revivingAHero.enabled && feelerPullingHero == null;
	}
}
