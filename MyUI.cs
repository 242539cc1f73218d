/*
 * Holds references set in the inspector and offers a few helpers. GetUI finds the object tagged UI
 * on each call, the emit methods fire bursts from shared particle systems, and the corner GUI
 * methods toggle one object.
 */
using UnityEngine;

/// <summary>
/// The scene's central object (tag "UI"): links to the HUD, menus, managers and shared particle
/// systems that every other script reaches through hero.ui.
/// </summary>
public class MyUI : MonoBehaviour
{
	/// <summary>
	/// All fields are links filled in the inspector; none is assigned in code here, so any left
	/// empty stay null.
	/// </summary>
	public Hero hero;
	public GameInfo gameInfo;
	public PrefabMaster prefabMaster;
	public PoolManager poolManager;
	public WaypointManager waypointManager;
	public VolumeManager vm;
	public SoundHelper soundHelper;
	/// <summary>
	/// achievementHelper is held as a bare GameObject, unlike the typed component links around it.
	/// </summary>
	public GameObject achievementHelper;
	public SteamManager steamManager;
	public HomeTownManager homeTownManager;
	public Punisher punisher;
	public Tutorial tutorial;
	public Cutscene cutscene;

	public Camera aboveTheGuiCamera;
	public CameraContainer cameraContainer;
	public CombatLog combatLog;
	public DevConsole devConsole;
	public MassiveGui massiveGui;
	public WeaponWheel weaponWheel;
	public EditControls editControls;
	public HighScoresGUI highScoresGUI;
	public InputDeviceReassigner inputDeviceReassigner;
	public FontManager fontManager;
	public FontSizeHelper fontSizeHelper;
	public NewCanvas newCanvas;
	public LoadingBar loadingBar;
	public YouHaveDied youHaveDied;

	public GameObject singleplayerHUD;
	public GameObject cornerGUIs;
	public PlayerHudManager playerHudManager;
	public PlayerColumnManager playerColumnManager;
	public PlayerIndicator[] playerIndicators;
	public GameObject playerIndicatorsContainer;
	public HeroCollectablesText collectablesText;
	public HeroCollectablesInstructions heroCollectablesInstructions;
	public InteractionText interactionText;
	public GameObject heroEquipmentText;
	public HeroEquipmentTextFadeOut heroEquipmentTextFadeOut;
	public TreasureChestPopUp treasureChestPopUp;
	public ShrinePopUp shrinePopUp;
	public BigRoomText bigRoomText;
	public GameObject roomName;
	public GameObject challengeInfo;
	public GameObject savedGameLoadedOkay;
	public GameObject cutsceneBlackBars;
	public GameObject decalCounter;
	public GameObject debugRightTrigger;
	public Transform creatureHealthBars;
	public SpriteRenderer[] redArrows;

	public BigBlackScreenOverlay bigBlackScreenOverlay;
	public BloodOverlay bloodOverlay;
	public HeroBloodRadiusOverlay heroBloodRadiusOverlay;
	public DamageIndicator damageIndicator;
	public GUITexture stunOverlay;
	public GuiIconGlow coinIconGlow;
	public GuiIconGlow keyIconGlow;
	public GuiIconGlow soulIconGlow;
	public SpriteRenderer heartIconGlow;
	public LevelUpSoulExplosion levelUpSoulExplosion;

	public AudioSource editControlsCloseSound;
	public AudioSource newObjectiveSound;
	public AudioSource youHaveDiedSound;

	/// <summary>
	/// These are single scene instances; EmitBloodSplashAtPosition shows the pattern of moving one
	/// and emitting from it.
	/// </summary>
	public ParticleSystem bloodSplash;
	public ParticleSystem bloodSplashEffect;
	public ParticleSystem archerKnockbackSparks;
	public ParticleSystem bloatExplosionParticles;
	public ParticleSystem conductorGhost;
	public ParticleSystem feelerMouthParticles;
	public ParticleSystem healthPotionEffectForGui;
	public ParticleSystem iceWandBoltExplosion;
	public ParticleSystem icicleShattering;
	public ParticleSystem lightningSparksHit;
	public ParticleSystem maxHealthIncreasedSparkles;
	public ParticleSystem maxSoulsIncreasedSparkles;
	public ParticleSystem monsterRespawnSmoke;
	public ParticleSystem pinwheelSparks;
	public ParticleSystem revivalSplash;
	public ParticleSystem spikedClubExplosionParticles;

	public static MyUI GetUI()
	{
		// Searches by tag on every call with no caching. If no object is tagged UI, the
		// GetComponent call throws.
		return GameObject.FindWithTag("UI").GetComponent<MyUI>();
	}

	public void EmitBloodSplashAtPosition(Vector3 position)
	{
		// Nothing happens when the saved settings turn blood off. Otherwise the shared system is
		// moved to the spot and emits 20 particles, and the next call moves it again.
		if (SettingsManager.Global.savedSettings.allowBlood) {
			bloodSplashEffect.transform.position = position;
			bloodSplashEffect.Emit(20);
		}
	}

	public void EmitMaxHealthIncreasedSparkles()
	{
		// Emits 40 particles wherever the system already sits; it is not repositioned.
		maxHealthIncreasedSparkles.Emit(40);
	}

	public void HideCornerGUIs()
	{
		// Switches off the whole cornerGUIs object with its children; ShowCornerGUIs switches it
		// back on.
		cornerGUIs.SetActive(false);
	}

	public void ShowCornerGUIs()
	{
		cornerGUIs.SetActive(true);
	}
}
