/*
 * Runs a pause-time screen where one hero's player views and changes their keyboard or gamepad
 * bindings. ShowControls stores the hero, pauses time, disables prefabMaster, puts the arrow on
 * the first option and activates the object, after which Update runs each frame as a two-state
 * loop keyed on waitingForInput. When not waiting, Update moves the arrow, closes the screen,
 * starts a capture, resets to defaults or unassigns the selected action. When waiting, it takes a
 * key from bigListOfKeyCodes or a button from hero.inputDevice, writes it into the selected
 * option's HeroInputOption and saves prefs. ShowPs3Buttons and UpdateAllTexts then rebuild the
 * labels and icons, while hero, keybindIndex and waitingForInput carry the state from frame to
 * frame.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Pause-time controls screen for one hero: moving the arrow, rebinding, unassigning, resetting,
/// and saving bindings.
/// </summary>
public class EditControls : MonoBehaviour
{
    /// <summary>
    /// Rows in on-screen order. keybindIndex indexes this list and UpdateArrowPosition derives the
    /// arrow height from that same index, so the list order has to match the visual layout.
    /// </summary>
    public List<KeybindOption> keybindOptions = new List<KeybindOption>();
	/// <summary>
	/// Filled once in ShowControls with the current confirm and interact names, so it is not
	/// rebuilt while the screen stays open.
	/// </summary>
	public GUIText toChangeMessage;
	/// <summary>
	/// Both console rows are shown or hidden together by input type. Only devConsole2 is compared
	/// with option GameObjects during navigation, so that skip works only if devConsole2 is one of
	/// the keybindOptions' objects.
	/// </summary>
	public GameObject devConsole1;
    public GameObject devConsole2;
	public GUIText title;
	
	/// <summary>
	/// Row the arrow points at. Every confirm, capture, cancel and unassign step in Update reads
	/// keybindOptions at this index.
	/// </summary>
	public int keybindIndex;
	/// <summary>
	/// Only its pixelInset y is changed, by UpdateArrowPosition.
	/// </summary>
	public GUITexture arrow;
	/// <summary>
	/// True from the frame an option is confirmed until a binding is applied or the capture is
	/// cancelled. While it is true, the navigation, close, confirm and unassign branches of Update
	/// do not run.
	/// </summary>
	public bool waitingForInput;
    /// <summary>
    /// Every keyboard key offered for rebinding; keys absent from this list can never be captured.
    /// </summary>
    public List<KeyCode> bigListOfKeyCodes = new List<KeyCode>();
    /// <summary>
    /// Gamepad button names; the capture code in Update writes these same strings, with a
    /// "P&lt;n&gt; " prefix, into the bindings.
    /// </summary>
    public List<string> bigListOfButtonStrings = new List<string>();
    /// <summary>
    /// These cues are played through ui.vm.PlaySoundEffect: moveArrowSound on navigation,
    /// preChangeSound when a capture starts, cancelSound on cancel, applySound on a saved change,
    /// resetSound on reset and errorSound on a rejected key.
    /// </summary>
    public AudioSource moveArrowSound;
    public AudioSource preChangeSound;
    public AudioSource cancelSound;
    public AudioSource applySound;
    public AudioSource resetSound;
    public AudioSource switchInputTypeSound;
    public AudioSource errorSound;
    public GUIText visitIxreNex;

    /// <summary>
    /// Set by ShowControls. Update dereferences it on nearly every line, so the object must not be
    /// active before ShowControls has assigned it.
    /// </summary>
    public Hero hero;
    public HeroInputOption currentHeroInputOption;
    /// <summary>
    /// Cleared at the start of every Update and set by ShowPs3Buttons when it rewrites at least one
    /// label. It gates the UpdateAllTexts call at the end of Update.
    /// </summary>
    public bool ps3ButtonsHaveBeenShown;
    /// <summary>
    /// Treated like Escape: while it is true, the next non-capturing Update closes the screen and
    /// clears it.
    /// </summary>
    public bool userTouchedTheScreen;


    /// <summary>
    /// Fills both lookup lists when the component loads. The order of the adds is the order in
    /// which Update scans for a pressed key.
    /// </summary>
    public void Awake()
    {
        // These names match the suffixes that the gamepad capture in Update writes after the "P<n>
        // " prefix, for example "Right Trigger / R2".
        bigListOfButtonStrings.Add("Back / Select");
        bigListOfButtonStrings.Add("Start");
        bigListOfButtonStrings.Add("A / Cross");
        bigListOfButtonStrings.Add("B / Circle");
        bigListOfButtonStrings.Add("X / Square");
        bigListOfButtonStrings.Add("Y / Triangle");
        bigListOfButtonStrings.Add("Left Bumper / L1");
        bigListOfButtonStrings.Add("Left Trigger / L2");
        bigListOfButtonStrings.Add("Right Bumper / R1");
        bigListOfButtonStrings.Add("Right Trigger / R2");
        bigListOfButtonStrings.Add("D-Pad Up");
        bigListOfButtonStrings.Add("D-Pad Down");
        bigListOfButtonStrings.Add("D-Pad Left");
        bigListOfButtonStrings.Add("D-Pad Right");

        // KeyCode.None comes first, so when several keys go down in one frame the earliest entry
        // in this order is the one bound.
        bigListOfKeyCodes.Add(KeyCode.None);
        // Return and Escape are not in this list, so neither can be captured as a keyboard
        // binding. KeypadEnter can be captured.
        bigListOfKeyCodes.Add(KeyCode.Backspace);
        bigListOfKeyCodes.Add(KeyCode.Delete);
        bigListOfKeyCodes.Add(KeyCode.Tab);
        bigListOfKeyCodes.Add(KeyCode.Clear);
        bigListOfKeyCodes.Add(KeyCode.Pause);
        bigListOfKeyCodes.Add(KeyCode.Space);
        bigListOfKeyCodes.Add(KeyCode.Keypad0);
        bigListOfKeyCodes.Add(KeyCode.Keypad1);
        bigListOfKeyCodes.Add(KeyCode.Keypad2);
        bigListOfKeyCodes.Add(KeyCode.Keypad3);
        bigListOfKeyCodes.Add(KeyCode.Keypad4);
        bigListOfKeyCodes.Add(KeyCode.Keypad5);
        bigListOfKeyCodes.Add(KeyCode.Keypad6);
        bigListOfKeyCodes.Add(KeyCode.Keypad7);
        bigListOfKeyCodes.Add(KeyCode.Keypad8);
        bigListOfKeyCodes.Add(KeyCode.Keypad9);
        bigListOfKeyCodes.Add(KeyCode.KeypadPeriod);
        bigListOfKeyCodes.Add(KeyCode.KeypadDivide);
        bigListOfKeyCodes.Add(KeyCode.KeypadMultiply);
        bigListOfKeyCodes.Add(KeyCode.KeypadMinus);
        bigListOfKeyCodes.Add(KeyCode.KeypadPlus);
        bigListOfKeyCodes.Add(KeyCode.KeypadEnter);
        bigListOfKeyCodes.Add(KeyCode.KeypadEquals);
        bigListOfKeyCodes.Add(KeyCode.UpArrow);
        bigListOfKeyCodes.Add(KeyCode.DownArrow);
        bigListOfKeyCodes.Add(KeyCode.RightArrow);
        bigListOfKeyCodes.Add(KeyCode.LeftArrow);
        bigListOfKeyCodes.Add(KeyCode.Insert);
        bigListOfKeyCodes.Add(KeyCode.Home);
        bigListOfKeyCodes.Add(KeyCode.End);
        bigListOfKeyCodes.Add(KeyCode.PageUp);
        bigListOfKeyCodes.Add(KeyCode.PageDown);
        bigListOfKeyCodes.Add(KeyCode.F1);
        bigListOfKeyCodes.Add(KeyCode.F2);
        bigListOfKeyCodes.Add(KeyCode.F3);
        bigListOfKeyCodes.Add(KeyCode.F4);
        bigListOfKeyCodes.Add(KeyCode.F5);
        bigListOfKeyCodes.Add(KeyCode.F6);
        bigListOfKeyCodes.Add(KeyCode.F7);
        bigListOfKeyCodes.Add(KeyCode.F8);
        bigListOfKeyCodes.Add(KeyCode.F9);
        bigListOfKeyCodes.Add(KeyCode.F10);
        bigListOfKeyCodes.Add(KeyCode.F11);
        bigListOfKeyCodes.Add(KeyCode.F12);
        bigListOfKeyCodes.Add(KeyCode.F13);
        bigListOfKeyCodes.Add(KeyCode.F14);
        bigListOfKeyCodes.Add(KeyCode.F15);
        bigListOfKeyCodes.Add(KeyCode.Alpha0);
        bigListOfKeyCodes.Add(KeyCode.Alpha1);
        bigListOfKeyCodes.Add(KeyCode.Alpha2);
        bigListOfKeyCodes.Add(KeyCode.Alpha3);
        bigListOfKeyCodes.Add(KeyCode.Alpha4);
        bigListOfKeyCodes.Add(KeyCode.Alpha5);
        bigListOfKeyCodes.Add(KeyCode.Alpha6);
        bigListOfKeyCodes.Add(KeyCode.Alpha7);
        bigListOfKeyCodes.Add(KeyCode.Alpha8);
        bigListOfKeyCodes.Add(KeyCode.Alpha9);
        bigListOfKeyCodes.Add(KeyCode.Exclaim);
        bigListOfKeyCodes.Add(KeyCode.DoubleQuote);
        bigListOfKeyCodes.Add(KeyCode.Hash);
        bigListOfKeyCodes.Add(KeyCode.Dollar);
        bigListOfKeyCodes.Add(KeyCode.Ampersand);
        bigListOfKeyCodes.Add(KeyCode.Quote);
        bigListOfKeyCodes.Add(KeyCode.LeftParen);
        bigListOfKeyCodes.Add(KeyCode.RightParen);
        bigListOfKeyCodes.Add(KeyCode.Asterisk);
        bigListOfKeyCodes.Add(KeyCode.Plus);
        bigListOfKeyCodes.Add(KeyCode.Comma);
        bigListOfKeyCodes.Add(KeyCode.Minus);
        bigListOfKeyCodes.Add(KeyCode.Period);
        bigListOfKeyCodes.Add(KeyCode.Slash);
        bigListOfKeyCodes.Add(KeyCode.Colon);
        bigListOfKeyCodes.Add(KeyCode.Semicolon);
        bigListOfKeyCodes.Add(KeyCode.Less);
        bigListOfKeyCodes.Add(KeyCode.Equals);
        bigListOfKeyCodes.Add(KeyCode.Greater);
        bigListOfKeyCodes.Add(KeyCode.Question);
        bigListOfKeyCodes.Add(KeyCode.At);
        bigListOfKeyCodes.Add(KeyCode.LeftBracket);
        bigListOfKeyCodes.Add(KeyCode.Backslash);
        bigListOfKeyCodes.Add(KeyCode.RightBracket);
        bigListOfKeyCodes.Add(KeyCode.Caret);
        bigListOfKeyCodes.Add(KeyCode.Underscore);
        bigListOfKeyCodes.Add(KeyCode.BackQuote);
        // W and S also move the arrow in Update, but those navigation branches are skipped while
        // waitingForInput is true, so both letters can still be captured as bindings.
        bigListOfKeyCodes.Add(KeyCode.A);
        bigListOfKeyCodes.Add(KeyCode.B);
        bigListOfKeyCodes.Add(KeyCode.C);
        bigListOfKeyCodes.Add(KeyCode.D);
        bigListOfKeyCodes.Add(KeyCode.E);
        bigListOfKeyCodes.Add(KeyCode.F);
        bigListOfKeyCodes.Add(KeyCode.G);
        bigListOfKeyCodes.Add(KeyCode.H);
        bigListOfKeyCodes.Add(KeyCode.I);
        bigListOfKeyCodes.Add(KeyCode.J);
        bigListOfKeyCodes.Add(KeyCode.K);
        bigListOfKeyCodes.Add(KeyCode.L);
        bigListOfKeyCodes.Add(KeyCode.M);
        bigListOfKeyCodes.Add(KeyCode.N);
        bigListOfKeyCodes.Add(KeyCode.O);
        bigListOfKeyCodes.Add(KeyCode.P);
        bigListOfKeyCodes.Add(KeyCode.Q);
        bigListOfKeyCodes.Add(KeyCode.R);
        bigListOfKeyCodes.Add(KeyCode.S);
        bigListOfKeyCodes.Add(KeyCode.T);
        bigListOfKeyCodes.Add(KeyCode.U);
        bigListOfKeyCodes.Add(KeyCode.V);
        bigListOfKeyCodes.Add(KeyCode.W);
        bigListOfKeyCodes.Add(KeyCode.X);
        bigListOfKeyCodes.Add(KeyCode.Y);
        bigListOfKeyCodes.Add(KeyCode.Z);
        bigListOfKeyCodes.Add(KeyCode.Numlock);
        bigListOfKeyCodes.Add(KeyCode.CapsLock);
        bigListOfKeyCodes.Add(KeyCode.ScrollLock);
        // Modifier and lock keys are captured the same way as any other listed key.
        bigListOfKeyCodes.Add(KeyCode.RightShift);
        bigListOfKeyCodes.Add(KeyCode.LeftShift);
        bigListOfKeyCodes.Add(KeyCode.RightControl);
        bigListOfKeyCodes.Add(KeyCode.LeftControl);
        bigListOfKeyCodes.Add(KeyCode.RightAlt);
        bigListOfKeyCodes.Add(KeyCode.LeftAlt);
        bigListOfKeyCodes.Add(KeyCode.LeftCommand);
        bigListOfKeyCodes.Add(KeyCode.LeftApple);
        bigListOfKeyCodes.Add(KeyCode.LeftWindows);
        bigListOfKeyCodes.Add(KeyCode.RightCommand);
        bigListOfKeyCodes.Add(KeyCode.RightApple);
        bigListOfKeyCodes.Add(KeyCode.RightWindows);
        bigListOfKeyCodes.Add(KeyCode.AltGr);
        bigListOfKeyCodes.Add(KeyCode.Help);
        bigListOfKeyCodes.Add(KeyCode.Print);
        bigListOfKeyCodes.Add(KeyCode.SysReq);
        bigListOfKeyCodes.Add(KeyCode.Break);
        bigListOfKeyCodes.Add(KeyCode.Menu);
    }

    /// <summary>
    /// Returns true unconditionally, so every ShowPs3Buttons call guarded by it always runs.
    /// </summary>
    public bool WeShouldShowPs3Buttons()
    {
        return true;
    }

    /// <summary>
    /// Opens the screen for newHero and pauses the game; the hero must have ui, player and input
    /// set, as everything below dereferences them.
    /// </summary>
    public void ShowControls(Hero newHero)
    {
        hero = newHero;

        // playerNames is indexed with the one-based player number, so player 1 reads entry 0.
        if (hero.ui.gameInfo.heroes.Count > 1)
        {
            // With a single hero the title is left as it was.
            title.text = "Edit controls for " + hero.ui.gameInfo.playerNames[hero.player.number - 1];
        }

        // The two dev console rows are shown only for keyboard players; arrow navigation skips
        // devConsole2 while it is hidden.
        if (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard)
        {
            devConsole1.SetActive(true);
            devConsole2.SetActive(true);
        }
        else
        {
            devConsole1.SetActive(false);
            devConsole2.SetActive(false);
        }

        // Uses Unity rich-text color tags around the current Confirm and Interact display names.
        // Rebinding either action while the screen is open does not change this text until the
        // screen is opened again.
        toChangeMessage.text = "To change an action, press <color=#dfb169>" + hero.input.confirm.GetDisplayName(hero) + "</color>.\nTo unassign an action, press <color=#dfb169>" + hero.input.interact.GetDisplayName(hero) + "</color>.";
        // Disables prefabMaster and sets timeScale to 0 while the screen is open; closing in
        // Update restores both.
        hero.ui.prefabMaster.enabled = false;
        Time.timeScale = 0;
        // Always starts with the arrow on the first option.
        keybindIndex = 0;
        // With keybindIndex at 0, the arrow is placed at y = -76, unless the list has only one
        // option, in which case the last-row offset applies.
        UpdateArrowPosition();
        if (WeShouldShowPs3Buttons())
        {
            ShowPs3Buttons();
        }
        // The object is activated last, so Update, which runs only while the object is active,
        // finds hero and keybindIndex already set.
        hero.ui.HideCornerGUIs();
        gameObject.SetActive(true);
    }

    /// <summary>
    /// Each option rebuilds its own text. Update calls this only in frames where ShowPs3Buttons set
    /// ps3ButtonsHaveBeenShown.
    /// </summary>
    public void UpdateAllTexts()
    {
        foreach (KeybindOption keybindOption in keybindOptions)
        {
            keybindOption.UpdateText();
        }
    }

    /// <summary>
    /// Runs even while the game is paused, because Update is called every frame regardless of
    /// timeScale.
    /// </summary>
    public void Update()
    {
        // Reset each frame; ShowPs3Buttons sets it again, and the final step refreshes every
        // option's text only when it does.
        ps3ButtonsHaveBeenShown = false;
        // Shorthand for the hero's UI. Update still dereferences hero on its first line, before
        // any branch runs.
        MyUI ui = hero.ui;
        // During a capture only three outcomes exist: cancel, apply a binding, or wait another
        // frame.
        if (waitingForInput)
        {
            // Keyboard rebinding waits for a key press; gamepad players fall through to the device
            // checks below.
            if (Input.anyKeyDown && hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard)
            {
                // Escape or the Pause action cancels the capture, so neither can be bound through
                // this path.
                if (Input.GetKeyDown(KeyCode.Escape) || HeroInput.GetActionDown(MimAction.Pause, hero))
                {
                    ui.vm.PlaySoundEffect(cancelSound);
                    waitingForInput = false;
                    keybindOptions[keybindIndex].UpdateText();
                    if (WeShouldShowPs3Buttons())
                    {
                        ShowPs3Buttons();
                    }
                }
                else
                {
                    if (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard)
                    {
                        // The scan stops at the first listed key that reads as pressed, so the
                        // list order decides between keys pressed in the same frame.
                        foreach (KeyCode keyCode in bigListOfKeyCodes)
                        {
                            if (Input.GetKeyDown(keyCode))
                            {
                                bool showErrorSound = false;
                                // Enum names come from ToString; KeyCode.A becomes "A", for
                                // example.
                                string keyCodeString = keyCode.ToString();
                                // A key name starting with "Joystick" is rejected with the error
                                // sound and capture stays open; a name shorter than 8 characters
                                // is never compared.
                                if (keyCodeString.Length >= 8 && keyCodeString.Substring(0, 8) == "Joystick")
                                {
                                    showErrorSound = true;
                                }
                                else
                                {
                                    // The new key is written straight into the option's
                                    // HeroInputOption, which is the object that UpdateText and the
                                    // later save read from.
                                    keybindOptions[keybindIndex].GetHeroInputOption().keyboardKeyCode = keyCode;
                                }

                                if (showErrorSound)
                                {
                                    ui.vm.PlaySoundEffect(errorSound);
                                }
                                else
                                {
                                    //save
                                    PlayerPrefsManager.SavePlayerPrefs();
                                    keybindOptions[keybindIndex].UpdateText();
                                    if (WeShouldShowPs3Buttons())
                                    {
                                        ShowPs3Buttons();
                                    }
                                    // Ending the capture here means the next frame goes back to
                                    // navigation handling.
                                    waitingForInput = false;
                                    ui.vm.PlaySoundEffect(applySound);
                                }
                                // Stops after the first listed key that went down this frame.
                                break;
                            }
                        }
                    }
                }
            }
            else if (Input.GetKeyDown(KeyCode.Escape) || HeroInput.GetActionDown(MimAction.Pause, hero))
            {
                // Gamepad players reach this cancel, because the branch above requires the
                // keyboard input type. A keyboard player who presses no key this frame can also
                // cancel here through the Pause action.
                ui.vm.PlaySoundEffect(cancelSound);
                waitingForInput = false;
                keybindOptions[keybindIndex].UpdateText();
                if (WeShouldShowPs3Buttons())
                {
                    ShowPs3Buttons();
                }
            }
            else
            {
                // Without an input device, capture waits until a cancel arrives.
                if (hero.inputDevice != null)
                {
                    // The prefix ties the binding to this player, e.g. player 2 pressing A stores
                    // "P2 A / Cross".
                    string stringPrefix = "P" + hero.player.number + " ";
                    // Set by whichever device check matched. The binding is saved and the capture
                    // ends only when it is true; otherwise waitingForInput stays set and the next
                    // frame checks again.
                    bool applyC = false;
                    // Checks are made in this order, so if two buttons go down in the same frame
                    // the earlier one wins; the null checks cover devices without a given control.
                    if (hero.inputDevice.RightTrigger != null && hero.inputDevice.RightTrigger.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "Right Trigger / R2";
                        applyC = true;
                    }
                    else if (hero.inputDevice.LeftTrigger != null && hero.inputDevice.LeftTrigger.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "Left Trigger / L2";
                        applyC = true;
                    }
                    else if (hero.inputDevice.DPadUp != null && hero.inputDevice.DPadUp.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "D-Pad Up";
                        applyC = true;
                    }
                    else if (hero.inputDevice.DPadDown != null && hero.inputDevice.DPadDown.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "D-Pad Down";
                        applyC = true;
                    }
                    else if (hero.inputDevice.DPadLeft != null && hero.inputDevice.DPadLeft.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "D-Pad Left";
                        applyC = true;
                    }
                    else if (hero.inputDevice.DPadRight != null && hero.inputDevice.DPadRight.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "D-Pad Right";
                        applyC = true;
                    }
                    else if (hero.inputDevice.LeftBumper != null && hero.inputDevice.LeftBumper.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "Left Bumper / L1";
                        applyC = true;
                    }
                    else if (hero.inputDevice.RightBumper != null && hero.inputDevice.RightBumper.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "Right Bumper / R1";
                        applyC = true;
                    }
                    else if (hero.inputDevice.Action1 != null && hero.inputDevice.Action1.WasPressed)
                    {
                        // Action1 to Action4 are InControl's face buttons. Each is stored under
                        // the combined Xbox / PlayStation name from bigListOfButtonStrings.
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "A / Cross";
                        applyC = true;
                    }
                    else if (hero.inputDevice.Action2 != null && hero.inputDevice.Action2.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "B / Circle";
                        applyC = true;
                    }
                    else if (hero.inputDevice.Action3 != null && hero.inputDevice.Action3.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "X / Square";
                        applyC = true;
                    }
                    else if (hero.inputDevice.Action4 != null && hero.inputDevice.Action4.WasPressed)
                    {
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "Y / Triangle";
                        applyC = true;
                    }
                    else if (hero.inputDevice.HasControl(InControl.InputControlType.Back) && hero.inputDevice.GetControl(InControl.InputControlType.Back).WasPressed ||
                             hero.inputDevice.HasControl(InControl.InputControlType.Select) && hero.inputDevice.GetControl(InControl.InputControlType.Select).WasPressed ||
                             hero.inputDevice.HasControl(InControl.InputControlType.Share) && hero.inputDevice.GetControl(InControl.InputControlType.Share).WasPressed ||
                             hero.inputDevice.HasControl(InControl.InputControlType.View) && hero.inputDevice.GetControl(InControl.InputControlType.View).WasPressed)
                    {
                        // Back, Select, Share and View all produce the single "Back / Select"
                        // binding. HasControl is checked before GetControl because these controls
                        // are looked up by type rather than through a device property.
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "Back / Select";
                        applyC = true;
                    }
                    else if (hero.inputDevice.HasControl(InControl.InputControlType.Start) && hero.inputDevice.GetControl(InControl.InputControlType.Start).WasPressed ||
                             hero.inputDevice.HasControl(InControl.InputControlType.Menu) && hero.inputDevice.GetControl(InControl.InputControlType.Menu).WasPressed ||
                             hero.inputDevice.HasControl(InControl.InputControlType.Options) && hero.inputDevice.GetControl(InControl.InputControlType.Options).WasPressed ||
                             hero.inputDevice.HasControl(InControl.InputControlType.Pause) && hero.inputDevice.GetControl(InControl.InputControlType.Pause).WasPressed)
                    {
                        // Start, Menu, Options and Pause all become "Start". The cancel check
                        // above runs first, so if one of these controls also fires the Pause
                        // action, the press cancels the capture instead of binding.
                        keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = stringPrefix + "Start";
                        applyC = true;
                    }
                
                    if (applyC)
                    {
                        // Unlike the keyboard path, the gamepad path never rejects a matched
                        // button, so every match is saved and applied.
                        PlayerPrefsManager.SavePlayerPrefs();
                        keybindOptions[keybindIndex].UpdateText();
                        ShowPs3Buttons();
                        waitingForInput = false;
                        ui.vm.PlaySoundEffect(applySound);
                    }
                }
            }
        }
        else if (Input.GetKeyDown(KeyCode.Escape) || HeroInput.GetActionDown(MimAction.Pause, hero) || HeroInput.GetActionDown(MimAction.GoBack, hero) || userTouchedTheScreen)
        {
            // The touch flag is cleared first so that it cannot close the screen again the next
            // time it opens.
            userTouchedTheScreen = false;
            // Closing writes the input to a file through HeroInput, in addition to the PlayerPrefs
            // saves made after each individual change.
            HeroInput.SaveInputToFile(hero);
            hero.ui.gameInfo.ResetInputForThisFrame();
            // Time is restored through TimeScaleHelper, although ShowControls set Time.timeScale
            // to 0 directly.
            TimeScaleHelper.SetTimeScale(1);
            hero.ui.prefabMaster.enabled = true;
            hero.ui.vm.PlaySoundEffect(hero.ui.editControlsCloseSound);
            hero.ui.ShowCornerGUIs();
            // Deactivating the object stops Update until ShowControls opens the screen again.
            gameObject.SetActive(false);
        }
        else if (Input.GetKeyDown(KeyCode.S) || Input.GetKeyDown(KeyCode.DownArrow) || HeroInput.GetActionDown(MimAction.MoveDown, hero) || hero.inputAxisHelper.thumbstickDown_getKeyDown || hero.inputAxisHelper.dpadDown_getKeyDown)
        {
            // Moving down from the last row wraps to 0. With 5 options, index 4 goes to 0.
            if (keybindIndex < keybindOptions.Count-1)
            {
                keybindIndex++;
                // A hidden devConsole2 row is stepped over. If it sits at index 3, pressing down
                // from index 2 lands on index 4.
                if (keybindOptions[keybindIndex].gameObject == devConsole2 && devConsole2.activeSelf == false)
                {
                    keybindIndex++;
                }
            }
            else
            {
                keybindIndex = 0;
            }
            hero.ui.vm.PlaySoundEffect(moveArrowSound);
            UpdateArrowPosition();
        }
        else if (Input.GetKeyDown(KeyCode.W) || Input.GetKeyDown(KeyCode.UpArrow) || HeroInput.GetActionDown(MimAction.MoveUp, hero) || hero.inputAxisHelper.thumbstickUp_getKeyDown || hero.inputAxisHelper.dpadUp_getKeyDown)
        {
            // Moving up past the first option wraps to the last one.
            if (keybindIndex > 0)
            {
                keybindIndex--;
                // Same skip going upward: with a hidden devConsole2 at index 3, pressing up from
                // index 4 lands on index 2.
                if (keybindOptions[keybindIndex].gameObject == devConsole2 && devConsole2.activeSelf == false)
                {
                    keybindIndex--;
                }
            }
            else
            {
                // Moving up from index 0 selects the last row, for example index 4 of 5.
                keybindIndex = keybindOptions.Count-1;
            }
            hero.ui.vm.PlaySoundEffect(moveArrowSound);
            UpdateArrowPosition();
        }
        else if (Input.GetKeyDown(KeyCode.Return) || HeroInput.GetActionDown(MimAction.Confirm, hero))
        {
            // Reset reinitialises the hero's input and broadcasts UpdateText so every option below
            // this object refreshes.
            if (keybindOptions[keybindIndex].keyBind == KeyBind.ResetToDefaults)
            {
                // Resetting rebinds every action at once and does not go through the capture
                // branch. Unlike apply and unassign, PlayerPrefsManager.SavePlayerPrefs is not
                // called here.
                hero.input.Init(hero, true);
                BroadcastMessage("UpdateText");
                ui.vm.PlaySoundEffect(resetSound);
                if (WeShouldShowPs3Buttons())
                {
                    ShowPs3Buttons();
                }
            }
            else
            {
                // The SwitchInputType and SwitchInputDriver options do nothing when confirmed.
                if (keybindOptions[keybindIndex].keyBind == KeyBind.SwitchInputType)
                {
                }
                else if (keybindOptions[keybindIndex].keyBind == KeyBind.SwitchInputDriver)
                {
                }
                else
                {
                    // The cue plays before the label changes to the prompt. The label keeps the
                    // prompt until cancel or apply calls UpdateText on this option.
                    ui.vm.PlaySoundEffect(preChangeSound);
                    if (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard)
                    {
                        keybindOptions[keybindIndex].GetComponent<GUIText>().text = "PRESS ANY KEY";
                    }
                    else
                    {
                        keybindOptions[keybindIndex].GetComponent<GUIText>().text = "PRESS ANY BUTTON";
                        // Clears the old icon while waiting so only the prompt text is visible.
                        keybindOptions[keybindIndex].buttonIcon.material = null;
                    }
                    // From here the next frames are handled by the capture branch at the top of
                    // Update.
                    waitingForInput = true;
                }
            }
        }
        else if (HeroInput.GetActionDown(MimAction.Interact, hero))
        {
            // Interact is checked after Confirm, so if both fire in the same frame the option is
            // confirmed rather than unassigned.
            if (hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard)
            {
                // The keyboard action becomes unbound by taking KeyCode.None.
                keybindOptions[keybindIndex].GetHeroInputOption().keyboardKeyCode = KeyCode.None;
            }
            else
            {
                // An unassigned gamepad binding is an empty string with no "P<n> " prefix, unlike
                // captured bindings.
                keybindOptions[keybindIndex].GetHeroInputOption().gamepadButtonString = string.Empty;
            }
            
            //save
            PlayerPrefsManager.SavePlayerPrefs();
            keybindOptions[keybindIndex].UpdateText();
            ShowPs3Buttons();
            waitingForInput = false;
            hero.ui.vm.PlaySoundEffect(applySound);
        }

        if (ps3ButtonsHaveBeenShown)
        {
            // Runs after ShowPs3Buttons has written its labels in this frame, letting every option
            // rebuild its text afterwards.
            UpdateAllTexts();
        }
    }

    /// <summary>
    /// Arrow height in pixels: index 2 gives -76 + 2 * -26 = -128; the last option sits 14 px lower
    /// to match its extra gap.
    /// </summary>
    public void UpdateArrowPosition()
    {
        float arrowPosY = -76 + keybindIndex * -26;

        // Because the test is >=, only the last index gets the extra offset. With 6 options, index
        // 5 gives -76 + 5 * -26 - 14 = -220.
        if (keybindIndex >= keybindOptions.Count-1)
        {
            arrowPosY += -14;
        }
        
        // Rect is a struct, so it is copied, changed and assigned back. Setting arrow.pixelInset.y
        // directly would not compile.
        Rect thisRect = arrow.pixelInset;
        thisRect.y = arrowPosY;
        arrow.pixelInset = thisRect;
    }

    /// <summary>
    /// Rewrites the label and icon of each option that has a Player1_Controller binding; options
    /// that match no case keep their current text.
    /// </summary>
    public void ShowPs3Buttons()
    {
        GUIText guiText = null;
        // Gamepad labels are padded with spaces to make room for the button icon in front of them.
        string spaceFiller = hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard ? string.Empty : "       ";
        // Built in the same "P<n> " form that the gamepad capture stores, so icon lookups match
        // the captured names.
        string stringPrefix = "P" + hero.player.number + " ";
        
        foreach (KeybindOption keybindOption in keybindOptions)
        {
            guiText = keybindOption.GetComponent<GUIText>();
            // Re-shows any icon that was hidden, before its material is set below.
            if (keybindOption.buttonIcon != null && keybindOption.buttonIcon.gameObject.activeSelf == false)
            {
                keybindOption.buttonIcon.gameObject.SetActive(true);
            }

            string buttonString = null;
            Material buttonIconMaterial = null;
            // Cleared by the default case. Only options whose player1ControllerKeyBind matches a
            // case get a new label and icon.
            bool setTextProperly = true;
            // The switch reads player1ControllerKeyBind, not keyBind, so Reset and other
            // non-controller rows fall to the default case and keep their text.
            switch (keybindOption.player1ControllerKeyBind)
            {
                case KeyBind.Player1_Controller_MoveLeft:
                    buttonString = hero.input.moveLeft.GetDisplayName(hero);
                    break;
                case KeyBind.Player1_Controller_MoveRight:
                    buttonString = hero.input.moveRight.GetDisplayName(hero);
                    break;
                case KeyBind.Player1_Controller_Jump:
                    buttonString = hero.input.jump.GetDisplayName(hero);
                    break;
                case KeyBind.Player1_Controller_Interact:
                    // The interact case also updates the hero's interaction prompt icon, whatever
                    // the input type.
                    buttonString = hero.input.interact.GetDisplayName(hero);
                    // The interaction prompt's controller icon shows the bound button's material.
                    hero.interactionText.controllerButton.material = HeroInput.GetButtonMaterialFromButtonName(stringPrefix + buttonString, hero);
                    break;
                case KeyBind.Player1_Controller_Attack:
                    buttonString = hero.input.attack.GetDisplayName(hero);
                    break;
                case KeyBind.Player1_Controller_Block:
                    buttonString = hero.input.block.GetDisplayName(hero);
                    break;
                case KeyBind.Player1_Controller_SwitchWeaponUp:
                    buttonString = hero.input.prevItem.GetDisplayName(hero);
                    break;
                case KeyBind.Player1_Controller_SwitchWeaponDown:
                    buttonString = hero.input.nextItem.GetDisplayName(hero);
                    break;
                // Has no display name, so its label becomes just the padding.
                case KeyBind.Player1_Controller_SwitchInventoryType:
                    break;
                case KeyBind.Player1_Controller_ShowCombatLog:
                    buttonString = hero.input.combatLog.GetDisplayName(hero);
                    break;
                case KeyBind.Player1_Controller_ShowInventory:
                    buttonString = hero.input.showInventory.GetDisplayName(hero);
                    break;
                case KeyBind.Player1_Controller_ShowWeaponWheel:
                    buttonString = hero.input.showWeaponWheel.GetDisplayName(hero);
                    break;
                case KeyBind.Player1_Controller_DevConsole:
                    buttonString = hero.input.devConsole.GetDisplayName(hero);
                    break;
                default:
                    setTextProperly = false;
                    break;
            }

            if (setTextProperly)
            {
                // For a gamepad player whose jump display name is "X", the label becomes seven
                // spaces followed by "X". A keyboard player gets just "X".
                guiText.text = spaceFiller + buttonString;

                if (keybindOption.buttonIcon != null)
                {
                    // The material is looked up by the player-prefixed name, the same form the
                    // capture code stores.
                    buttonIconMaterial = HeroInput.GetButtonMaterialFromButtonName(stringPrefix + buttonString, hero);
                    keybindOption.buttonIcon.material = buttonIconMaterial;
                }

                // Set once at least one label was rewritten, which makes Update call
                // UpdateAllTexts at the end of the frame.
                ps3ButtonsHaveBeenShown = true;
            }
        }
    }
}
