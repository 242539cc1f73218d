/*
 * Start places the two button containers from saved PlayerPrefs fractions. Update then recomputes
 * every flag from Input.touches, frame by frame. It keeps last frame's attack state so it can
 * derive attackUp, and it carries the shield toggle across frames.
 */
using UnityEngine;
using UnityEngine.UI;

// The touch buttons. Each frame the touches on each button set its held, pressed (…Down) and
// released (…Up) flags, which HeroInput reads in place of keys; the death screen's two buttons
// set its choice. The shield button toggles.
public class MobileButtonArea : MonoBehaviour
{
	public MobileMovementArea movementArea;
	public MobileButtonPositionEditor mobileButtonPositionEditor;
	public float buttonRadius = 60f;

	public RectTransform interactContainer;
	public RectTransform groupContainer;
	public RectTransform interactButton;
	public RectTransform jumpButton;
	public RectTransform attackButton;
	public RectTransform shieldButton;
	public RectTransform nextItemButton;
	public RectTransform inventoryButton;
	public RectTransform wheelButton;
	public RectTransform pauseButton;
	public RectTransform confirmButton;
	public RectTransform backButton;
	public RectTransform upButton;
	public RectTransform downButton;
	public RectTransform highScoreLeftButton;
	public RectTransform highScoreRightButton;
	public RectTransform returnHomeButton;
	public RectTransform quickRestartButton;

	public Image changeItemIcon;
	public Image inventoryIcon;
	public Text pauseText;
	public Text shieldText;
	public GameObject youAcquiredAGarment;

	/// <summary>
	/// Screen fractions used as anchors; the inspector values serve only as defaults when nothing
	/// is saved.
	/// </summary>
	public float interactButtonVerticalPercentage;
	public float buttonGroupVerticalPercentage;
	public float buttonsHorizontalPercentage;
	public bool screenIsFourThree;
	public bool needToShowHowToOpenInventory = true;
	public bool needToShowHowToSwitchItems = true;

	public bool interact, interactDown, jumpDown, attack, attackDown, attackUp, shield, shieldDown, shieldUp;
	public bool nextItemDown, showInventoryDown, wheel, wheelDown, pauseDown, confirm, confirmDown, escape, escapeDown;
	/// <summary>
	/// triangleUp_Down and triangleDown_Down are the just-pressed flags of the up and down buttons.
	/// </summary>
	public bool triangleUp, triangleUp_Down, triangleDown, triangleDown_Down, highScoreLeftDown, highScoreRightDown;

	public static bool AnyTouchDown()
	{
		// Any touch in its Began phase counts, wherever it is on screen.
		foreach (Touch touch in Input.touches) {
			if (touch.phase == TouchPhase.Began) {
				return true;
			}
		}
		return false;
	}

	public void Start()
	{
		screenIsFourThree = MassiveGui.ScreenIsFourThree();
		// The layout saved by MobileButtonPositionEditor.
		interactButtonVerticalPercentage = PlayerPrefs.GetFloat("MobileInteractButtonVerticalPercentage", interactButtonVerticalPercentage);
		buttonGroupVerticalPercentage = PlayerPrefs.GetFloat("MobileButtonGroupVerticalPercentage", buttonGroupVerticalPercentage);
		buttonsHorizontalPercentage = PlayerPrefs.GetFloat("MobileButtonsHorizontalPercentage", buttonsHorizontalPercentage);
		// Min and max anchors are set equal, so each container is pinned to one point and keeps
		// its own size.
		interactContainer.anchorMin = interactContainer.anchorMax = new Vector2(buttonsHorizontalPercentage, interactButtonVerticalPercentage);
		groupContainer.anchorMin = groupContainer.anchorMax = new Vector2(buttonsHorizontalPercentage, buttonGroupVerticalPercentage);
	}

	// Hero calls this when the touch controls are not in use: the touch objects are switched off.
	public void DisableGameObjects()
	{
		movementArea.gameObject.SetActive(false);
		mobileButtonPositionEditor.gameObject.SetActive(false);
	}

	public void Update()
	{
		// Read before attack is overwritten. As a result, attackUp is true only on the first frame
		// after the attack button stops being touched.
		bool wasAttack = attack;
		interact = Touched(interactButton, false);
		interactDown = Touched(interactButton, true);
		jumpDown = Touched(jumpButton, true);
		attack = Touched(attackButton, false);
		attackDown = Touched(attackButton, true);
		attackUp = wasAttack && !attack;
		shieldDown = false;
		shieldUp = false;
		// A fresh touch flips shield. shieldDown fires when it turns on and shieldUp when it turns
		// off; both are cleared first, so each lasts one frame.
		if (Touched(shieldButton, true)) {
			shield = !shield;
			shieldDown = shield;
			shieldUp = !shield;
		}
		nextItemDown = Touched(nextItemButton, true);
		showInventoryDown = Touched(inventoryButton, true);
		wheel = Touched(wheelButton, false);
		wheelDown = Touched(wheelButton, true);
		pauseDown = Touched(pauseButton, true);
		confirm = Touched(confirmButton, false);
		confirmDown = Touched(confirmButton, true);
		escape = Touched(backButton, false);
		escapeDown = Touched(backButton, true);
		triangleUp = Touched(upButton, false);
		triangleUp_Down = Touched(upButton, true);
		triangleDown = Touched(downButton, false);
		triangleDown_Down = Touched(downButton, true);
		highScoreLeftDown = Touched(highScoreLeftButton, true);
		highScoreRightDown = Touched(highScoreRightButton, true);
		// These are written straight into the death screen through the movement area's hero, so
		// movementArea and that hero must be assigned.
		movementArea.hero.ui.youHaveDied.mobileDoReturnHome = Touched(returnHomeButton, true);
		movementArea.hero.ui.youHaveDied.mobileDoQuickRestart = Touched(quickRestartButton, true);
	}

	// A touch counts for a button when it is within buttonRadius pixels of the button's centre.
	bool Touched(RectTransform button, bool justBegan)
	{
		// Missing or inactive buttons never register, so the flags of buttons not on screen stay
		// false.
		if (button == null || !button.gameObject.activeInHierarchy) {
			return false;
		}
		foreach (Touch touch in Input.touches) {
			// With justBegan false, a touch in any phase counts, including the frame it ends.
			// Example: with buttonRadius 60, a touch 50 px from the centre registers and one 61 px
			// away does not.
			if ((!justBegan || touch.phase == TouchPhase.Began) && Vector2.Distance(touch.position, button.position) <= buttonRadius) {
				return true;
			}
		}
		return false;
	}
}
