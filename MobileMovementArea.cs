/*
 * Turns touches in the lower-left part of the screen into per-frame movingLeft and movingRight
 * flags, using the Slider or Static touch type from saved settings. Each Update resizes a
 * BoxCollider2D to the world-space region between the screen origin and half the width by three
 * quarters of the height, then tests every touch against it. Slider mode measures horizontal
 * travel from a moving reference point against thumbRollThreshold. Static mode compares the finger
 * with the static arrows' anchor. The previous frame's flags carry over when input is ambiguous,
 * and afterwards the code toggles the triangle visuals and tints the static arrows.
 */
using UnityEngine;
using UnityEngine.UI;

public class MobileMovementArea : MonoBehaviour
{
	/// <summary>
	/// Assigned in Awake as the last-awakened instance.
	/// </summary>
	public static MobileMovementArea Global;

	public Hero hero;

	public BoxCollider2D box;

	// SLIDER
	public Vector2 previousTouchPosition;

	/// <summary>
	/// Cleared at the start of each Update and rebuilt from this frame's touches. The old values
	/// become prevFrameWasMovingRight and prevFrameWasMovingLeft.
	/// </summary>
	public bool movingRight;
	public bool movingLeft;

	/// <summary>
	/// A fraction of the screen width. For example, 0.05 on a 1000-pixel screen means a 50-pixel
	/// reversal, or 25 pixels when starting from rest in Slider mode.
	/// </summary>
	public float thumbRollThreshold;
	/// <summary>
	/// Set by the first qualifying touch. The visibility switch further down runs only while it is
	/// true.
	/// </summary>
	public bool hasBeenTouched;

	public RectTransform movementTrianglesSlider;
	public RectTransform movementTrianglesStatic;

	public MobileButtonArea mobileButtonArea;

	/// <summary>
	/// Set by a Began touch that is not blocked by nextItemDown or pauseDown. It is cleared only on
	/// a frame with no touches at all.
	/// </summary>
	public bool touchBeganWasValid;

	[Header("Static Movement Colors")]
	public Color staticMovementColorIdle;
	public Color staticMovementColorActive;
	public Image staticMovementArrowLeftImage;
	public Image staticMovementArrowRightImage;

	void Awake()
	{
		Global = this;
	}

    public void Start()
	{
		hasBeenTouched = false;

		ResetMovementTrianglesAnchoredPosition();

		// The arrows are placed at the position the button editor saves, and equal anchors pin
		// them to a point.
		movementTrianglesStatic.anchorMin = SettingsManager.Global.savedSettings.MobileStaticMovementPosition;
		movementTrianglesStatic.anchorMax = movementTrianglesStatic.anchorMin;

		OnMovementTypeChanged();
	}

    public void OnMovementTypeChanged()
	{
		ActivateDesiredMovementTriangles();
	}

	public void ResetMovementTrianglesAnchoredPosition()
	{
		Vector2 previousPosition = movementTrianglesSlider.anchoredPosition;
		// The x value is in anchored pixels, so on a 1920-wide screen it is 345.6.
		previousPosition.x = Screen.width * 0.18f;
		movementTrianglesSlider.anchoredPosition = previousPosition;
	}

	public void ActivateDesiredMovementTriangles()
	{
		// This only hides the unused triangles. Showing the chosen ones is left to Update's
		// visibility switch.
		switch (SettingsManager.Global.savedSettings.mobileMovementTouchType)
		{
		case MobileMovementTouchType.Slider:
			{
				if (movementTrianglesStatic.gameObject.activeSelf)
					movementTrianglesStatic.gameObject.SetActive(false);
			}
			break;

		case MobileMovementTouchType.Static:
			{
				if (movementTrianglesSlider.gameObject.activeSelf)
					movementTrianglesSlider.gameObject.SetActive(false);
			}
			break;

		default:
			Debug.LogError(
				"Error: MobileMovementTouchType is invalid."
			);
			break;
		}
	}

	public void Update()
	{
		bool prevFrameWasMovingRight = movingRight;
		bool prevFrameWasMovingLeft = movingLeft;
		movingRight = false;
		movingLeft = false;

		// Constrain screen space to four corners.
		Vector3 screenMinInWorldSpace = Camera.main.ScreenToWorldPoint(Vector3.zero);
		Vector3 screenMaxInWorldSpace = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width * 0.5f, Screen.height * 0.75f, 0));
		transform.position = (screenMinInWorldSpace + screenMaxInWorldSpace) / 2;
		Vector2 s = box.size;
		s.x = screenMaxInWorldSpace.x - screenMinInWorldSpace.x;
		s.y = screenMaxInWorldSpace.y - screenMinInWorldSpace.y;
		box.size = s;

		bool wasMoved = false;

		if (Input.touchCount > 0)
		{
			foreach (Touch touch in Input.touches)
			{
				Vector2 pos = touch.position;

				// Some devices report the horizontal screen space flipped.
				if (pos.x < 0)
				{
					// Worked example with a width of 1000: x = -200 becomes 200, then 800.
					pos.x *= -1;pos.x = Mathf.Abs(pos.x - Screen.width);
				}

				// Touches outside the box are ignored, but they still make touchCount non-zero, so
				// touchBeganWasValid is not cleared.
				if (box.OverlapPoint(Camera.main.ScreenToWorldPoint(pos)))
				{
					Touch t = touch;
					switch (SettingsManager.Global.savedSettings.mobileMovementTouchType)
					{
					case MobileMovementTouchType.Slider:
						{
							// This value is true while nextItemDown or pauseDown is set. A Began
							// touch in that state neither starts movement nor sets hasBeenTouched,
							// while later phases always set hasBeenTouched.
							bool isNotNextItemDownNorPauseDown = mobileButtonArea.nextItemDown || mobileButtonArea.pauseDown;
							if ((t.phase == TouchPhase.Began && !isNotNextItemDownNorPauseDown) || t.phase != TouchPhase.Began)
							{
								hasBeenTouched = true;
							}

							if (t.phase == TouchPhase.Began && !isNotNextItemDownNorPauseDown)
							{
								// The reference point starts under the finger, and the slider is
								// placed there below.
								previousTouchPosition = pos;
								wasMoved = true;
								touchBeganWasValid = true;
							}

							if (touchBeganWasValid)
							{
								if (t.phase == TouchPhase.Moved)
								{
									wasMoved = true;

									// From rest, half the threshold starts movement. With a
									// threshold of 0.1 on 1920 pixels, 96 pixels of travel sets a
									// direction.
									const float centeredMovementDivisor = 0.5f;

									if (!prevFrameWasMovingRight && !prevFrameWasMovingLeft)
									{
										if (pos.x > previousTouchPosition.x && pos.x - previousTouchPosition.x >= Screen.width * thumbRollThreshold * centeredMovementDivisor)
										{
											movingRight = true;
											previousTouchPosition = pos;
										}
										else if (pos.x < previousTouchPosition.x && previousTouchPosition.x - pos.x >= Screen.width * thumbRollThreshold * centeredMovementDivisor)
										{
											movingLeft = true;
											previousTouchPosition = pos;
										}
										else
										{
											movingRight = prevFrameWasMovingRight;
											movingLeft = prevFrameWasMovingLeft;
										}
									}
									else if (prevFrameWasMovingRight)
									{
										// While already moving right, any non-leftward motion
										// keeps moving right and drags the reference along.
										// Reversing needs the full threshold measured from that
										// latest reference.
										if (pos.x >= previousTouchPosition.x)
										{
											movingRight = true;
											previousTouchPosition = pos;
										}
										else if (pos.x < previousTouchPosition.x && previousTouchPosition.x - pos.x >= Screen.width * thumbRollThreshold)
										{
											movingLeft = true;
											previousTouchPosition = pos;
										}
										else
										{
											movingRight = prevFrameWasMovingRight;
											movingLeft = prevFrameWasMovingLeft;
										}
									}
									else if (prevFrameWasMovingLeft)
									{
										// This mirrors the moving-right case: the rightward
										// reversal needs the full threshold.
										if (pos.x > previousTouchPosition.x && pos.x - previousTouchPosition.x >= Screen.width * thumbRollThreshold)
										{
											movingRight = true;
											previousTouchPosition = pos;
										}
										else if (pos.x <= previousTouchPosition.x)
										{
											movingLeft = true;
											previousTouchPosition = pos;
										}
										else
										{
											movingRight = prevFrameWasMovingRight;
											movingLeft = prevFrameWasMovingLeft;
										}
									}
								}
								else if (t.phase == TouchPhase.Stationary)
								{
									// A finger held still keeps last frame's direction.
									wasMoved = true;

									movingRight = prevFrameWasMovingRight;
									movingLeft = prevFrameWasMovingLeft;
								}

								if (t.phase == TouchPhase.Began)
								{
									// A Began touch moves the slider fully. Later phases move only
									// its x, following the reference point.
									movementTrianglesSlider.anchoredPosition = previousTouchPosition;
								}
								else
								{
									Vector2 simulatedAnchoredPosition = movementTrianglesSlider.anchoredPosition;
									simulatedAnchoredPosition.x = previousTouchPosition.x;
									movementTrianglesSlider.anchoredPosition = simulatedAnchoredPosition;
								}
							}
						}
						break;
					// Static means there is no slider attached to the movement triangles. They are simply
					// confirming the hero's facing direction
					case MobileMovementTouchType.Static:
						{
							bool isNotNextItemDownNorPauseDown = mobileButtonArea.nextItemDown || mobileButtonArea.pauseDown;
							if ((t.phase == TouchPhase.Began && !isNotNextItemDownNorPauseDown) || t.phase != TouchPhase.Began)
							{
								hasBeenTouched = true;
							}

							if (t.phase == TouchPhase.Began && !isNotNextItemDownNorPauseDown)
							{
								RectTransform transform = movementTrianglesStatic.GetComponent<RectTransform>();
								// The reference point is the static arrows' anchor in screen
								// pixels, so the direction depends on which side of the arrows the
								// finger is, with no threshold. A Began touch also sets the
								// direction immediately.
								previousTouchPosition = new Vector2(Screen.width * transform.anchorMin.x, Screen.height * transform.anchorMin.y);
								wasMoved = true;
								touchBeganWasValid = true;
							}

							if (touchBeganWasValid)
							{
								if (t.phase == TouchPhase.Moved || t.phase == TouchPhase.Began)
								{
									wasMoved = true;

									if (!prevFrameWasMovingRight && !prevFrameWasMovingLeft)
									{
										// A finger exactly on the anchor from rest gives no
										// direction.
										if (pos.x > previousTouchPosition.x)
										{
											movingRight = true;
										}
										else if (pos.x < previousTouchPosition.x)
										{
											movingLeft = true;
										}
										else
										{
											movingRight = prevFrameWasMovingRight;
											movingLeft = prevFrameWasMovingLeft;
										}
									}
									else if (prevFrameWasMovingRight)
									{
										if (pos.x >= previousTouchPosition.x)
										{
											movingRight = true;
										}
										else if (pos.x < previousTouchPosition.x)
										{
											movingLeft = true;
										}
										else
										{
											movingRight = prevFrameWasMovingRight;
											movingLeft = prevFrameWasMovingLeft;
										}
									}
									else if (prevFrameWasMovingLeft)
									{
										if (pos.x > previousTouchPosition.x)
										{
											movingRight = true;
										}
										else if (pos.x <= previousTouchPosition.x)
										{
											movingLeft = true;
										}
										else
										{
											movingRight = prevFrameWasMovingRight;
											movingLeft = prevFrameWasMovingLeft;
										}
									}
								}
								// Same thing
								else if (t.phase == TouchPhase.Stationary)
								{
									wasMoved = true;

									movingRight = prevFrameWasMovingRight;
									movingLeft = prevFrameWasMovingLeft;
								}
							}
						}
						break;
					}
				}
			}
		}
		else
		{
			// With no fingers down, validity ends. The flags already stay false because they were
			// cleared at the top of Update.
			touchBeganWasValid = false;
		}

		// Visibility is updated only while a valid touch is active.
		if (touchBeganWasValid)
		{
			if (hasBeenTouched)
			{
				switch (SettingsManager.Global.savedSettings.mobileMovementTouchType)
				{
				case MobileMovementTouchType.Slider:
					{
						// The slider appears only while fewer than 3 rooms exist and there was
						// movement this frame. Hiding does not check the room count, so once shown
						// the slider stays shown if the room count later grows.
						if (hero.levelCreator.roomsCreated.Count < 3 && wasMoved && hero.CanDoStuff() && !movementTrianglesSlider.gameObject.activeSelf && !hero.ui.weaponWheel.IsActive() && !hero.ui.massiveGui.gameObject.activeSelf)
						{
							movementTrianglesSlider.gameObject.SetActive(true);
						}
						else if (movementTrianglesSlider.gameObject.activeSelf)
						{
							if (!hero.CanDoStuff() || !wasMoved || hero.ui.weaponWheel.IsActive() || hero.ui.massiveGui.gameObject.activeSelf)
							{
								movementTrianglesSlider.gameObject.SetActive(false);
							}
						}
					}
					break;
				case MobileMovementTouchType.Static:
					{
						// Unlike the slider, the static arrows appear without any movement this
						// frame.
						if (hero.CanDoStuff() && !movementTrianglesStatic.gameObject.activeSelf && !hero.ui.weaponWheel.IsActive() && !hero.ui.massiveGui.gameObject.activeSelf)
						{
							movementTrianglesStatic.gameObject.SetActive(true);
						}
						else if (movementTrianglesStatic.gameObject.activeSelf)
						{
							if (!hero.CanDoStuff() || hero.ui.weaponWheel.IsActive() || hero.ui.massiveGui.gameObject.activeSelf)
							{
								// The static triangles stay visible while the button position editor is open.
								if (MobileButtonPositionEditor.Global == null || !MobileButtonPositionEditor.Global.gameObject.activeSelf)
								{
									movementTrianglesStatic.gameObject.SetActive(false);
									Debug.Log("SETTING STATIC TO FALSE");
								}
							}
						}
					}
					break;
				}
			}
			else if (hero.ui.massiveGui.gameObject.activeSelf || hero.ui.weaponWheel.IsActive())
			{
				// If an overlay opens before the first touch, setting this flag lets later frames
				// run the visibility switch.
				hasBeenTouched = true;
			}
		}

		// For user preference: Color the icons gray normally and white when they are interacted with.
		if (SettingsManager.Global.savedSettings.mobileMovementTouchType == MobileMovementTouchType.Static)
		{
			// While the editor is open, both arrows stay idle-coloured whatever the flags say.
			if (MobileButtonPositionEditor.Global != null && MobileButtonPositionEditor.Global.gameObject.activeSelf)
			{
				staticMovementArrowLeftImage.color = staticMovementColorIdle;
				staticMovementArrowRightImage.color = staticMovementColorIdle;
			}
			else if (movingLeft)
			{
				staticMovementArrowLeftImage.color = staticMovementColorActive;
				staticMovementArrowRightImage.color = staticMovementColorIdle;
			}
			else if (movingRight)
			{
				staticMovementArrowLeftImage.color = staticMovementColorIdle;
				staticMovementArrowRightImage.color = staticMovementColorActive;
			}
			else
			{
				staticMovementArrowLeftImage.color = staticMovementColorIdle;
				staticMovementArrowRightImage.color = staticMovementColorIdle;
			}
		}
	}
}
