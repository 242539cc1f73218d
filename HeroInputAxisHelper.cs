/*
 * Keeps the first player's input type and active InControl device in step with what is plugged in,
 * and tunes stick and trigger thresholds each frame. Start looks up two platform marker objects by
 * tag, and a non-null result stands for that platform. Update first handles the single-hero case:
 * it binds the hero to InControl's active device, then writes Xbox, PlayStation or Keyboard into
 * slot 0 of the game's PlayerInputTypes. HeroInputOption reads that slot to label buttons. Update
 * then sets the left stick thresholds on whatever device the hero holds, plus the trigger
 * thresholds on iOS.
 */
using System;
using UnityEngine;
using InControl;

public class HeroInputAxisHelper : MonoBehaviour
{
	
	public Hero hero;
	public bool thumbstickUp_getKeyDown;
	public bool thumbstickDown_getKeyDown;
	public bool thumbstickLeft_getKeyDown;
	public bool thumbstickRight_getKeyDown;
	public bool dpadUp_getKeyDown;
	public bool dpadDown_getKeyDown;
	public bool dpadLeft_getKeyDown;
	public bool dpadRight_getKeyDown;
	public bool rightTrigger_getKeyDown;
	public bool leftTrigger_getKeyDown;
	public bool thumbstickUp_getKey;
	public bool thumbstickDown_getKey;
	public bool thumbstickLeft_getKey;
	public bool thumbstickRight_getKey;
	public bool dpadUp_getKey;
	public bool dpadDown_getKey;
	public bool dpadLeft_getKey;
	public bool dpadRight_getKey;
	public bool rightTrigger_getKey;
	public bool leftTrigger_getKey;
	public bool thumbstickUp_getKeyUp;
	public bool thumbstickDown_getKeyUp;
	public bool thumbstickLeft_getKeyUp;
	public bool thumbstickRight_getKeyUp;
	public bool dpadUp_getKeyUp;
	public bool dpadDown_getKeyUp;
	public bool dpadLeft_getKeyUp;
	public bool dpadRight_getKeyUp;
	public bool rightTrigger_getKeyUp;
	public bool leftTrigger_getKeyUp;
	public float rightTriggerValue;
	public float leftTriggerValue;
	public bool mac;
	public GameObject IS_AMAZON_FIRE_TV;
	public GameObject IS_IOS;
	public bool isXboxOne;
	
	void Awake ()
	{
	}
	
	public void Start () {
		// FindWithTag returns null when no active object carries the tag, so these fields act as
		// platform flags for the rest of the class.
		IS_AMAZON_FIRE_TV = GameObject.FindWithTag("IS_AMAZON_FIRE_TV");
		IS_IOS = GameObject.FindWithTag("IS_IOS");
	}
	
	public void Update () {
		
		if (hero.ui != null && hero.ui.gameInfo != null)
		{
			// Auto-detection runs only with exactly one hero. With more heroes, each hero's
			// inputDevice is left as it is and only the thresholds below are applied.
			if (hero.ui.gameInfo.heroes.Count == 1)
			{
				// This is reassigned every frame, so the hero follows whichever device InControl
				// last saw used.
				hero.inputDevice = InputManager.ActiveDevice;
				
				// On Xbox One or Fire TV the type is forced to Xbox regardless of the device or
				// the auto-select setting.
				if (isXboxOne || IS_AMAZON_FIRE_TV != null)
				{
					if (hero.ui.gameInfo.PlayerInputTypes[0] != LocalCoopSetupInputType.Xbox)
					{
						hero.ui.gameInfo.PlayerInputTypes[0] = LocalCoopSetupInputType.Xbox;
					}
				}
				else
				{
					if (hero.inputDevice != null)
					{
						// A device that reports an Action1 control is treated as a gamepad.
						// Lacking it, or having no device at all, counts as keyboard play.
						if (hero.inputDevice.HasControl(InputControlType.Action1))
						{
							// Detection only moves away from Keyboard. Once the type is Xbox or
							// PlayStation, a change between those two is not re-checked here.
							if (hero.ui.gameInfo.PlayerInputTypes[0] == LocalCoopSetupInputType.Keyboard)
							{
								// Every automatic switch in this method needs the global
								// auto-select setting to equal 1.
								if (AutomaticDeviceSelectionManager.Global.SettingValue == 1)
								{
									string[] names = Input.GetJoystickNames();
									
									bool _foundPlaystationControllerNameMatch = false;
									foreach (string name in names)
									{
										if (name.Length > 0)
										{
											// The match ignores case because of ToLower. Empty
											// names are skipped, and the first match ends the
											// search. With no match, any gamepad is labelled Xbox.
											if (name.ToLower().Contains("playstation"))
											{
												_foundPlaystationControllerNameMatch = true;
												break;
											}
										}
									}
									
									if (_foundPlaystationControllerNameMatch)
									{
										hero.ui.gameInfo.PlayerInputTypes[0] = LocalCoopSetupInputType.PlayStation;
									}
									else
									{
										hero.ui.gameInfo.PlayerInputTypes[0] = LocalCoopSetupInputType.Xbox;
									}
								}
							}
						}
						else
						{
							if (hero.ui.gameInfo.PlayerInputTypes[0] != LocalCoopSetupInputType.Keyboard)
							{
								if (AutomaticDeviceSelectionManager.Global.SettingValue == 1)
								{
									hero.ui.gameInfo.PlayerInputTypes[0] = LocalCoopSetupInputType.Keyboard;
								}
							}
						}
					}
					else
					{
						// This logs on every frame in which no device is active.
						Debug.Log("No active device");
						if (hero.ui.gameInfo.PlayerInputTypes[0] != LocalCoopSetupInputType.Keyboard)
						{
							if (AutomaticDeviceSelectionManager.Global.SettingValue == 1)
							{
								hero.ui.gameInfo.PlayerInputTypes[0] = LocalCoopSetupInputType.Keyboard;
							}
						}
					}
				}
			}
		}
	
		if (hero.inputDevice != null)
		{
			if (hero.inputDevice.LeftStickUp != null)
			{
				hero.inputDevice.LeftStickUp.StateThreshold = IS_IOS != null ? 0.15f : 0.5f;
			}
			if (hero.inputDevice.LeftStickDown != null)
			{
				hero.inputDevice.LeftStickDown.StateThreshold = IS_IOS != null ? 0.15f : 0.5f;
			}
			if (hero.inputDevice.LeftStickLeft != null)
			{
				hero.inputDevice.LeftStickLeft.StateThreshold = IS_IOS != null ? 0.15f : 0.5f;
			}
			if (hero.inputDevice.LeftStickRight != null)
			{
				hero.inputDevice.LeftStickRight.StateThreshold = IS_IOS != null ? 0.15f : 0.5f;
			}
			
			if (IS_IOS != null)
			{
				// Trigger thresholds are only set on iOS. Other platforms keep the device's own
				// values.
				if (hero.inputDevice.LeftTrigger != null)
				{
					hero.inputDevice.LeftTrigger.StateThreshold = 0.5f;
				}
				if (hero.inputDevice.RightTrigger != null)
				{
					hero.inputDevice.RightTrigger.StateThreshold = 0.5f;
				}
			}
		}
	}
	
}
