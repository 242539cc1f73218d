/*
 * Holds one player's key and gamepad bindings plus axis-inversion flags, builds them from defaults
 * or a saved file, saves them back, and turns them into per-frame answers about whether an action
 * is held, newly pressed or released. Init fills the fields from FileLoader data or built-in
 * defaults; SaveInputToFile writes the whole object back out. At query time the GetAction family
 * maps an action to a keyboard key, a touch-area flag or a gamepad button name, and that name is
 * matched against the hero's InControl device by the GetButton family. That matching also applies
 * the D-pad inversion flags and clears results while gameInfo.inputWasResetThisFrame is set. The
 * GetButton*FromButtonName lookups turn the same name strings into Xbox or PS3 icons for the UI.
 */
using UnityEngine;
using System;
using InControl;

// Serializable data that holds the current input settings for a given player
[Serializable]
public class HeroInput
{
	// Joystick input action strings
	public HeroInputOption moveUp; // KeyCode.W, P1 D-Pad Up
	public HeroInputOption moveDown; // KeyCode.S, P1 D-Pad Down
	public HeroInputOption moveLeft; // KeyCode.A, P1 D-Pad Left
	public HeroInputOption moveRight; // KeyCode.D, P1 D-Pad Right
	public HeroInputOption jump; // KeyCode.Space, P1 A / Cross
	public HeroInputOption attack; // KeyCode.LeftArrow, P1 X / Square
	public HeroInputOption interact; // KeyCode.E, P1 Y / Triangle
	public HeroInputOption block; // KeyCode.RightArrow, P1 Right Trigger / R2
	/// <summary>
	/// Defaults to the same D-pad directions as moveUp and moveDown, so with default bindings one
	/// gamepad press reports both the movement action and the item-cycling action in the same
	/// frame.
	/// </summary>
	public HeroInputOption prevItem; // KeyCode.UpArrow, P1 D-Pad Up
	public HeroInputOption nextItem; // KeyCode.DownArrow, P1 D-Pad Down
	public HeroInputOption showInventory; // KeyCode.I, P1 Back / Select
	public HeroInputOption combatLog; // KeyCode.Tab, P1 Left Bumper / L1
	/// <summary>
	/// Its default gamepad string is string.Empty, which GetActionDown checks for and skips, so the
	/// console has no gamepad trigger unless a saved file provides one.
	/// </summary>
	public HeroInputOption devConsole; // KeyCode.BackQuote, None
	/// <summary>
	/// Shares the A / Cross default with jump, and goBack and showWeaponWheel share B / Circle;
	/// callers tell them apart by context, because the name matching treats equal strings
	/// identically.
	/// </summary>
	public HeroInputOption confirm; // KeyCode.Return, P1 A / Cross
	public HeroInputOption goBack; // KeyCode.Escape, P1 B / Circle
	public HeroInputOption pause; // KeyCode.Escape, P1 Start
	public HeroInputOption showWeaponWheel; // KeyCode.LeftShift, P1 B / Circle
	
	// Chosen input type for multiplayer games
	public LocalCoopSetupInputType playerInputType;
	
	// The d-pad or left joystick can end up having mixed-up axises
	// We can fix this based on user settings
	public bool invertDPadXAxis;
	/// <summary>
	/// The GetButton family and the movement fallbacks in GetAction and GetActionDown read these
	/// D-pad flags: when set, a request for one D-pad direction reads the opposite physical
	/// direction.
	/// </summary>
	public bool invertDPadYAxis;
	/// <summary>
	/// The thumbstick flags are read only in the movement fallbacks of GetAction and GetActionDown,
	/// because the name-matching methods have no thumbstick names to match.
	/// </summary>
	public bool invertThumbstickXAxis;
	public bool invertThumbstickYAxis;

	/// <summary>
	/// Leaves every HeroInputOption null, and the GetAction family reads the options without null
	/// checks, so Init must run on hero.input before any query.
	/// </summary>
	public HeroInput()
	{
	}

	/// <summary>
	/// Returns true if any listed action was pressed this frame, with raw Escape and Space checked
	/// first whatever the bindings. It is false on any frame where gameInfo.inputWasResetThisFrame
	/// is set.
	/// </summary>
	public static bool AnyActionDown(Hero hero)
	{
		bool anyActionDown = false;

		// #MIM_ACTION - use new input action here if you want it to count as "pressing any key" on the title screen
		anyActionDown = Input.GetKeyDown(KeyCode.Escape) || Input.GetKeyDown(KeyCode.Space);
		// Each || short-circuits, so checks stop at the first action found down. The four move
		// actions are not listed, so a direction alone never counts. Reaching the Attack check
		// runs GetActionDown's rate-limit code, so a press found here also updates
		// hero.timeLastAttacked.
		anyActionDown = anyActionDown || GetActionDown(MimAction.Jump, hero) || GetActionDown(MimAction.Attack, hero);
		anyActionDown = anyActionDown || GetActionDown(MimAction.Interact, hero) || GetActionDown(MimAction.ShieldBlock, hero);
		anyActionDown = anyActionDown || GetActionDown(MimAction.PrevItem, hero) || GetActionDown(MimAction.NextItem, hero);
		anyActionDown = anyActionDown || GetActionDown(MimAction.ShowInventory, hero) || GetActionDown(MimAction.CombatLog, hero);
		anyActionDown = anyActionDown || GetActionDown(MimAction.DevConsole, hero) || GetActionDown(MimAction.Confirm, hero);
		anyActionDown = anyActionDown || GetActionDown(MimAction.GoBack, hero) || GetActionDown(MimAction.Pause, hero);
		anyActionDown = anyActionDown || GetActionDown(MimAction.ShowWeaponWheel, hero);

		// The reset flag is checked last and overrides every check above, so a press on the frame
		// the bindings were reset cannot leak into whatever reads this result.
		if (hero.ui.gameInfo.inputWasResetThisFrame == true)
		{
			anyActionDown = false;
		}

		return anyActionDown;
	}

	/// <summary>
	/// Stamps the hero's current input type into the object, then writes the whole HeroInput to a
	/// per-player file and returns SaveLoad.SaveFile's result unchanged. The outcome is also
	/// logged: success with the path, failure as a warning.
	/// </summary>
	public static bool SaveInputToFile(Hero hero)
	{
		// For player 2 this builds persistentDataPath + "/HeroInput_Player2." +
		// SaveLoad.FileExtension + ".tallowmere", so each local player has a separate file, keyed
		// only by player number.
		string filePath = Application.persistentDataPath + "/HeroInput_Player" + hero.player.number + "." + SaveLoad.FileExtension + ".tallowmere";

		// Save hero input gamepad type to input, for multiplayer games
		hero.input.playerInputType = hero.GetPlayerInputType();

		// hero.input is passed, not this, so the static method always saves the hero's live
		// settings, including the playerInputType just written.
		bool success = SaveLoad.SaveFile(filePath, hero.input);

		if (success)
		{
			Debug.Log(filePath + " saved successfully");
		}
		else
		{
			Debug.LogWarning("Failed to save HeroInput");
		}

		return success;
	}

	/// <summary>
	/// Replaces every option with a new object, then fills each key and gamepad string either from
	/// the saved file or from built-in defaults. Platform tags in the scene change some defaults.
	/// Saved data replaces defaults only when the file loads and has a non-empty jump gamepad
	/// string. A file without showWeaponWheel keeps its other bindings, but that one action gets
	/// defaults.
	/// </summary>
	public void Init(Hero hero, bool useDefaults)
	{
		// Gamepad strings carry the player number, e.g. player 1 gets "P1 D-Pad Up", so the
		// GetButton family only matches names meant for the hero whose prefix it builds.
		string inputNamePrefix = "P" + hero.player.number + " ";

		// Joystick input action strings
		moveUp = new HeroInputOption();
		moveDown = new HeroInputOption();
		moveLeft = new HeroInputOption();
		moveRight = new HeroInputOption();
		jump = new HeroInputOption();
		attack = new HeroInputOption();
		interact = new HeroInputOption();
		block = new HeroInputOption();
		prevItem = new HeroInputOption();
		nextItem = new HeroInputOption();
		showInventory = new HeroInputOption();
		combatLog = new HeroInputOption();
		devConsole = new HeroInputOption();
		confirm = new HeroInputOption();
		goBack = new HeroInputOption();
		pause = new HeroInputOption();
		// The inversion flags start false so the defaults path leaves them cleared; only a
		// successful load copies saved values over them below.
		invertDPadXAxis = false;
		invertDPadYAxis = false;
		invertThumbstickXAxis = false;
		invertThumbstickYAxis = false;
		// Allocated here with the rest, so the weapon-wheel code at the end always has an object
		// to write to, even when the saved file had none.
		showWeaponWheel = new HeroInputOption();

		// Check for bad or missing file data, or newly-added input actions, which would require a reset/refresh
		bool newInputActions = false;
		HeroInput input = null;
		// When useDefaults is already true the file is never read and input stays null; every
		// later read of input is guarded by useDefaults being false.
		if (useDefaults == false)
		{
			input = FileLoader.GetHeroInput(hero);
			// Only jump is checked as the sign of good data: a null file, a missing jump option or
			// an empty jump gamepad string sends every binding to its default. Other options are
			// trusted once jump passes.
			if (input == null || input.jump == null || input.jump.gamepadButtonString == null || input.jump.gamepadButtonString.Length == 0)
			{
				useDefaults = true;
			}
			// A file with a valid jump but no showWeaponWheel still keeps its other bindings;
			// newInputActions only sends the weapon wheel's key and string to defaults at the end.
			if (input == null || input.showWeaponWheel == null)
			{
				newInputActions = true;
			}
		}

		// Update Hero's playerInputType in governing GameInfo, unless they are using the keyboard
		if (useDefaults == false && hero.ui.gameInfo.gameMode == GameMode.Singleplayer)
		{
			// input is non-null here, because a null file forced useDefaults true above. A saved
			// gamepad type is restored only if Unity reports at least one joystick name; otherwise
			// the slot falls back to Keyboard. Player 1 writes index 0 of PlayerInputTypes.
			if (input.playerInputType != LocalCoopSetupInputType.Keyboard && Input.GetJoystickNames().Length > 0)
			{
				hero.ui.gameInfo.PlayerInputTypes[hero.player.number - 1] = input.playerInputType;
			}
			else
			{
				hero.ui.gameInfo.PlayerInputTypes[hero.player.number - 1] = LocalCoopSetupInputType.Keyboard;
			}
		}

		// Initialize x/y axis inversion (doesn't even need to be in the input menu)
		if (useDefaults == false)
		{
			// These flags are not part of any option, so they are copied directly; on the defaults
			// path they stay false from the reset above.
			invertDPadXAxis = input.invertDPadXAxis;
			invertDPadYAxis = input.invertDPadYAxis;
			invertThumbstickXAxis = input.invertThumbstickXAxis;
			invertThumbstickYAxis = input.invertThumbstickYAxis;
		}
		
		// Each binding below follows one pattern: the default when useDefaults is true, otherwise
		// the saved option's value. Player 3 with defaults gets W and "P3 D-Pad Up" here.
		moveUp.keyboardKeyCode = useDefaults ? KeyCode.W : input.moveUp.keyboardKeyCode;
		moveUp.gamepadButtonString = useDefaults ? inputNamePrefix + "D-Pad Up" : input.moveUp.gamepadButtonString;
		
		moveDown.keyboardKeyCode = useDefaults ? KeyCode.S : input.moveDown.keyboardKeyCode;
		moveDown.gamepadButtonString = useDefaults ? inputNamePrefix + "D-Pad Down" : input.moveDown.gamepadButtonString;
		
		moveLeft.keyboardKeyCode = useDefaults ? KeyCode.A : input.moveLeft.keyboardKeyCode;
		moveLeft.gamepadButtonString = useDefaults ? inputNamePrefix + "D-Pad Left" : input.moveLeft.gamepadButtonString;
		
		moveRight.keyboardKeyCode = useDefaults ? KeyCode.D : input.moveRight.keyboardKeyCode;
		moveRight.gamepadButtonString = useDefaults ? inputNamePrefix + "D-Pad Right" : input.moveRight.gamepadButtonString;
		
		jump.keyboardKeyCode = useDefaults ? KeyCode.Space : input.jump.keyboardKeyCode;
		jump.gamepadButtonString = useDefaults ? inputNamePrefix + "A / Cross" : input.jump.gamepadButtonString;

		attack.keyboardKeyCode = useDefaults ? KeyCode.LeftArrow : input.attack.keyboardKeyCode;
		attack.gamepadButtonString = useDefaults ? inputNamePrefix + "X / Square" : input.attack.gamepadButtonString;
		
		interact.keyboardKeyCode = useDefaults ? KeyCode.E : input.interact.keyboardKeyCode;
		interact.gamepadButtonString = useDefaults ? inputNamePrefix + "Y / Triangle" : input.interact.gamepadButtonString;

		block.keyboardKeyCode = useDefaults ? KeyCode.RightArrow : input.block.keyboardKeyCode;
		block.gamepadButtonString = useDefaults ? inputNamePrefix + "Right Trigger / R2" : input.block.gamepadButtonString;

		prevItem.keyboardKeyCode = useDefaults ? KeyCode.UpArrow : input.prevItem.keyboardKeyCode;
		prevItem.gamepadButtonString = useDefaults ? inputNamePrefix + "D-Pad Up" : input.prevItem.gamepadButtonString;

		nextItem.keyboardKeyCode = useDefaults ? KeyCode.DownArrow : input.nextItem.keyboardKeyCode;
		nextItem.gamepadButtonString = useDefaults ? inputNamePrefix + "D-Pad Down" : input.nextItem.gamepadButtonString;

		showInventory.keyboardKeyCode = useDefaults ? KeyCode.I : input.showInventory.keyboardKeyCode;
		// Either mobile tag present in the scene moves the inventory gamepad default from Back /
		// Select to Right Bumper / R1; saved bindings are used as-is either way.
		if (GameObject.FindWithTag("IS_ANDROID") != null || GameObject.FindWithTag("IS_IOS") != null)
		{
			showInventory.gamepadButtonString = useDefaults ? inputNamePrefix + "Right Bumper / R1" : input.showInventory.gamepadButtonString;
		}
		else
		{
			showInventory.gamepadButtonString = useDefaults ? inputNamePrefix + "Back / Select" : input.showInventory.gamepadButtonString;
		}

		combatLog.keyboardKeyCode = useDefaults ? KeyCode.Tab : input.combatLog.keyboardKeyCode;
		combatLog.gamepadButtonString = useDefaults ? inputNamePrefix + "Left Bumper / L1" : input.combatLog.gamepadButtonString;

		devConsole.keyboardKeyCode = useDefaults ? KeyCode.BackQuote : input.devConsole.keyboardKeyCode;
		devConsole.gamepadButtonString = useDefaults ? string.Empty : input.devConsole.gamepadButtonString;

		confirm.keyboardKeyCode = useDefaults ? KeyCode.Return : input.confirm.keyboardKeyCode;
		confirm.gamepadButtonString = useDefaults ? inputNamePrefix + "A / Cross" : input.confirm.gamepadButtonString;

		goBack.keyboardKeyCode = useDefaults ? KeyCode.Escape : input.goBack.keyboardKeyCode;
		goBack.gamepadButtonString = useDefaults ? inputNamePrefix + "B / Circle" : input.goBack.gamepadButtonString;
		
		// Define pause button in case we won't overwrite it, below (must do this in every path below)
		pause.keyboardKeyCode = useDefaults ? KeyCode.Escape : input.pause.keyboardKeyCode;
		// These assignments stand in every case; only the Android branch below overwrites them,
		// and it writes the same keyboard value.
		pause.gamepadButtonString = useDefaults ? inputNamePrefix + "Start" : input.pause.gamepadButtonString;
		
		// Mobile devices can use Left Bumper / L1 to pause
		if (GameObject.FindWithTag("IS_ANDROID") != null && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null)
		{
			// Runs when an IS_ANDROID tag exists and no IS_AMAZON_FIRE_TV tag does: the default
			// pause moves to Left Bumper / L1, and combatLog's default is cleared so one bumper
			// press does not also open the log.
			pause.keyboardKeyCode = useDefaults ? KeyCode.Escape : input.pause.keyboardKeyCode;
			pause.gamepadButtonString = useDefaults ? inputNamePrefix + "Left Bumper / L1" : input.pause.gamepadButtonString;
			// On the saved path this reassigns the already-loaded string, so only default settings
			// lose the combat-log binding.
			combatLog.gamepadButtonString = useDefaults ? string.Empty : input.combatLog.gamepadButtonString;
		}
		
		// Amazon Fire TV Controller gets no default keyboard key for the weapon wheel
		if (GameObject.FindWithTag("IS_AMAZON_FIRE_TV") != null)
		{
			// With a Fire TV tag, the default weapon-wheel key is KeyCode.None, so no keyboard key
			// is bound. Unlike other bindings, newInputActions also forces this default when an
			// older file lacked the weapon wheel.
			showWeaponWheel.keyboardKeyCode = useDefaults || newInputActions ? KeyCode.None : input.showWeaponWheel.keyboardKeyCode;
		}
		else
		{
			// Elsewhere the default is LeftShift, again used for both fresh defaults and files
			// without a weapon-wheel entry.
			showWeaponWheel.keyboardKeyCode = useDefaults || newInputActions ? KeyCode.LeftShift : input.showWeaponWheel.keyboardKeyCode;
		}

		// Set weapon wheel strings to reset if these are defaults or there are new input actions
		showWeaponWheel.gamepadButtonString = useDefaults || newInputActions ? inputNamePrefix + "B / Circle" : input.showWeaponWheel.gamepadButtonString;
	}

	/// <summary>
	/// Reports whether the gamepad button named by string_cs1 went down this frame on
	/// hero.inputDevice. A name without this hero's prefix, an unknown name or a null device gives
	/// false. Each branch tests a different InControl control's WasPressed.
	/// </summary>
	public static bool GetButtonDown(string string_cs1, Hero hero)
	{
		bool buttonDown = false;

		// Names are compared with the prefix attached, so for player 2 "P2 A / Cross" matches
		// while "P1 A / Cross" falls through every branch and returns false.
		string inputNamePrefix = "P" + hero.player.number + " ";

		// A hero with no device, such as a keyboard player, skips every branch, so all gamepad
		// strings return false rather than throwing.
		if (hero.inputDevice != null)
		{
			// The "Axis" names and the "/ L2" and "/ R2" names are separate strings for the same
			// trigger control, so a binding saved under either form works.
			if (string_cs1 == inputNamePrefix + "Left Trigger Axis")
			{
				buttonDown = hero.inputDevice.LeftTrigger != null && hero.inputDevice.LeftTrigger.WasPressed == true;
			}
			else if (string_cs1 == inputNamePrefix + "Left Trigger / L2")
			{
				buttonDown = hero.inputDevice.LeftTrigger != null && hero.inputDevice.LeftTrigger.WasPressed == true;
			}
			else if (string_cs1 == inputNamePrefix + "Right Trigger Axis")
			{
				buttonDown = hero.inputDevice.RightTrigger != null && hero.inputDevice.RightTrigger.WasPressed == true;
			}
			else if (string_cs1 == inputNamePrefix + "Right Trigger / R2")
			{
				buttonDown = hero.inputDevice.RightTrigger != null && hero.inputDevice.RightTrigger.WasPressed == true;
			}
			else if (string_cs1 == inputNamePrefix + "Left Bumper / L1")
			{
				buttonDown = hero.inputDevice.LeftBumper != null && hero.inputDevice.LeftBumper.WasPressed == true;
			}
			else if (string_cs1 == inputNamePrefix + "Right Bumper / R1")
			{
				buttonDown = hero.inputDevice.RightBumper != null && hero.inputDevice.RightBumper.WasPressed == true;
			}
			else if (string_cs1 == inputNamePrefix + "D-Pad Up")
			{
				// With invertDPadYAxis set, a binding of "P1 D-Pad Up" reads the physical
				// DPadDown, so a pad reporting swapped directions still moves the right way; the X
				// flag swaps Left and Right the same way.
				if (hero.input.invertDPadYAxis == true)
				{
					buttonDown = hero.inputDevice.DPadDown != null && hero.inputDevice.DPadDown.WasPressed == true;
				}
				else
				{
					buttonDown = hero.inputDevice.DPadUp != null && hero.inputDevice.DPadUp.WasPressed == true;
				}
			}
			else if (string_cs1 == inputNamePrefix + "D-Pad Down")
			{
				if (hero.input.invertDPadYAxis == true)
				{
					buttonDown = hero.inputDevice.DPadUp != null && hero.inputDevice.DPadUp.WasPressed == true;
				}
				else
				{
					buttonDown = hero.inputDevice.DPadDown != null && hero.inputDevice.DPadDown.WasPressed == true;
				}
			}
			else if (string_cs1 == inputNamePrefix + "D-Pad Left")
			{
				if (hero.input.invertDPadXAxis == true)
				{
					buttonDown = hero.inputDevice.DPadRight != null && hero.inputDevice.DPadRight.WasPressed == true;
				}
				else
				{
					buttonDown = hero.inputDevice.DPadLeft != null && hero.inputDevice.DPadLeft.WasPressed == true;
				}
			}
			else if (string_cs1 == inputNamePrefix + "D-Pad Right")
			{
				if (hero.input.invertDPadXAxis == true)
				{
					buttonDown = hero.inputDevice.DPadLeft != null && hero.inputDevice.DPadLeft.WasPressed == true;
				}
				else
				{
					buttonDown = hero.inputDevice.DPadRight != null && hero.inputDevice.DPadRight.WasPressed == true;
				}
			}
			else if (string_cs1 == inputNamePrefix + "Back / Select")
			{
				// Devices name this button differently, so the chain tests Back, then Select,
				// Share and View and reads the first control the device has; a device with none of
				// them leaves the result false.
				if (hero.inputDevice.HasControl(InputControlType.Back) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Back).WasPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Select) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Select).WasPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Share) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Share).WasPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.View) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.View).WasPressed;
				}
			}
			else if (string_cs1 == inputNamePrefix + "Start")
			{
				// The same first-found chain for the start button: Start, then Menu, Options and
				// Pause.
				if (hero.inputDevice.HasControl(InputControlType.Start) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Start).WasPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Menu) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Menu).WasPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Options) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Options).WasPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Pause) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Pause).WasPressed;
				}
			}
			else if (string_cs1 == inputNamePrefix + "A / Cross")
			{
				// The four face-button names map to InControl's Action1 to Action4 in order: A /
				// Cross, B / Circle, X / Square, Y / Triangle.
				buttonDown = hero.inputDevice.Action1 != null && hero.inputDevice.Action1.WasPressed == true;
			}
			else if (string_cs1 == inputNamePrefix + "B / Circle")
			{
				buttonDown = hero.inputDevice.Action2 != null && hero.inputDevice.Action2.WasPressed == true;
			}
			else if (string_cs1 == inputNamePrefix + "X / Square")
			{
				buttonDown = hero.inputDevice.Action3 != null && hero.inputDevice.Action3.WasPressed == true;
			}
			else if (string_cs1 == inputNamePrefix + "Y / Triangle")
			{
				buttonDown = hero.inputDevice.Action4 != null && hero.inputDevice.Action4.WasPressed == true;
			}
		}

		// Applied after matching, so any press on the frame input was reset reads as false,
		// whichever control matched.
		if (hero.ui.gameInfo.inputWasResetThisFrame == true)
		{
			buttonDown = false;
		}

		return buttonDown;
	}

	/// <summary>
	/// Same name matching and inversion as GetButtonDown, but reads IsPressed, so it stays true
	/// every frame the button is held instead of only on the first frame.
	/// </summary>
	public static bool GetButton(string string_cs2, Hero hero)
	{
		bool buttonDown = false;

		// Compared against the full prefixed string, so the name must include this hero's "P" +
		// number + " " prefix to match anything.
		string inputNamePrefix = "P" + hero.player.number + " ";

		if (hero.inputDevice != null)
		{
			if (string_cs2 == inputNamePrefix + "Left Trigger Axis")
			{
				buttonDown = hero.inputDevice.LeftTrigger != null && hero.inputDevice.LeftTrigger.IsPressed == true;
			}
			else if (string_cs2 == inputNamePrefix + "Left Trigger / L2")
			{
				buttonDown = hero.inputDevice.LeftTrigger != null && hero.inputDevice.LeftTrigger.IsPressed == true;
			}
			else if (string_cs2 == inputNamePrefix + "Right Trigger Axis")
			{
				buttonDown = hero.inputDevice.RightTrigger != null && hero.inputDevice.RightTrigger.IsPressed == true;
			}
			else if (string_cs2 == inputNamePrefix + "Right Trigger / R2")
			{
				buttonDown = hero.inputDevice.RightTrigger != null && hero.inputDevice.RightTrigger.IsPressed == true;
			}
			else if (string_cs2 == inputNamePrefix + "Left Bumper / L1")
			{
				buttonDown = hero.inputDevice.LeftBumper != null && hero.inputDevice.LeftBumper.IsPressed == true;
			}
			else if (string_cs2 == inputNamePrefix + "Right Bumper / R1")
			{
				buttonDown = hero.inputDevice.RightBumper != null && hero.inputDevice.RightBumper.IsPressed == true;
			}
			else if (string_cs2 == inputNamePrefix + "D-Pad Up")
			{
				if (hero.input.invertDPadYAxis == true)
				{
					buttonDown = hero.inputDevice.DPadDown != null && hero.inputDevice.DPadDown.IsPressed == true;
				}
				else 
				{
					buttonDown = hero.inputDevice.DPadUp != null && hero.inputDevice.DPadUp.IsPressed == true;
				}
			}
			else if (string_cs2 == inputNamePrefix + "D-Pad Down")
			{
				if (hero.input.invertDPadYAxis == true)
				{
					buttonDown = hero.inputDevice.DPadUp != null && hero.inputDevice.DPadUp.IsPressed == true;
				}
				else 
				{
					buttonDown = hero.inputDevice.DPadDown != null && hero.inputDevice.DPadDown.IsPressed == true;
				}
			}
			else if (string_cs2 == inputNamePrefix + "D-Pad Left")
			{
				if (hero.input.invertDPadXAxis == true)
				{
					buttonDown = hero.inputDevice.DPadRight != null && hero.inputDevice.DPadRight.IsPressed == true;
				}
				else 
				{
					buttonDown = hero.inputDevice.DPadLeft != null && hero.inputDevice.DPadLeft.IsPressed == true;
				}
			}
			else if (string_cs2 == inputNamePrefix + "D-Pad Right")
			{
				if (hero.input.invertDPadXAxis == true)
				{
					buttonDown = hero.inputDevice.DPadLeft != null && hero.inputDevice.DPadLeft.IsPressed == true;
				}
				else 
				{
					buttonDown = hero.inputDevice.DPadRight != null && hero.inputDevice.DPadRight.IsPressed == true;
				}
			}
			else if (string_cs2 == inputNamePrefix + "Back / Select")
			{
				// The Back / Select chain here reads IsPressed on the first control the device
				// has, in the same order as GetButtonDown, so hold and press states come from one
				// control.
				if (hero.inputDevice.HasControl(InputControlType.Back) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Back).IsPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Select) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Select).IsPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Share) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Share).IsPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.View) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.View).IsPressed;
				}
			}
			else if (string_cs2 == inputNamePrefix + "Start")
			{
				if (hero.inputDevice.HasControl(InputControlType.Start) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Start).IsPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Menu) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Menu).IsPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Options) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Options).IsPressed;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Pause) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Pause).IsPressed;
				}
			}
			else if (string_cs2 == inputNamePrefix + "A / Cross")
			{
				buttonDown = hero.inputDevice.Action1 != null && hero.inputDevice.Action1.IsPressed == true;
			}
			else if (string_cs2 == inputNamePrefix + "B / Circle")
			{
				buttonDown = hero.inputDevice.Action2 != null && hero.inputDevice.Action2.IsPressed == true;
			}
			else if (string_cs2 == inputNamePrefix + "X / Square")
			{
				buttonDown = hero.inputDevice.Action3 != null && hero.inputDevice.Action3.IsPressed == true;
			}
			else if (string_cs2 == inputNamePrefix + "Y / Triangle")
			{
				buttonDown = hero.inputDevice.Action4 != null && hero.inputDevice.Action4.IsPressed == true;
			}
		}

		if (hero.ui.gameInfo.inputWasResetThisFrame == true)
		{
			buttonDown = false;
		}

		return buttonDown;
	}

	/// <summary>
	/// Mirrors GetButtonDown but reads WasReleased, so it is true only on the frame the named
	/// button is let go; the local is named buttonDown but holds the release state.
	/// </summary>
	public static bool GetButtonUp(string string_cs3, Hero hero)
	{
		bool buttonDown = false;

		string inputNamePrefix = "P" + hero.player.number + " ";

		if (hero.inputDevice != null)
		{
			if (string_cs3 == inputNamePrefix + "Left Trigger Axis")
			{
				buttonDown = hero.inputDevice.LeftTrigger != null && hero.inputDevice.LeftTrigger.WasReleased == true;
			}
			else if (string_cs3 == inputNamePrefix + "Left Trigger / L2")
			{
				buttonDown = hero.inputDevice.LeftTrigger != null && hero.inputDevice.LeftTrigger.WasReleased == true;
			}
			else if (string_cs3 == inputNamePrefix + "Right Trigger Axis")
			{
				buttonDown = hero.inputDevice.RightTrigger != null && hero.inputDevice.RightTrigger.WasReleased == true;
			}
			else if (string_cs3 == inputNamePrefix + "Right Trigger / R2")
			{
				buttonDown = hero.inputDevice.RightTrigger != null && hero.inputDevice.RightTrigger.WasReleased == true;
			}
			else if (string_cs3 == inputNamePrefix + "Left Bumper / L1")
			{
				buttonDown = hero.inputDevice.LeftBumper != null && hero.inputDevice.LeftBumper.WasReleased == true;
			}
			else if (string_cs3 == inputNamePrefix + "Right Bumper / R1")
			{
				buttonDown = hero.inputDevice.RightBumper != null && hero.inputDevice.RightBumper.WasReleased == true;
			}
			else if (string_cs3 == inputNamePrefix + "D-Pad Up")
			{
				// Inversion is applied to releases too, so with invertDPadYAxis set, letting go of
				// the physical DPadDown ends an up binding and keeps press and release paired.
				if (hero.input.invertDPadYAxis == true)
				{
					buttonDown = hero.inputDevice.DPadDown != null && hero.inputDevice.DPadDown.WasReleased == true;
				}
				else
				{
					buttonDown = hero.inputDevice.DPadUp != null && hero.inputDevice.DPadUp.WasReleased == true;
				}
			}
			else if (string_cs3 == inputNamePrefix + "D-Pad Down")
			{
				if (hero.input.invertDPadYAxis == true)
				{
					buttonDown = hero.inputDevice.DPadUp != null && hero.inputDevice.DPadUp.WasReleased == true;
				}
				else
				{
					buttonDown = hero.inputDevice.DPadDown != null && hero.inputDevice.DPadDown.WasReleased == true;
				}
			}
			else if (string_cs3 == inputNamePrefix + "D-Pad Left")
			{
				if (hero.input.invertDPadXAxis == true)
				{
					buttonDown = hero.inputDevice.DPadRight != null && hero.inputDevice.DPadRight.WasReleased == true;
				}
				else
				{
					buttonDown = hero.inputDevice.DPadLeft != null && hero.inputDevice.DPadLeft.WasReleased == true;
				}
			}
			else if (string_cs3 == inputNamePrefix + "D-Pad Right")
			{
				if (hero.input.invertDPadXAxis == true)
				{
					buttonDown = hero.inputDevice.DPadLeft != null && hero.inputDevice.DPadLeft.WasReleased == true;
				}
				else
				{
					buttonDown = hero.inputDevice.DPadRight != null && hero.inputDevice.DPadRight.WasReleased == true;
				}
			}
			else if (string_cs3 == inputNamePrefix + "Back / Select")
			{
				if (hero.inputDevice.HasControl(InputControlType.Back) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Back).WasReleased;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Select) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Select).WasReleased;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Share) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Share).WasReleased;
				}
				else if (hero.inputDevice.HasControl(InputControlType.View) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.View).WasReleased;
				}
			}
			else if (string_cs3 == inputNamePrefix + "Start")
			{
				if (hero.inputDevice.HasControl(InputControlType.Start) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Start).WasReleased;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Menu) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Menu).WasReleased;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Options) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Options).WasReleased;
				}
				else if (hero.inputDevice.HasControl(InputControlType.Pause) == true)
				{
					buttonDown = hero.inputDevice.GetControl(InputControlType.Pause).WasReleased;
				}
			}
			else if (string_cs3 == inputNamePrefix + "A / Cross")
			{
				buttonDown = hero.inputDevice.Action1 != null && hero.inputDevice.Action1.WasReleased == true;
			}
			else if (string_cs3 == inputNamePrefix + "B / Circle")
			{
				buttonDown = hero.inputDevice.Action2 != null && hero.inputDevice.Action2.WasReleased == true;
			}
			else if (string_cs3 == inputNamePrefix + "X / Square")
			{
				buttonDown = hero.inputDevice.Action3 != null && hero.inputDevice.Action3.WasReleased == true;
			}
			else if (string_cs3 == inputNamePrefix + "Y / Triangle")
			{
				buttonDown = hero.inputDevice.Action4 != null && hero.inputDevice.Action4.WasReleased == true;
			}
		}

		if (hero.ui.gameInfo.inputWasResetThisFrame == true)
		{
			buttonDown = false;
		}

		return buttonDown;
	}

	/// <summary>
	/// Returns whether an action is held this frame. The keyboard, mouse and touch branch runs for
	/// keyboard players or when gameInfo has exactly one hero. The gamepad branch runs only for
	/// non-keyboard players and only if the first branch found nothing. A lone gamepad player is
	/// therefore checked both ways, and in local co-op a gamepad player never reads the keyboard.
	/// </summary>
	public static bool GetAction(MimAction action, Hero hero)
	{
		bool actionPressed = false;
		HeroInput input = hero.input;
		
		// Check keyboard first
		if (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard || hero.ui.gameInfo.heroes.Count == 1)
		{
			// When mobile touch areas exist on the hero, those flags replace the keyboard read for
			// the actions that check them; Jump, Interact and the item and menu actions here
			// always read the keyboard.
			switch (action)
			{
				case MimAction.MoveUp:
					// mobileButtonArea's triangleUp and triangleDown answer up and down, while
					// left and right come from the separate mobileMovementArea, so either area can
					// be present without the other.
					actionPressed = hero.mobileButtonArea != null ? hero.mobileButtonArea.triangleUp : Input.GetKey(input.moveUp.keyboardKeyCode);
					break;
				case MimAction.MoveDown:
					actionPressed = hero.mobileButtonArea != null ? hero.mobileButtonArea.triangleDown : Input.GetKey(input.moveDown.keyboardKeyCode);
					break;
				case MimAction.MoveLeft:
					actionPressed = hero.mobileMovementArea != null ? hero.mobileMovementArea.movingLeft : Input.GetKey(input.moveLeft.keyboardKeyCode);
					break;
				case MimAction.MoveRight:
					actionPressed = hero.mobileMovementArea != null ? hero.mobileMovementArea.movingRight : Input.GetKey(input.moveRight.keyboardKeyCode);
					break;
				case MimAction.Jump:
					actionPressed = Input.GetKey(input.jump.keyboardKeyCode);
					break;
				case MimAction.Attack:
					// Left mouse button counts as attack beside the bound key, but only when no
					// mobile button area exists, because the ternary picks the touch flag first.
					bool mouseAttackPressed = Input.GetMouseButton(0);
					actionPressed = hero.mobileButtonArea != null ? hero.mobileButtonArea.attack : Input.GetKey(input.attack.keyboardKeyCode) || mouseAttackPressed;
					break;
				case MimAction.Interact:
					actionPressed = Input.GetKey(input.interact.keyboardKeyCode);
					break;
				case MimAction.ShieldBlock:
					// Right mouse button counts as block in the same way, so remapping the block
					// key never turns off mouse blocking.
					actionPressed = hero.mobileButtonArea != null ? hero.mobileButtonArea.shield : Input.GetKey(input.block.keyboardKeyCode) || Input.GetMouseButton(1);
					break;
				case MimAction.PrevItem:
					actionPressed = Input.GetKey(input.prevItem.keyboardKeyCode);
					break;
				case MimAction.NextItem:
					actionPressed = Input.GetKey(input.nextItem.keyboardKeyCode);
					break;
				case MimAction.ShowInventory:
					actionPressed = Input.GetKey(input.showInventory.keyboardKeyCode);
					break;
				case MimAction.CombatLog:
					actionPressed = Input.GetKey(input.combatLog.keyboardKeyCode);
					break;
				case MimAction.DevConsole:
					actionPressed = Input.GetKey(input.devConsole.keyboardKeyCode);
					break;
				case MimAction.Confirm:
					actionPressed = hero.mobileButtonArea != null ? hero.mobileButtonArea.confirm : Input.GetKey(input.confirm.keyboardKeyCode);
					break;
				case MimAction.GoBack:
					actionPressed = hero.mobileButtonArea != null ? hero.mobileButtonArea.escape : Input.GetKey(input.goBack.keyboardKeyCode);
					break;
				case MimAction.Pause:
					actionPressed = Input.GetKey(input.pause.keyboardKeyCode);
					break;
				case MimAction.ShowWeaponWheel:
					// Middle mouse (Mouse2) is a fixed second trigger for the weapon wheel beside
					// whichever key is bound.
					actionPressed = hero.mobileButtonArea != null ? hero.mobileButtonArea.wheel : Input.GetKey(input.showWeaponWheel.keyboardKeyCode) || Input.GetKey(KeyCode.Mouse2);
					break;
			}
		}
		
		// Check controller input too (as a fallback, or if it's the only thing we have available)
		if (actionPressed == false && hero.GetPlayerInputType() != LocalCoopSetupInputType.Keyboard)
		{
			// Reached only while nothing was found and the player is not on keyboard; each action
			// reads its bound gamepad string through GetButton.
			switch (action)
			{
				case MimAction.MoveUp:
					actionPressed = GetButton(input.moveUp.gamepadButtonString, hero);
					// If the bound button is not held, movement also accepts the D-pad and the
					// left stick directly, so a player who rebinds a direction can still move with
					// the stick. This path needs a device, and it reads the device's controls
					// directly rather than through GetButton.
					if (actionPressed == false && hero.inputDevice != null)
					{
						// With invertThumbstickYAxis set and the D-pad flag clear, pushing the
						// stick down makes MoveUp true, while D-pad up still means up; the two
						// flags are independent.
						actionPressed = (hero.input.invertDPadYAxis == true ? hero.inputDevice.DPadDown.IsPressed : hero.inputDevice.DPadUp.IsPressed) 
							|| (hero.input.invertThumbstickYAxis == true ? hero.inputDevice.LeftStickDown.IsPressed : hero.inputDevice.LeftStickUp.IsPressed);
					}
					break;
				case MimAction.MoveDown:
					actionPressed = GetButton(input.moveDown.gamepadButtonString, hero);
					if (actionPressed == false && hero.inputDevice != null)
					{
						actionPressed = (hero.input.invertDPadYAxis == true ? hero.inputDevice.DPadUp.IsPressed : hero.inputDevice.DPadDown.IsPressed ) 
							|| (hero.input.invertThumbstickYAxis == true ? hero.inputDevice.LeftStickUp.IsPressed : hero.inputDevice.LeftStickDown.IsPressed);
					}
					break;
				case MimAction.MoveLeft:
					actionPressed = GetButton(input.moveLeft.gamepadButtonString, hero);
					if (actionPressed == false && hero.inputDevice != null)
					{
						actionPressed = (hero.input.invertDPadXAxis == true ? hero.inputDevice.DPadRight.IsPressed : hero.inputDevice.DPadLeft.IsPressed ) 
							|| (hero.input.invertThumbstickXAxis == true ? hero.inputDevice.LeftStickRight.IsPressed : hero.inputDevice.LeftStickLeft.IsPressed);
					}
					break;
				case MimAction.MoveRight:
					actionPressed = GetButton(input.moveRight.gamepadButtonString, hero);
					if (actionPressed == false && hero.inputDevice != null)
					{
						actionPressed = (hero.input.invertDPadXAxis == true ? hero.inputDevice.DPadLeft.IsPressed : hero.inputDevice.DPadRight.IsPressed) 
							|| (hero.input.invertThumbstickXAxis == true ? hero.inputDevice.LeftStickLeft.IsPressed : hero.inputDevice.LeftStickRight.IsPressed);
					}
					break;
				case MimAction.Jump:
					actionPressed = GetButton(input.jump.gamepadButtonString, hero);
					break;
				case MimAction.Attack:
					actionPressed = GetButton(input.attack.gamepadButtonString, hero);
					break;
				case MimAction.Interact:
					// Interact checks the mobile area only in this gamepad branch, so a keyboard
					// player on a touch device reads the interact key instead.
					actionPressed = hero.mobileButtonArea != null ? hero.mobileButtonArea.interact : GetButton(input.interact.gamepadButtonString, hero);
					break;
				case MimAction.ShieldBlock:
					actionPressed = GetButton(input.block.gamepadButtonString, hero);
					break;
				case MimAction.PrevItem:
					actionPressed = GetButton(input.prevItem.gamepadButtonString, hero);
					break;
				case MimAction.NextItem:
					actionPressed = GetButton(input.nextItem.gamepadButtonString, hero);
					break;
				case MimAction.ShowInventory:
					actionPressed = GetButton(input.showInventory.gamepadButtonString, hero);
					break;
				case MimAction.CombatLog:
					actionPressed = GetButton(input.combatLog.gamepadButtonString, hero);
					break;
				case MimAction.DevConsole:
					actionPressed = GetButton(input.devConsole.gamepadButtonString, hero);
					break;
				case MimAction.Confirm:
					actionPressed = GetButton(input.confirm.gamepadButtonString, hero);
					break;
				case MimAction.GoBack:
					actionPressed = GetButton(input.goBack.gamepadButtonString, hero);
					break;
				case MimAction.Pause:
					actionPressed = GetButton(input.pause.gamepadButtonString, hero);
					break;
				case MimAction.ShowWeaponWheel:
					actionPressed = GetButton(input.showWeaponWheel.gamepadButtonString, hero);
					break;
			}
		}

		return actionPressed;
	}

	/// <summary>
	/// Release counterpart of GetAction with the same branch choice. Keyboard releases come from
	/// Input.GetKeyUp, and touch release flags are used only for Attack and ShieldBlock. Gamepad
	/// releases go through GetButtonUp with no direct D-pad or stick fallback.
	/// </summary>
	public static bool GetActionUp(MimAction action, Hero hero)
	{
		bool actionUp = false;
		HeroInput input = hero.input;

		// Check keyboard first
		if (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard || hero.ui.gameInfo.heroes.Count == 1)
		{
			switch (action)
			{
				case MimAction.MoveUp:
					actionUp = Input.GetKeyUp(input.moveUp.keyboardKeyCode);
					break;
				case MimAction.MoveDown:
					actionUp = Input.GetKeyUp(input.moveDown.keyboardKeyCode);
					break;
				case MimAction.MoveLeft:
					actionUp = Input.GetKeyUp(input.moveLeft.keyboardKeyCode);
					break;
				case MimAction.MoveRight:
					actionUp = Input.GetKeyUp(input.moveRight.keyboardKeyCode);
					break;
				case MimAction.Jump:
					actionUp = Input.GetKeyUp(input.jump.keyboardKeyCode);
					break;
				case MimAction.Attack:
					bool mouseAttackPressed = Input.GetMouseButtonUp(0);
					// The left-mouse release is read before the ternary but counts only when no
					// mobile button area exists.
					actionUp = hero.mobileButtonArea != null ? hero.mobileButtonArea.attackUp : Input.GetKeyUp(input.attack.keyboardKeyCode) || mouseAttackPressed;
					break;
				case MimAction.Interact:
					actionUp = Input.GetKeyUp(input.interact.keyboardKeyCode);
					break;
				case MimAction.ShieldBlock:
					actionUp = hero.mobileButtonArea != null ? hero.mobileButtonArea.shieldUp : Input.GetKeyUp(input.block.keyboardKeyCode) || Input.GetMouseButtonUp(1);
					break;
				case MimAction.PrevItem:
					actionUp = Input.GetKeyUp(input.prevItem.keyboardKeyCode);
					break;
				case MimAction.NextItem:
					actionUp = Input.GetKeyUp(input.nextItem.keyboardKeyCode);
					break;
				case MimAction.ShowInventory:
					actionUp = Input.GetKeyUp(input.showInventory.keyboardKeyCode);
					break;
				case MimAction.CombatLog:
					actionUp = Input.GetKeyUp(input.combatLog.keyboardKeyCode);
					break;
				case MimAction.DevConsole:
					actionUp = Input.GetKeyUp(input.devConsole.keyboardKeyCode);
					break;
				case MimAction.Confirm:
					actionUp = Input.GetKeyUp(input.confirm.keyboardKeyCode);
					break;
				case MimAction.GoBack:
					actionUp = Input.GetKeyUp(input.goBack.keyboardKeyCode);
					break;
				case MimAction.Pause:
					actionUp = Input.GetKeyUp(input.pause.keyboardKeyCode);
					break;
				case MimAction.ShowWeaponWheel:
					// A middle-mouse release also ends the weapon-wheel action, matching the
					// Mouse2 press accepted in GetAction and GetActionDown.
					actionUp = Input.GetKeyUp(input.showWeaponWheel.keyboardKeyCode) || Input.GetKeyUp(KeyCode.Mouse2);
					break;
			}
		}
		
		// Check controller input too (as a fallback, or if it's the only thing we have available)
		if (actionUp == false && hero.GetPlayerInputType() != LocalCoopSetupInputType.Keyboard)
		{
			// Gamepad releases come only from the bound button names, so a move started with the
			// stick fallback in GetAction produces no release here.
			switch (action)
			{
				case MimAction.MoveUp:
					actionUp = GetButtonUp(input.moveUp.gamepadButtonString, hero);
					break;
				case MimAction.MoveDown:
					actionUp = GetButtonUp(input.moveDown.gamepadButtonString, hero);
					break;
				case MimAction.MoveLeft:
					actionUp = GetButtonUp(input.moveLeft.gamepadButtonString, hero);
					break;
				case MimAction.MoveRight:
					actionUp = GetButtonUp(input.moveRight.gamepadButtonString, hero);
					break;
				case MimAction.Jump:
					actionUp = GetButtonUp(input.jump.gamepadButtonString, hero);
					break;
				case MimAction.Attack:
					actionUp = GetButtonUp(input.attack.gamepadButtonString, hero);
					break;
				case MimAction.Interact:
					actionUp = GetButtonUp(input.interact.gamepadButtonString, hero);
					break;
				case MimAction.ShieldBlock:
					actionUp = GetButtonUp(input.block.gamepadButtonString, hero);
					break;
				case MimAction.PrevItem:
					actionUp = GetButtonUp(input.prevItem.gamepadButtonString, hero);
					break;
				case MimAction.NextItem:
					actionUp = GetButtonUp(input.nextItem.gamepadButtonString, hero);
					break;
				case MimAction.ShowInventory:
					actionUp = GetButtonUp(input.showInventory.gamepadButtonString, hero);
					break;
				case MimAction.CombatLog:
					actionUp = GetButtonUp(input.combatLog.gamepadButtonString, hero);
					break;
				case MimAction.DevConsole:
					actionUp = GetButtonUp(input.devConsole.gamepadButtonString, hero);
					break;
				case MimAction.Confirm:
					actionUp = GetButtonUp(input.confirm.gamepadButtonString, hero);
					break;
				case MimAction.GoBack:
					actionUp = GetButtonUp(input.goBack.gamepadButtonString, hero);
					break;
				case MimAction.Pause:
					actionUp = GetButtonUp(input.pause.gamepadButtonString, hero);
					break;
				case MimAction.ShowWeaponWheel:
					actionUp = GetButtonUp(input.showWeaponWheel.gamepadButtonString, hero);
					break;
			}
		}

		return actionUp;
	}

	/// <summary>
	/// Returns whether an action was pressed this frame, using the same branch choice as GetAction.
	/// Touch _Down flags replace keyboard reads where a mobile area exists. Keyboard or mouse
	/// attacks are rate-limited and recorded in hero.timeLastAttacked. Gamepad movement falls back
	/// to D-pad and stick WasPressed.
	/// </summary>
	public static bool GetActionDown(MimAction action, Hero hero)
	{
		bool actionDown = false;
		HeroInput input = hero.input;

		// Check keyboard first
		if (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard || hero.ui.gameInfo.heroes.Count == 1)
		{
			switch (action)
			{
				case MimAction.MoveUp:
					// The mobile area exposes separate *_Down flags for presses, distinct from the
					// held flags used in GetAction.
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.triangleUp_Down : Input.GetKeyDown(input.moveUp.keyboardKeyCode);
					break;
				case MimAction.MoveDown:
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.triangleDown_Down : Input.GetKeyDown(input.moveDown.keyboardKeyCode);
					break;
				case MimAction.MoveLeft:
					// Left and right presses always read the keyboard here, even when
					// mobileMovementArea exists.
					actionDown = Input.GetKeyDown(input.moveLeft.keyboardKeyCode);
					break;
				case MimAction.MoveRight:
					actionDown = Input.GetKeyDown(input.moveRight.keyboardKeyCode);
					break;
				case MimAction.Jump:
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.jumpDown : Input.GetKeyDown(input.jump.keyboardKeyCode);
					break;
				// An attack is accepted only once attackRateLimit seconds have passed, or during
				// tutorial position 3. With timeLastAttacked 10.0 and a limit of 0.5, a press at
				// 10.3 fails (10.0 <= 9.8 is false) and leaves actionDown false, while a press at
				// 10.6 passes (10.0 <= 10.1).
				case MimAction.Attack:
					// Time Since Last Attack (for attack-rate limit and tutorial 3)
					if (hero.timeLastAttacked <= Time.time - hero.attackRateLimit || (hero.ui.tutorial.enabled && hero.ui.tutorial.position == 3))
					{
						bool mouseAttackPressed = Input.GetMouseButtonDown(0);
						actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.attackDown : Input.GetKeyDown(input.attack.keyboardKeyCode) || mouseAttackPressed;
						if (actionDown == true)
						{
							// The time is stamped only on an accepted press, so presses blocked by
							// the limit do not push the next allowed attack further back.
							hero.timeLastAttacked = Time.time;
						}
					}
					break;
				case MimAction.Interact:
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.interactDown : Input.GetKeyDown(input.interact.keyboardKeyCode);
					break;
				case MimAction.ShieldBlock:
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.shieldDown : Input.GetKeyDown(input.block.keyboardKeyCode) || Input.GetMouseButtonDown(1);
					break;
				case MimAction.PrevItem:
					actionDown = Input.GetKeyDown(input.prevItem.keyboardKeyCode);
					break;
				case MimAction.NextItem:
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.nextItemDown : Input.GetKeyDown(input.nextItem.keyboardKeyCode);
					break;
				case MimAction.ShowInventory:
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.showInventoryDown : Input.GetKeyDown(input.showInventory.keyboardKeyCode);
					break;
				case MimAction.CombatLog:
					actionDown = Input.GetKeyDown(input.combatLog.keyboardKeyCode);
					break;
				case MimAction.DevConsole:
					actionDown = Input.GetKeyDown(input.devConsole.keyboardKeyCode);
					break;
				case MimAction.Confirm:
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.confirmDown : Input.GetKeyDown(input.confirm.keyboardKeyCode);
					break;
				case MimAction.GoBack:
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.escapeDown : Input.GetKeyDown(input.goBack.keyboardKeyCode);
					break;
				case MimAction.Pause:
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.pauseDown : Input.GetKeyDown(input.pause.keyboardKeyCode);
					break;
				case MimAction.ShowWeaponWheel:
					actionDown = hero.mobileButtonArea != null ? hero.mobileButtonArea.wheelDown : Input.GetKeyDown(input.showWeaponWheel.keyboardKeyCode) || Input.GetKeyDown(KeyCode.Mouse2);
					break;
			}
		}
		
		// Check controller input too (as a fallback, or if it's the only thing we have available)
		if (actionDown == false && hero.GetPlayerInputType() != LocalCoopSetupInputType.Keyboard)
		{
			// For the gamepad, each action reads its bound name through GetButtonDown; moves fall
			// back to direct D-pad and stick presses below.
			switch (action)
			{
				case MimAction.MoveUp:
					actionDown = GetButtonDown(input.moveUp.gamepadButtonString, hero);
					if (actionDown == false && hero.inputDevice != null)
					{
						// Uses WasPressed so a held stick fires once, on the frame it crosses
						// InControl's press threshold, rather than every frame.
						actionDown = (hero.input.invertDPadYAxis == true ? hero.inputDevice.DPadDown.WasPressed : hero.inputDevice.DPadUp.WasPressed ) 
							|| (hero.input.invertThumbstickYAxis == true ? hero.inputDevice.LeftStickDown.WasPressed : hero.inputDevice.LeftStickUp.WasPressed);
					}
					break;
				case MimAction.MoveDown:
					actionDown = GetButtonDown(input.moveDown.gamepadButtonString, hero);
					if (actionDown == false && hero.inputDevice != null)
					{
						actionDown = (hero.input.invertDPadYAxis == true ? hero.inputDevice.DPadUp.WasPressed : hero.inputDevice.DPadDown.WasPressed ) 
							|| (hero.input.invertThumbstickYAxis == true ? hero.inputDevice.LeftStickUp.WasPressed : hero.inputDevice.LeftStickDown.WasPressed);
					}
					break;
				case MimAction.MoveLeft:
					actionDown = GetButtonDown(input.moveLeft.gamepadButtonString, hero);
					if (actionDown == false && hero.inputDevice != null)
					{
						actionDown = (hero.input.invertDPadXAxis == true ? hero.inputDevice.DPadRight.WasPressed : hero.inputDevice.DPadLeft.WasPressed ) 
							|| (hero.input.invertThumbstickXAxis == true ? hero.inputDevice.LeftStickRight.WasPressed : hero.inputDevice.LeftStickLeft.WasPressed);
					}
					break;
				case MimAction.MoveRight:
					actionDown = GetButtonDown(input.moveRight.gamepadButtonString, hero);
					if (actionDown == false && hero.inputDevice != null)
					{
						actionDown = (hero.input.invertDPadXAxis == true ? hero.inputDevice.DPadLeft.WasPressed : hero.inputDevice.DPadRight.WasPressed ) 
							|| (hero.input.invertThumbstickXAxis == true ? hero.inputDevice.LeftStickLeft.WasPressed : hero.inputDevice.LeftStickRight.WasPressed);
					}
					break;
				case MimAction.Jump:
					actionDown = GetButtonDown(input.jump.gamepadButtonString, hero);
					break;
				case MimAction.Attack:
					actionDown = GetButtonDown(input.attack.gamepadButtonString, hero);
					break;
				case MimAction.Interact:
					actionDown = GetButtonDown(input.interact.gamepadButtonString, hero);
					break;
				case MimAction.ShieldBlock:
					actionDown = GetButtonDown(input.block.gamepadButtonString, hero);
					break;
				case MimAction.PrevItem:
					actionDown = GetButtonDown(input.prevItem.gamepadButtonString, hero);
					break;
				case MimAction.NextItem:
					actionDown = GetButtonDown(input.nextItem.gamepadButtonString, hero);
					break;
				case MimAction.ShowInventory:
					actionDown = GetButtonDown(input.showInventory.gamepadButtonString, hero);
					break;
				case MimAction.CombatLog:
					actionDown = GetButtonDown(input.combatLog.gamepadButtonString, hero);
					break;
				case MimAction.DevConsole:
					// The empty default console string is never looked up, so the console gets no
					// gamepad press unless a non-empty saved string is present.
					if (input.devConsole.gamepadButtonString != string.Empty)
					{
						actionDown = GetButtonDown(input.devConsole.gamepadButtonString, hero);
					}
					break;
				case MimAction.Confirm:
					actionDown = GetButtonDown(input.confirm.gamepadButtonString, hero);
					break;
				case MimAction.GoBack:
					actionDown = GetButtonDown(input.goBack.gamepadButtonString, hero);
					break;
				case MimAction.Pause:
					actionDown = GetButtonDown(input.pause.gamepadButtonString, hero);
					break;
				case MimAction.ShowWeaponWheel:
					actionDown = GetButtonDown(input.showWeaponWheel.gamepadButtonString, hero);
					break;
			}
		}

		return actionDown;
	}

	/// <summary>
	/// Maps a prefixed button name to the matching font material for the player's pad. Keyboard
	/// players, names shorter than three characters and unknown names all give null.
	/// </summary>
	public static Material GetButtonMaterialFromButtonName(string buttonName, Hero hero)
	{
		Material buttonMaterial = null;

		// The length check guards Substring(3), which assumes a three-character prefix such as "P1
		// ": "P1 Right Bumper / R1" becomes "Right Bumper / R1".
		if (buttonName.Length >= 3 && hero.GetPlayerInputType() != LocalCoopSetupInputType.Keyboard)
		{
			// Remove the player number and space prefix, e.g. "P1 Back" becomes "Back"
			buttonName = buttonName.Substring(3);
			
			// Only the Xbox type gets Xbox art; every other non-keyboard input type falls through
			// to the PS3 materials.
			bool isXbox = hero.GetPlayerInputType() == LocalCoopSetupInputType.Xbox ? true : false;
			
			// Combined names such as "A / Cross" and their single-pad halves "A" and "Cross" map
			// to the same material, so either naming style shows the right icon. The trigger
			// "Axis" names are not listed and return null.
			switch (buttonName)
			{
				case "Back / Select":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxBackMaterial : hero.ui.fontManager.ps3SelectMaterial;
					break;
				case "Back":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxBackMaterial : hero.ui.fontManager.ps3SelectMaterial;
					break;
				case "Select":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxBackMaterial : hero.ui.fontManager.ps3SelectMaterial;
					break;
				case "Start":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxStartMaterial : hero.ui.fontManager.ps3StartMaterial;
					break;
				case "A / Cross":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxAMaterial : hero.ui.fontManager.ps3CrossMaterial;
					break;
				case "A":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxAMaterial : hero.ui.fontManager.ps3CrossMaterial;
					break;
				case "Cross":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxAMaterial : hero.ui.fontManager.ps3CrossMaterial;
					break;
				case "B / Circle":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxBMaterial : hero.ui.fontManager.ps3CircleMaterial;
					break;
				case "B":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxBMaterial : hero.ui.fontManager.ps3CircleMaterial;
					break;
				case "Circle":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxBMaterial : hero.ui.fontManager.ps3CircleMaterial;
					break;
				case "X / Square":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxXMaterial : hero.ui.fontManager.ps3SquareMaterial;
					break;
				case "X":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxXMaterial : hero.ui.fontManager.ps3SquareMaterial;
					break;
				case "Square":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxXMaterial : hero.ui.fontManager.ps3SquareMaterial;
					break;
				case "Y / Triangle":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxYMaterial : hero.ui.fontManager.ps3TriangleMaterial;
					break;
				case "Y":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxYMaterial : hero.ui.fontManager.ps3TriangleMaterial;
					break;
				case "Triangle":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxYMaterial : hero.ui.fontManager.ps3TriangleMaterial;
					break;
				case "Left Bumper / L1":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxLBMaterial : hero.ui.fontManager.ps3L1Material;
					break;
				case "Left Bumper":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxLBMaterial : hero.ui.fontManager.ps3L1Material;
					break;
				case "L1":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxLBMaterial : hero.ui.fontManager.ps3L1Material;
					break;
				case "Right Bumper / R1":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxRBMaterial : hero.ui.fontManager.ps3R1Material;
					break;
				case "Right Bumper":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxRBMaterial : hero.ui.fontManager.ps3R1Material;
					break;
				case "R1":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxRBMaterial : hero.ui.fontManager.ps3R1Material;
					break;
				case "Left Trigger / L2":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxLTMaterial : hero.ui.fontManager.ps3L2Material;
					break;
				case "Left Trigger":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxLTMaterial : hero.ui.fontManager.ps3L2Material;
					break;
				case "L2":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxLTMaterial : hero.ui.fontManager.ps3L2Material;
					break;
				case "Right Trigger / R2":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxRTMaterial : hero.ui.fontManager.ps3R2Material;
					break;
				case "Right Trigger":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxRTMaterial : hero.ui.fontManager.ps3R2Material;
					break;
				case "R2":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxRTMaterial : hero.ui.fontManager.ps3R2Material;
					break;
				case "D-Pad Up":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxUpMaterial : hero.ui.fontManager.ps3UpMaterial;
					break;
				case "D-Pad Down":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxDownMaterial : hero.ui.fontManager.ps3DownMaterial;
					break;
				case "D-Pad Left":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxLeftMaterial : hero.ui.fontManager.ps3LeftMaterial;
					break;
				case "D-Pad Right":
					buttonMaterial = isXbox ? hero.ui.fontManager.xboxRightMaterial : hero.ui.fontManager.ps3RightMaterial;
					break;
			}
		}

		// Null tells the caller no icon applies; the caller decides what to draw in its place.
		return buttonMaterial;
	}

	/// <summary>
	/// Same lookup as the material version, returning canvas sprites instead. It also accepts the
	/// trigger "Axis" names, so a binding stored as "P1 Left Trigger Axis" still gets the LT or L2
	/// sprite here.
	/// </summary>
	public static Sprite GetButtonSpriteFromButtonName(string buttonName, Hero hero)
	{
		Sprite buttonSprite = null;

		if (buttonName.Length >= 3 && hero.GetPlayerInputType() != LocalCoopSetupInputType.Keyboard)
		{
			// Remove the player number and space prefix, e.g. "P1 Back" becomes "Back"
			buttonName = buttonName.Substring(3);
			
			// As with materials, any non-Xbox gamepad type gets the PS3 sprite set.
			bool isXbox = hero.GetPlayerInputType() == LocalCoopSetupInputType.Xbox ? true : false;
			
			switch (buttonName)
			{
				case "Back / Select":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxBackSprite : hero.ui.newCanvas.ps3SelectSprite;
					break;
				case "Back":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxBackSprite : hero.ui.newCanvas.ps3SelectSprite;
					break;
				case "Select":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxBackSprite : hero.ui.newCanvas.ps3SelectSprite;
					break;
				case "Start":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxStartSprite : hero.ui.newCanvas.ps3StartSprite;
					break;
				case "A / Cross":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxASprite : hero.ui.newCanvas.ps3CrossSprite;
					break;
				case "A":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxASprite : hero.ui.newCanvas.ps3CrossSprite;
					break;
				case "Cross":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxASprite : hero.ui.newCanvas.ps3CrossSprite;
					break;
				case "B / Circle":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxBSprite : hero.ui.newCanvas.ps3CircleSprite;
					break;
				case "B":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxBSprite : hero.ui.newCanvas.ps3CircleSprite;
					break;
				case "Circle":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxBSprite : hero.ui.newCanvas.ps3CircleSprite;
					break;
				case "X / Square":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxXSprite : hero.ui.newCanvas.ps3SquareSprite;
					break;
				case "X":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxXSprite : hero.ui.newCanvas.ps3SquareSprite;
					break;
				case "Square":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxXSprite : hero.ui.newCanvas.ps3SquareSprite;
					break;
				case "Y / Triangle":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxYSprite : hero.ui.newCanvas.ps3TriangleSprite;
					break;
				case "Y":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxYSprite : hero.ui.newCanvas.ps3TriangleSprite;
					break;
				case "Triangle":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxYSprite : hero.ui.newCanvas.ps3TriangleSprite;
					break;
				case "Left Bumper / L1":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxLBSprite : hero.ui.newCanvas.ps3L1Sprite;
					break;
				case "Left Bumper":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxLBSprite : hero.ui.newCanvas.ps3L1Sprite;
					break;
				case "L1":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxLBSprite : hero.ui.newCanvas.ps3L1Sprite;
					break;
				case "Right Bumper / R1":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxRBSprite : hero.ui.newCanvas.ps3R1Sprite;
					break;
				case "Right Bumper":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxRBSprite : hero.ui.newCanvas.ps3R1Sprite;
					break;
				case "R1":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxRBSprite : hero.ui.newCanvas.ps3R1Sprite;
					break;
				case "Left Trigger / L2":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxLTSprite : hero.ui.newCanvas.ps3L2Sprite;
					break;
				case "Left Trigger":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxLTSprite : hero.ui.newCanvas.ps3L2Sprite;
					break;
				// The axis form shares the trigger sprite with "Left Trigger / L2" because
				// GetButtonDown reads both names from the same LeftTrigger control.
				case "Left Trigger Axis":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxLTSprite : hero.ui.newCanvas.ps3L2Sprite;
					break;
				case "L2":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxLTSprite : hero.ui.newCanvas.ps3L2Sprite;
					break;
				case "Right Trigger / R2":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxRTSprite : hero.ui.newCanvas.ps3R2Sprite;
					break;
				case "Right Trigger":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxRTSprite : hero.ui.newCanvas.ps3R2Sprite;
					break;
				case "Right Trigger Axis":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxRTSprite : hero.ui.newCanvas.ps3R2Sprite;
					break;
				case "R2":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxRTSprite : hero.ui.newCanvas.ps3R2Sprite;
					break;
				case "D-Pad Up":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxUpSprite : hero.ui.newCanvas.ps3UpSprite;
					break;
				case "D-Pad Down":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxDownSprite : hero.ui.newCanvas.ps3DownSprite;
					break;
				case "D-Pad Left":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxLeftSprite : hero.ui.newCanvas.ps3LeftSprite;
					break;
				case "D-Pad Right":
					buttonSprite = isXbox ? hero.ui.newCanvas.xboxRightSprite : hero.ui.newCanvas.ps3RightSprite;
					break;
			}
		}

		// Null is returned for keyboard players, short names and names not in the switch, such as
		// "Start" with no prefix.
		return buttonSprite;
	}
}
