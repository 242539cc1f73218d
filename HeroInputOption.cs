/*
 * Holds one action's keyboard key and gamepad button name and turns them into a label for the
 * player's current input type. For gamepads, combined labels such as "A / Cross" are cut down to
 * the half that matches Xbox or other controllers, and bumper and trigger labels also check for a
 * Fire TV marker object.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

[System.Serializable]

public class HeroInputOption
{
	public KeyCode keyboardKeyCode;
	public Dictionary<KeyCode, string> keyCodesToStrings = new Dictionary<KeyCode, string>();
	public string gamepadButtonString;
	
	/// <summary>
	/// The hero's player number is 1-based, so player 1 reads PlayerInputTypes[0]. A Keyboard type
	/// uses the key code's enum name; any other type uses the gamepad string.
	/// </summary>
	public string GetDisplayName (Hero hero)
	{
		string toReturn = null;
		
		LocalCoopSetupInputType inputType = hero.ui.gameInfo.PlayerInputTypes[hero.player.number - 1];
		
		if (inputType == LocalCoopSetupInputType.Keyboard)
		{
			toReturn = keyboardKeyCode.ToString();
		}
		else
		{
			toReturn = gamepadButtonString;
			// The first three characters are dropped. A string of exactly three characters becomes
			// empty and shows as "(Not Assigned)". A shorter one, including empty, is kept whole.
			// A null gamepad string throws here.
			if (toReturn.Length >= 3)
			{
				toReturn = toReturn.Substring(3);
			}
		}
		
		switch (toReturn)
		{
			case "":
				toReturn = "(Not Assigned)";
			break;
			
			case "BackQuote":
				toReturn = "Tilde";
			break;
			
			case "Back / Select":
				// Only Xbox gets the first half of a combined label. PlayStation and any other
				// non-keyboard type get the second half.
				toReturn = inputType == LocalCoopSetupInputType.Xbox ? "Back" : "Select";
			break;
			
			case "A / Cross":
				toReturn = inputType == LocalCoopSetupInputType.Xbox ? "A" : "Cross";
			break;
			
			case "B / Circle":
				toReturn = inputType == LocalCoopSetupInputType.Xbox ? "B" : "Circle";
			break;
			
			case "X / Square":
				toReturn = inputType == LocalCoopSetupInputType.Xbox ? "X" : "Square";
			break;
			
			case "Y / Triangle":
				toReturn = inputType == LocalCoopSetupInputType.Xbox ? "Y" : "Triangle";
			break;
			
			case "Left Bumper / L1":
				// When a Fire TV marker exists, even the Xbox type shows L1/L2/R1/R2 style names.
				// The scene is searched for the tag on each call.
				toReturn = inputType == LocalCoopSetupInputType.Xbox && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null ? "Left Bumper" : "L1";
			break;
			
			case "Left Trigger / L2":
				toReturn = inputType == LocalCoopSetupInputType.Xbox && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null ? "Left Trigger" : "L2";
			break;
			
			// Axis trigger names give the same labels as the button trigger names.
			case "Left Trigger Axis":
				toReturn = inputType == LocalCoopSetupInputType.Xbox && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null ? "Left Trigger" : "L2";
			break;
			
			case "Right Bumper / R1":
				toReturn = inputType == LocalCoopSetupInputType.Xbox && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null ? "Right Bumper" : "R1";
			break;
			
			case "Right Trigger / R2":
				toReturn = inputType == LocalCoopSetupInputType.Xbox && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null ? "Right Trigger" : "R2";
			break;
			
			case "Right Trigger Axis":
				toReturn = inputType == LocalCoopSetupInputType.Xbox && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null ? "Right Trigger" : "R2";
			break;
			
			// Any other name, such as a keyboard key like "Space", is returned unchanged.
			default:
			break;
		}
		
		return toReturn;
	}
	
}
