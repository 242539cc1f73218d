/*
 * Lets the player drag the interact button, the button group and the static movement arrows to new
 * screen positions while gameplay is frozen. Enabling the component pauses time and shows three
 * draggable circles. Each frame, Update hit-tests every touch against a 100-pixel square around
 * each circle's parent anchor, or against the pause/unpause and apply strips in the middle third
 * of the screen. While paused, a drag is clamped to that button's limits and written both to
 * RectTransform anchors and to MobileButtonArea's percentages. Disabling the component stores
 * those percentages in PlayerPrefs, saves settings and resumes time.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileButtonPositionEditor : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake. MobileMovementArea reads it to tell whether the editor is open.
	/// </summary>
	public static MobileButtonPositionEditor Global;

	/// <summary>
	/// Paused means time is stopped, the circles are visible and drags move buttons. Unpaused lets
	/// the player test the layout, and only the two strips respond.
	/// </summary>
	public MobileButtonPositionEditorMode mode;

	public Image interactCircle;
	public Image groupCircle;
	public Image staticMovementCircle;
	/// <summary>
	/// Set on a touch's Began phase and kept for the rest of that drag. It is cleared, with the
	/// done sound, only when no finger is on the screen.
	/// </summary>
	public Image currentCircle;

	public GameObject interactContainer;
	public Text interactText;

	public GameObject groupContainer;

	public GameObject staticMovementContainer;

	public Hero hero;
	public MobileButtonArea mobileButtonArea;

	public RectTransform pauseUnpauseRectTransform;
	public RectTransform applyRectTransform;
	public Text pauseUnpauseText;

	public AudioSource sound;
	public AudioSource doneSound;

	void Awake()
	{
		Global = this;
	}

	public void OnEnable() // When editor begins
	{
		// Each opening of the editor starts in Paused mode with the time scale at zero.
		Pause();
	}

	public void OnDisable() // When the user exits the editor
	{
		// Here we are saving the user's buttons' positions
		PlayerPrefs.SetFloat("MobileInteractButtonVerticalPercentage", mobileButtonArea.interactButtonVerticalPercentage);
		PlayerPrefs.SetFloat("MobileButtonGroupVerticalPercentage", mobileButtonArea.buttonGroupVerticalPercentage);
		PlayerPrefs.SetFloat("MobileButtonsHorizontalPercentage", mobileButtonArea.buttonsHorizontalPercentage);
		// The three SetFloat calls must come before this save for the new percentages to persist.
		// The static movement position was already written into savedSettings during the drag, so
		// SaveSettings stores it.
		PlayerPrefsManager.SavePlayerPrefs();
		SettingsManager.Global.SaveSettings();

		// OnDisable runs however the editor closes (apply strip, cutscene or outside
		// deactivation), so time scale 1 is always restored.
		Unpause();
	}

	public void Pause()
	{
		mode = MobileButtonPositionEditorMode.Paused;

		interactCircle.gameObject.SetActive(true);
		groupCircle.gameObject.SetActive(true);
		staticMovementCircle.gameObject.SetActive(true);

		// A time scale of zero freezes gameplay while the player repositions buttons.
		TimeScaleHelper.SetTimeScale(0);
		interactText.text = "Interact";
		pauseUnpauseText.text = "Unpause & Test";

		interactContainer.SetActive(true);
		groupContainer.SetActive(true);

		hero.ui.vm.PlaySoundEffect(sound);
	}

	public void Unpause()
	{
		mode = MobileButtonPositionEditorMode.Unpaused;

		pauseUnpauseText.text = "Pause & Reposition";

		// Hiding the circles matches Update's early return in Unpaused mode, where no drag is
		// processed.
		interactContainer.SetActive(false);
		interactCircle.gameObject.SetActive(false);
		groupCircle.gameObject.SetActive(false);
		staticMovementCircle.gameObject.SetActive(false);

		mobileButtonArea.changeItemIcon.gameObject.SetActive(true);
		mobileButtonArea.inventoryIcon.gameObject.SetActive(true);

		TimeScaleHelper.SetTimeScale(1);

		hero.ui.vm.PlaySoundEffect(sound);

	}

	public void Update()
	{
		// The editor closes itself while a cutscene is playing.
		if (hero.ui.cutsceneBlackBars.activeSelf)
		{
			// Deactivating the object triggers OnDisable, which saves the layout and unpauses
			// before this return.
			gameObject.SetActive(false);
			return;
		}

		// The tutorial is ended while this editor is open.
		if (hero.ui.tutorial.enabled)
			hero.ui.tutorial.EndTutorial();


		// While paused, both containers are re-activated every frame.
		if (mode == MobileButtonPositionEditorMode.Paused)
		{
			interactContainer.SetActive(true);
			groupContainer.SetActive(true);
		}

		if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				Vector2 pos = touch.position; // Some devices report the horizontal screen space flipped.
				if (pos.x < 0)
				{
					// Worked example on a 1080-wide screen: x = -300 becomes 300, then |300 -
					// 1080| = 780.
					pos.x *= -1; pos.x = Mathf.Abs(pos.x - Screen.width);
				}

				Image i = null;

				// Get correct circle image based on touch position
				RectTransform transform = interactCircle.transform.parent.GetComponent<RectTransform>();
				// The hit box is a 100x100 pixel square centred on the parent's anchorMin scaled
				// to the screen. For example, an anchor of (0.85, 0.5) on 1920x1080 gives x
				// 1582..1682 and y 490..590.
				Rect interactCircleScreenSpace = new Rect(Screen.width * transform.anchorMin.x - (100 / 2), Screen.height * transform.anchorMin.y - (100 / 2), 100, 100);
				transform = groupCircle.transform.parent.GetComponent<RectTransform>();
				Rect groupCircleScreenSpace = new Rect(Screen.width * transform.anchorMin.x - (100 / 2), Screen.height * transform.anchorMin.y - (100 / 2), 100, 100);
				transform = staticMovementCircle.transform.parent.GetComponent<RectTransform>();
				Rect staticMovementCircleScreenSpace = new Rect(Screen.width * transform.anchorMin.x - (100 / 2), Screen.height * transform.anchorMin.y - (100 / 2), 100, 100);

				// Overlapping boxes are resolved in this order: interact first, then group, then
				// static movement.
				if (interactCircleScreenSpace.Contains(pos))
				{
					i = interactCircle;
				}
				else if (groupCircleScreenSpace.Contains(pos))
				{
					i = groupCircle;
				}
				else if (staticMovementCircleScreenSpace.Contains(pos))
				{
					i = staticMovementCircle;
				}
				else // If the user didn't touch a circle...
				{
					// Run pause/unpause if pause button is touched
					if (pos.x >= Screen.width * 0.333f &&
						pos.x <= Screen.width * 0.666f &&
						touch.phase == TouchPhase.Began &&
						pos.y >= Screen.height + pauseUnpauseRectTransform.anchoredPosition.y)
					{
						// A strip is hit by a Began touch in the middle third of the width whose y
						// is at or above Screen.height plus the button's anchoredPosition.y, so a
						// negative offset marks a band that distance below the top edge. The pause
						// strip is tested first.
						mobileButtonArea.shieldDown = false; // Need to reset this so the changeItemButton doesn't go active after unpausing
						switch (mode)
						{
						case MobileButtonPositionEditorMode.Paused:
							this.Unpause();	break;
						case MobileButtonPositionEditorMode.Unpaused:
							this.Pause(); break;
						}
					}
					// Or, run apply if apply button is touched.
					else if (pos.x >= Screen.width * 0.333f &&
						pos.x <= Screen.width * 0.666f &&
						touch.phase == TouchPhase.Began &&
						pos.y >= Screen.height + applyRectTransform.anchoredPosition.y)
					{
						// The apply strip is tested only when the pause test fails. It closes the
						// editor, and OnDisable then saves.
						mobileButtonArea.shieldDown = false; // Need to reset this so the changeItemButton doesn't go active after unpausing
						gameObject.SetActive(false);
						// Returning here skips any remaining touches this frame, because the
						// object is already inactive.
						return;
					}
				}

				// This returns from Update rather than skipping the touch, so in Unpaused mode no
				// later touch in the same frame is examined.
				if (mode == MobileButtonPositionEditorMode.Unpaused)
					return;

				if (touch.phase == TouchPhase.Began)
				{	
					// i is null when the touch missed every circle, so a stray new touch drops the
					// current drag. With several Began touches in one frame, the last one wins.
					currentCircle = i;

					if (currentCircle != null)
						hero.ui.vm.PlaySoundEffect(sound);
				}
				else if (currentCircle != null)
				{
					if (touch.phase == TouchPhase.Stationary || touch.phase == TouchPhase.Moved)
					{
						float normalizedVerticalZeroToOne = pos.y / Screen.height;
						float normalizedHorizontalZeroToOne = 0;
						// Buttons' vertical limits
						if (currentCircle == groupCircle)
						{
							// The group circle stays between 0.19 and 0.15 below the interact
							// anchor. For example, with interact at 0.7 the group's ceiling is
							// 0.55.
							if (normalizedVerticalZeroToOne < 0.19f)
								normalizedVerticalZeroToOne = 0.19f;
							else if (normalizedVerticalZeroToOne > interactContainer.transform.parent.GetComponent<RectTransform>().anchorMin.y - 0.15f)
								normalizedVerticalZeroToOne = interactContainer.transform.parent.GetComponent<RectTransform>().anchorMin.y - 0.15f;
						}
						else if (currentCircle == interactCircle)
						{
							// The interact circle stays at least 0.15 above the group anchor and
							// at most 0.82, so the two buttons keep a gap.
							if (normalizedVerticalZeroToOne > 0.82f)
								normalizedVerticalZeroToOne = 0.82f;
							else if (normalizedVerticalZeroToOne < groupContainer.GetComponent<RectTransform>().anchorMin.y + 0.15f)
								normalizedVerticalZeroToOne = groupContainer.GetComponent<RectTransform>().anchorMin.y + 0.15f;
						}
						else if (currentCircle == staticMovementCircle)
						{
							// The static arrows are limited to between 18% and 32% of the screen
							// height.
							if (normalizedVerticalZeroToOne > 0.32f)
								normalizedVerticalZeroToOne = 0.32f;
							else if (normalizedVerticalZeroToOne < 0.18f)
								normalizedVerticalZeroToOne = 0.18f;
						}

						// Buttons' horizontal limits
						if (currentCircle == staticMovementCircle)
						{
							// Only the static arrows move freely in x, within 15% to 35% of the
							// width. The interact and group circles are clamped to the narrow 0.85
							// to 0.875 band.
							normalizedHorizontalZeroToOne = pos.x / Screen.width;
							if (normalizedHorizontalZeroToOne < 0.15f)
								normalizedHorizontalZeroToOne = 0.15f;
							else if (normalizedHorizontalZeroToOne > 0.35f)
								normalizedHorizontalZeroToOne = 0.35f;
						}
						else
							normalizedHorizontalZeroToOne = Mathf.Clamp(pos.x / Screen.width, 0.85f, 0.875f);

						// Drag
						if (currentCircle == groupCircle || currentCircle == interactCircle)
						{
							// reposition container
							Vector2 containerPosition = interactContainer.transform.parent.GetComponent<RectTransform>().anchorMin;
							// Both containers receive the same horizontal anchor, so dragging
							// either the interact or the group circle moves both sideways
							// together.
							containerPosition.x = normalizedHorizontalZeroToOne;
							interactContainer.transform.parent.GetComponent<RectTransform>().anchorMin = containerPosition;
							containerPosition = interactContainer.transform.parent.GetComponent<RectTransform>().anchorMax;
							containerPosition.x = normalizedHorizontalZeroToOne;
							interactContainer.transform.parent.GetComponent<RectTransform>().anchorMax = containerPosition;
							containerPosition = groupContainer.GetComponent<RectTransform>().anchorMin;
							containerPosition.x = normalizedHorizontalZeroToOne;
							groupContainer.GetComponent<RectTransform>().anchorMin = containerPosition;
							containerPosition = groupContainer.GetComponent<RectTransform>().anchorMax;
							containerPosition.x = normalizedHorizontalZeroToOne;
							groupContainer.GetComponent<RectTransform>().anchorMax = containerPosition;

							// reposition circle
							Vector2 circlePosition = currentCircle.transform.parent.GetComponent<RectTransform>().anchorMin;
							// Only the dragged circle's vertical anchor changes, which keeps the
							// two buttons independent in height.
							circlePosition.y = normalizedVerticalZeroToOne;
							currentCircle.transform.parent.GetComponent<RectTransform>().anchorMin = circlePosition;
							circlePosition = currentCircle.transform.parent.GetComponent<RectTransform>().anchorMax;
							circlePosition.y = normalizedVerticalZeroToOne;
							currentCircle.transform.parent.GetComponent<RectTransform>().anchorMax = circlePosition;
						}
						else if (currentCircle == staticMovementCircle)
						{
							RectTransform circleTransform = currentCircle.transform.parent.GetComponent<RectTransform>();
							// Making anchorMax equal to anchorMin pins the arrows to a single
							// point. The same X and Y are written straight into savedSettings,
							// which MobileMovementArea.Start reads back.
							circleTransform.anchorMin = new Vector2(normalizedHorizontalZeroToOne, normalizedVerticalZeroToOne);
							circleTransform.anchorMax = circleTransform.anchorMin;

							// Save settings here.
							SettingsManager.Global.savedSettings.mobileStaticMovementPositionX = normalizedHorizontalZeroToOne;
							SettingsManager.Global.savedSettings.mobileStaticMovementPositionY = normalizedVerticalZeroToOne;
						}

						// Reassign the settings to what we just changed to.
						if (currentCircle == interactCircle)
						{
							// buttonsHorizontalPercentage is shared, so either circle's drag
							// overwrites it.
							mobileButtonArea.interactButtonVerticalPercentage = normalizedVerticalZeroToOne;
							mobileButtonArea.buttonsHorizontalPercentage = normalizedHorizontalZeroToOne;
						}
						else if (currentCircle == groupCircle)
						{
							mobileButtonArea.buttonGroupVerticalPercentage = normalizedVerticalZeroToOne;
							mobileButtonArea.buttonsHorizontalPercentage = normalizedHorizontalZeroToOne;
						}
					}
				}
			}
		}
		else
		{
			// Once every finger lifts, a drag in progress ends with a single done sound.
			if (currentCircle != null)
			{
				hero.ui.vm.PlaySoundEffect(doneSound);
				currentCircle = null;
			}
		}
	}
}
