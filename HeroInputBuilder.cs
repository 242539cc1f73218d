/*
 * Builds a HeroInput binding set from a flat list of boxed values and exposes the builder through
 * a static Global reference set in Awake. The list is read by fixed position: 17 actions each take
 * a keyboard key code and a gamepad string, followed by the input type and four invert flags.
 */
using System.Collections.Generic;

using UnityEngine;

using System.Xml.Serialization;
using InControl;

public class HeroInputBuilder : MonoBehaviour
{
	
	/// <summary>
	/// Global holds the most recently awoken builder. Every Awake overwrites it, so only one
	/// builder is reachable at a time.
	/// </summary>
	public static HeroInputBuilder Global;
	public HeroInput heroInput;
	
	private void Awake ()
	{
		HeroInputBuilder.Global = GetComponent<HeroInputBuilder>();
	}
	
	/// <summary>
	/// The list must hold at least 39 items in this order. Indices 0–33 are 17 pairs of boxed int
	/// key code and string gamepad name, running from moveUp through showWeaponWheel. Index 34 is a
	/// boxed int input type and indices 35–38 are boxed bools. A shorter list throws
	/// ArgumentOutOfRangeException. Because a boxed value unboxes only to its exact type, a boxed
	/// KeyCode, long or string at an int position throws InvalidCastException.
	/// </summary>
	private void CreateNewHeroInput (List<object> objects)
	{
		// Each call replaces heroInput with a fresh object. Nothing from the previous bindings
		// carries over.
		heroInput = new HeroInput();
		
		heroInput.moveUp = new HeroInputOption();
		// The key code is unboxed to int first and then converted, which is why the list must hold
		// plain ints. A boxed KeyCode is not accepted here.
		heroInput.moveUp.keyboardKeyCode = (KeyCode)(int)objects[0];
		heroInput.moveUp.gamepadButtonString = (string)objects[1];
		
		heroInput.moveDown = new HeroInputOption();
		heroInput.moveDown.keyboardKeyCode = (KeyCode)(int)objects[2];
		heroInput.moveDown.gamepadButtonString = (string)objects[3];
		
		heroInput.moveLeft = new HeroInputOption();
		heroInput.moveLeft.keyboardKeyCode = (KeyCode)(int)objects[4];
		heroInput.moveLeft.gamepadButtonString = (string)objects[5];
		
		heroInput.moveRight = new HeroInputOption();
		heroInput.moveRight.keyboardKeyCode = (KeyCode)(int)objects[6];
		heroInput.moveRight.gamepadButtonString = (string)objects[7];
		
		heroInput.jump = new HeroInputOption();
		heroInput.jump.keyboardKeyCode = (KeyCode)(int)objects[8];
		heroInput.jump.gamepadButtonString = (string)objects[9];
		
		heroInput.attack = new HeroInputOption();
		heroInput.attack.keyboardKeyCode = (KeyCode)(int)objects[10];
		heroInput.attack.gamepadButtonString = (string)objects[11];
		
		heroInput.interact = new HeroInputOption();
		heroInput.interact.keyboardKeyCode = (KeyCode)(int)objects[12];
		heroInput.interact.gamepadButtonString = (string)objects[13];
		
		heroInput.block = new HeroInputOption();
		heroInput.block.keyboardKeyCode = (KeyCode)(int)objects[14];
		heroInput.block.gamepadButtonString = (string)objects[15];
		
		heroInput.prevItem = new HeroInputOption();
		heroInput.prevItem.keyboardKeyCode = (KeyCode)(int)objects[16];
		heroInput.prevItem.gamepadButtonString = (string)objects[17];
		
		heroInput.nextItem = new HeroInputOption();
		heroInput.nextItem.keyboardKeyCode = (KeyCode)(int)objects[18];
		heroInput.nextItem.gamepadButtonString = (string)objects[19];
		
		heroInput.showInventory = new HeroInputOption();
		heroInput.showInventory.keyboardKeyCode = (KeyCode)(int)objects[20];
		heroInput.showInventory.gamepadButtonString = (string)objects[21];
		
		heroInput.combatLog = new HeroInputOption();
		heroInput.combatLog.keyboardKeyCode = (KeyCode)(int)objects[22];
		heroInput.combatLog.gamepadButtonString = (string)objects[23];
		
		heroInput.devConsole = new HeroInputOption();
		heroInput.devConsole.keyboardKeyCode = (KeyCode)(int)objects[24];
		heroInput.devConsole.gamepadButtonString = (string)objects[25];
		
		heroInput.confirm = new HeroInputOption();
		heroInput.confirm.keyboardKeyCode = (KeyCode)(int)objects[26];
		heroInput.confirm.gamepadButtonString = (string)objects[27];
		
		heroInput.goBack = new HeroInputOption();
		heroInput.goBack.keyboardKeyCode = (KeyCode)(int)objects[28];
		heroInput.goBack.gamepadButtonString = (string)objects[29];
		
		heroInput.pause = new HeroInputOption();
		heroInput.pause.keyboardKeyCode = (KeyCode)(int)objects[30];
		heroInput.pause.gamepadButtonString = (string)objects[31];
		
		heroInput.showWeaponWheel = new HeroInputOption();
		heroInput.showWeaponWheel.keyboardKeyCode = (KeyCode)(int)objects[32];
		heroInput.showWeaponWheel.gamepadButtonString = (string)objects[33];
		
		// Index 34 is the int value of a LocalCoopSetupInputType, converted the same way as the
		// key codes.
		heroInput.playerInputType = (LocalCoopSetupInputType)(int)objects[34];
		
		// Indices 35–38 are the invert flags in the order dpad X, dpad Y, thumbstick X, thumbstick
		// Y.
		heroInput.invertDPadXAxis = (bool)objects[35];
		heroInput.invertDPadYAxis = (bool)objects[36];
		heroInput.invertThumbstickXAxis = (bool)objects[37];
		heroInput.invertThumbstickYAxis = (bool)objects[38];
		
		Debug.Log("Created new HeroInput.");
	}
	
}
