/*
 * Lets a controller type a name into the local co-op setup input box by moving a highlight across
 * linked on-screen keys and confirming. Awake publishes the inspector colours as statics that each
 * key reads in its own Start. Update reads one input device per frame, then either moves the
 * highlight or applies the current key, and ActivateKey does the recolouring.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using InControl;

public class OnscreenKeyboard : MonoBehaviour
{
	public LocalCoopSetup localCoopSetup;

	public List<OnscreenKeyboardKey> keys;
	public OnscreenKeyboardKey currentKey;
	public InputDevice currentInputDevice;

	public Color inactiveKeyColor;
	public Color activeKeyColor;

	public static Color InactiveKeyColor, ActiveKeyColor;

	public bool useAnyInputDevice;

	public bool capslockIsPressed;


	public void Awake()
	{
		InactiveKeyColor = inactiveKeyColor;
		ActiveKeyColor = activeKeyColor;
	}


	public void Start()
	{
		// Highlights the starting key set in the inspector, which means currentKey must already be
		// assigned; the key-down sound also plays here.
		ActivateKey(currentKey);
	}


	public void Update()
	{
		if(useAnyInputDevice)
		{
			// With this flag set, the device follows whichever controller was used last.
			currentInputDevice = InputManager.ActiveDevice;
		}


		if(currentInputDevice != null || ThisPlatform.IsWiiU)
		{
			// A 0.5 threshold makes a stick direction count as pressed only past half deflection.
			if(currentInputDevice.LeftStickUp != null)
			{
				currentInputDevice.LeftStickUp.StateThreshold = 0.5f;
			}
			if(currentInputDevice.LeftStickDown != null)
			{
				currentInputDevice.LeftStickDown.StateThreshold = 0.5f;
			}
			if(currentInputDevice.LeftStickLeft != null)
			{
				currentInputDevice.LeftStickLeft.StateThreshold = 0.5f;
			}
			if(currentInputDevice.LeftStickRight != null)
			{
				currentInputDevice.LeftStickRight.StateThreshold = 0.5f;
			}


			bool confirmPressed = false;
			bool upPressed = false;
			bool downPressed = false;
			bool leftPressed = false;
			bool rightPressed = false;

			OnscreenKeyboardKey newKey = null;


			// Directions are checked up, down, left, then right, so at most one move happens per
			// frame; a missing neighbour leaves newKey null.
			if(upPressed || ((currentInputDevice.LeftStickUp != null && currentInputDevice.LeftStickUp.WasPressed) || (currentInputDevice.DPadUp != null && currentInputDevice.DPadUp.WasPressed)))
			{
				newKey = currentKey.keyAbove;
			}
			else if(downPressed || ((currentInputDevice.LeftStickDown != null && currentInputDevice.LeftStickDown.WasPressed) || (currentInputDevice.DPadDown != null && currentInputDevice.DPadDown.WasPressed)))
			{
				newKey = currentKey.keyBelow;
			}
			else if(leftPressed || ((currentInputDevice.LeftStickLeft != null && currentInputDevice.LeftStickLeft.WasPressed) || (currentInputDevice.DPadLeft != null && currentInputDevice.DPadLeft.WasPressed)))
			{
				newKey = currentKey.keyLeft;
			}
			else if(rightPressed || ((currentInputDevice.LeftStickRight != null && currentInputDevice.LeftStickRight.WasPressed) || (currentInputDevice.DPadRight != null && currentInputDevice.DPadRight.WasPressed)))
			{
				newKey = currentKey.keyRight;
			}


			// A move takes priority over confirm. A direction pushed at an edge of the layout
			// leaves the highlight where it is and lets a confirm press through in that frame.
			if(newKey != null)
			{
				ActivateKey(newKey);
			}
			else if(confirmPressed || (currentInputDevice.Action1 != null && currentInputDevice.Action1.WasPressed))
			{
				// Special keys are told apart by GameObject name, so renaming one in the scene
				// turns it into a normal character key.
				switch(currentKey.gameObject.name)
				{
					case "KeyboardKey Space":
						localCoopSetup.inputBoxInput.text += " ";
						break;

					case "KeyboardKey Capslock":
						ToggleCapslock();
						break;

					case "KeyboardKey Backspace":
						if(localCoopSetup.inputBoxInput.text.Length > 0) { localCoopSetup.inputBoxInput.text = localCoopSetup.inputBoxInput.text.Substring(0, localCoopSetup.inputBoxInput.text.Length - 1); }
						break;

					case "KeyboardKey Cancel":
						localCoopSetup.needToEscape = true;
						break;

					case "KeyboardKey Done":
						localCoopSetup.needToConfirm = true;
						break;

					default:
						// Text is appended only while it is under 18 characters, so with
						// one-character labels a name stops at 18: 17 characters plus "a" gives
						// 18, and further presses are ignored.
						if(localCoopSetup.inputBoxInput.text.Length < 18) { localCoopSetup.inputBoxInput.text += currentKey.text.text; }
						break;
				}


				// The confirm sound plays even when the press changed nothing.
				localCoopSetup.confirmSound.Play();
			}
		}
	}


	public void ToggleCapslock()
	{
		capslockIsPressed = !capslockIsPressed;

		foreach(OnscreenKeyboardKey key in keys)
		{
			// Only one-character labels change case, so named keys such as Space keep their text,
			// and typed letters take whatever case their label shows.
			if(key.text.text.Length == 1)
			{
				key.text.text = capslockIsPressed ? key.text.text.ToUpper() : key.text.text.ToLower();
			}
		}
	}


	public void ActivateKey(OnscreenKeyboardKey keyToActivate)
	{
		// The previous key is dimmed before currentKey is replaced; when both are the same key, as
		// in Start, that key ends up highlighted.
		currentKey.GetComponent<Image>().color = InactiveKeyColor;
		currentKey = keyToActivate;

		currentKey.GetComponent<Image>().color = ActiveKeyColor;
		localCoopSetup.keyDownSound.Play();
	}
}
