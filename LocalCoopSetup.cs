/*
 * Runs the local co-op setup screen as a step machine: pick a player count, enter each player's
 * name, pick each player's input type, optionally map controller buttons, then hand everything to
 * the dungeon scene. Each InitStep_ method first clears the UI with ResetGameObjects, then sets
 * currentStep, the directive text and the navigable choices. Update polls the keyboard and
 * InControl devices every frame and reads that input according to currentStep. Accepted entries
 * are appended to the per-player lists, and backing out removes the last entries.
 * InitStep_LoadDungeon copies those lists into a GameInfo object that survives the scene load.
 */
using UnityEngine;
using System;
using System.Collections.Generic;
using InControl;

public class LocalCoopSetup : MonoBehaviour
{
	/// <summary>
	/// Shaken by ShakeWithError together with errorSound whenever an entry or input choice is
	/// rejected.
	/// </summary>
	public LocalCoopSetupCameraShaker cameraShaker = null;
	public AudioSource errorSound = null;
	/// <summary>
	/// Choices the player can currently move between, in navigation order. Each InitStep_ method
	/// rebuilds this list through ClearChoices. While it is empty, Update skips up/down navigation
	/// and choice confirmation and hides choiceGlow.
	/// </summary>
	public List<GUIText> choices = new List<GUIText>();
	/// <summary>
	/// Filled once in Start with buttons 0 to 19 for joysticks 1 to 4, which is 80 key codes.
	/// </summary>
	public List<KeyCode> possibleJoystickKeycodes = new List<KeyCode>();
	/// <summary>
	/// Keys that type into the name box. Alpha0 to Alpha9 add digits; any other key adds its
	/// KeyCode name, upper-cased while Shift is held.
	/// </summary>
	public List<KeyCode> inputKeyCodes = new List<KeyCode>();
	
	public OnscreenKeyboard onscreenKeyboard = null;
	
	public GUIText title = null;
	
	public GameObject columnPrefab = null;
	public GameObject mainMenu = null;
	public GameObject columnsContainer = null;
	
	/// <summary>
	/// Decides how Update reads Escape and confirm input, and which step Escape returns to.
	/// </summary>
	public LocalCoopSetupStep currentStep;
	
	public GUIText directive = null;
	public GUIText choice0 = null;
	public GUIText choice1 = null;
	public GUIText choice2 = null;
	public GUIText choice3 = null;
	/// <summary>
	/// The highlighted option. Navigation finds it with choices.IndexOf, and the HowManyPlayers and
	/// input-type cases compare its text against the exact labels set by the InitStep_ methods.
	/// </summary>
	public GUIText choice = null;
	/// <summary>
	/// Placed next to the highlighted choice every frame, and hidden when there are no choices.
	/// </summary>
	public GUITexture choiceGlow = null;
	/// <summary>
	/// Shows the name of the next button to map during the PlayerMapButtons step.
	/// </summary>
	public GUIText buttonToPress = null;
	/// <summary>
	/// Rebuilt from empty every frame in Update.
	/// </summary>
	public GUIText connectedGamepads = null;
	public GameObject inputBox = null;
	public GUIText inputBoxInput = null;
	
	/// <summary>
	/// Entry n holds player n+1's name, trimmed of surrounding spaces when it is confirmed.
	/// </summary>
	public List<string> playerNames = new List<string>();
	/// <summary>
	/// One entry per player whose input choice was accepted. FinishSettingUpCurrentPlayerInput
	/// reads the last entry, and KeyboardHasBeenChosen searches the whole list.
	/// </summary>
	public List<LocalCoopSetupInputType> playerInputTypes = new List<LocalCoopSetupInputType>();
	public List<LocalCoopSetupJoystickKeycodes> playerJoystickKeycodes = new List<LocalCoopSetupJoystickKeycodes>();
	public List<int> joystickNumbers = new List<int>();
	/// <summary>
	/// Devices already claimed by a player. Update ignores InputManager.ActiveDevice while it is in
	/// this list, so a claimed pad cannot navigate or confirm for the next player. Keyboard players
	/// add a null entry.
	/// </summary>
	public List<InputDevice> assignedInputDevices = new List<InputDevice>();

	/// <summary>
	/// Target count set in the HowManyPlayers step. Name entry repeats until playerNames reaches
	/// this count.
	/// </summary>
	public int players;
	public GameObject leftBlockContainer = null;
	public GameObject rightBlockContainer = null;
	public GameObject leftWallTileContainer = null;

	public AudioSource confirmSound = null;
	public AudioSource escapeSound = null;
	public AudioSource keyDownSound = null;
	public AudioSource letsPlay = null;
	public AudioSource pleaseEnterYourNames = null;
	public AudioSource pleaseSelectYourInputTypes = null;
	public AudioSource loading = null;
	public AudioSource music = null;
	
	//These two values allow the game to take input from console
	public bool needToEscape = false;
	/// <summary>
	/// Both flags are reset to false in Update as soon as they are acted on, so each request is
	/// handled once.
	/// </summary>
	public bool needToConfirm = false;
	
	[Header("Wii U")]
	public GUIText consoleInstructionText = null;
	/// <summary>
	/// This class only reads these three lists, copying them into GameInfo when the dungeon loads.
	/// </summary>
	public List<WiiUControllerType> wiiUControllerTypes = new List<WiiUControllerType>();
	public List<int> wiiUClassicControllerIndexes = new List<int>();
	public List<int> wiiUProControllerIndexes = new List<int>();
	
	/// <summary>
	/// Counts the ClassicController entries in wiiUControllerTypes. For example, [Classic, Pro,
	/// Classic] gives 2.
	/// </summary>
	public int TotalClassicControllers
	{
		get
		{
			int result = 0;
			
			for (int i = 0; i < wiiUControllerTypes.Count; i++)
			{
				WiiUControllerType type = wiiUControllerTypes[i];
				if (type == WiiUControllerType.ClassicController)
				{
					result++;
				}
			}
		
			return result;
		}
	}
	
	/// <summary>
	/// Counts the ProController entries in wiiUControllerTypes the same way.
	/// </summary>
	public int TotalProControllers
	{
		get
		{
			int result = 0;
			
			for (int i = 0; i < wiiUControllerTypes.Count; i++)
			{
				WiiUControllerType type = wiiUControllerTypes[i];
				if (type == WiiUControllerType.ProController)
				{
					result++;
				}
			}
		
			return result;
		}
	}	
	
	
	
	/// <summary>
	/// Keeps the two block containers on the screen edges. The left x becomes the world x of screen
	/// pixel 0, and the right x becomes the world x of Screen.width. Only x changes; y and z keep
	/// their values. Update calls this every frame, so the containers follow the screen edges if
	/// the screen size changes.
	/// </summary>
	public void RepositionBlockContainers()
	{
		Vector3 newPositionLeft = leftBlockContainer.transform.position;
		newPositionLeft.x = Camera.main.ScreenToWorldPoint(new Vector2(0, 0)).x;
		leftBlockContainer.transform.position = newPositionLeft;
		
		Vector3 newPositionRight = rightBlockContainer.transform.position;
		newPositionRight.x = Camera.main.ScreenToWorldPoint(new Vector2(Screen.width, 0)).x;
		rightBlockContainer.transform.position = newPositionRight;
	}
	
	
	/// <summary>
	/// Prepares the scene, restores saved volumes, shows the menu and opens the player-count step.
	/// The music is scheduled to start after the letsPlay clip's length.
	/// </summary>
	public void Start()
	{
		//Change title if keyboard co-op
		if (GameObject.FindWithTag ("KEYBOARD_COOP") != null)
		{
			title.text = "Tallowmere Keyboard Co-op Setup";
		}

		//Destroy NewGameInfo if co-op setup was started that way
		GameObject newGameObject = GameObject.Find ("/NewGameInfo");
		// Clears out a leftover NewGameInfo, which InitStep_LoadDungeon creates with
		// DontDestroyOnLoad, so a stale object does not outlive this new setup.
		if (newGameObject != null)
		{
			Destroy (newGameObject);
		}
		
		//Set audio
		AudioListener.volume = 1.0f;
		
		//Fill background with wall tiles
		{
			// Clones the wall tile container repeatedly, placing clone n exactly 3n units right of
			// the template: 3, 6, 9 and so on. The loop stops only once a clone's screen x reaches
			// twice the screen width, so it relies on larger world x projecting further right on
			// screen.
			bool repeat = true;
			int totalNewWalls = 0;
			
			while (repeat == true)
			{	
				GameObject newWallTiles = (GameObject)GameObject.Instantiate(leftWallTileContainer, leftWallTileContainer.transform.position, Quaternion.identity);
				totalNewWalls++;
				newWallTiles.transform.parent = leftWallTileContainer.transform.parent;
				Vector3 position = newWallTiles.transform.position;
				position.x += totalNewWalls * 3;
				newWallTiles.transform.position = position;
				
				if (Camera.main.WorldToScreenPoint(newWallTiles.transform.position).x >= Screen.width * 2)
				{
					repeat = false;
				}
			}
		}
				
		// Saved levels run from 0 to 10 and default to 10 when no key exists. Volume is level /
		// 10, so level 7 gives 0.7.
		int totalSfxVolumeLevels = 10;
		int sfxVolumeLevel = PlayerPrefs.HasKey("SfxVolumeLevel") ? PlayerPrefs.GetInt("SfxVolumeLevel"): totalSfxVolumeLevels;
		int totalMusicVolumeLevels = 10;
		int musicVolumeLevel = PlayerPrefs.HasKey("MusicVolumeLevel") ? PlayerPrefs.GetInt("MusicVolumeLevel"): totalMusicVolumeLevels;
		
		confirmSound.volume = sfxVolumeLevel * (1.0f / totalSfxVolumeLevels);
		escapeSound.volume = sfxVolumeLevel * (1.0f / totalSfxVolumeLevels);
		keyDownSound.volume = sfxVolumeLevel * (1.0f / totalSfxVolumeLevels);

		// This call appends on every use, so it must run only once per scene start or the list
		// would hold duplicates.
		AddPossibleJoystickKeycodes();

		columnsContainer.SetActive(false);
		mainMenu.SetActive(true);

		// Must come after the menu is activated. It fills the choices and selects "Two" as the
		// default.
		InitStep_HowManyPlayers();
		
		music.volume = musicVolumeLevel * (1.0f / totalMusicVolumeLevels);
		// The delay equals the letsPlay clip length in seconds. This method does not play that
		// clip itself.
		Invoke("PlayMusic", letsPlay.clip.length);
	}
	
	public void PlayMusic()
	{
		music.Play();
	}
	
	/// <summary>
	/// Appends the 20 button codes for each of joysticks 1 to 4, in joystick order and then button
	/// order.
	/// </summary>
	public void AddPossibleJoystickKeycodes()
	{
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button0);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button1);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button2);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button3);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button4);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button5);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button6);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button7);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button8);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button9);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button10);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button11);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button12);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button13);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button14);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button15);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button16);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button17);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button18);
		possibleJoystickKeycodes.Add(KeyCode.Joystick1Button19);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button0);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button1);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button2);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button3);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button4);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button5);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button6);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button7);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button8);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button9);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button10);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button11);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button12);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button13);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button14);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button15);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button16);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button17);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button18);
		possibleJoystickKeycodes.Add(KeyCode.Joystick2Button19);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button0);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button1);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button2);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button3);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button4);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button5);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button6);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button7);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button8);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button9);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button10);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button11);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button12);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button13);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button14);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button15);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button16);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button17);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button18);
		possibleJoystickKeycodes.Add(KeyCode.Joystick3Button19);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button0);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button1);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button2);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button3);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button4);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button5);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button6);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button7);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button8);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button9);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button10);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button11);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button12);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button13);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button14);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button15);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button16);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button17);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button18);
		possibleJoystickKeycodes.Add(KeyCode.Joystick4Button19);
	}
	
	/// <summary>
	/// Counts every player whose input type is anything but Keyboard. For example, [Xbox, Keyboard,
	/// PlayStation] gives 2.
	/// </summary>
	public int GetCurrentJoystickNumber()
	{
		int result = 0;
		
		foreach (LocalCoopSetupInputType type in playerInputTypes)
		{
			if (type != LocalCoopSetupInputType.Keyboard)
			{
				result++;
			}
		}
		
		return result;
	}
	
	/// <summary>
	/// Picks the next step once a player's input choice or latest button mapping is in. The player
	/// is finished when the input type is Keyboard or when buttonsFinal has as many entries as
	/// buttons. A finished player's mapping is saved if complete, then the dungeon loads once every
	/// name has a keycode group; otherwise the next player picks an input type. An unfinished
	/// player goes on to map the next button. playerInputTypes must not be empty.
	/// </summary>
	public void FinishSettingUpCurrentPlayerInput(LocalCoopSetupJoystickKeycodes currentKeycodeGroup)
	{
		LocalCoopSetupInputType type = playerInputTypes[playerInputTypes.Count - 1];
		
		bool joystickFinished = currentKeycodeGroup.buttonsFinal.Count == currentKeycodeGroup.buttons.Count;
		
		if (type == LocalCoopSetupInputType.Keyboard || joystickFinished)
		{
			if (joystickFinished)
			{
				SaveJoystickButtons();
			}
		
			// playerJoystickKeycodes gains one group per accepted player, so equal counts mean
			// every named player has an input.
			if (playerJoystickKeycodes.Count == playerNames.Count)
			{
				InitStep_LoadDungeon();
			}
			else
			{
				InitStep_PlayerChooseInputType();
			}
		}
		else
		{
			InitStep_PlayerMapButtons();
		}
	}
			
	/// <summary>
	/// Runs each frame in this order: Escape handling, which returns early; the gamepad list;
	/// button-mapping presses, which return early; choice navigation and confirmation; glow
	/// placement; and name typing.
	/// </summary>
	public void Update()
	{
		bool escape = false;
		
		InputDevice activeDevice = null;
		
		// activeDevice stays null when the active device is already claimed, so claimed pads
		// cannot navigate, confirm or type for another player.
		if (assignedInputDevices.Contains(InputManager.ActiveDevice) == false)
		{
			activeDevice = InputManager.ActiveDevice;
		}
		
		//Because onscreenKeyboard's revealing algorithm is a bit glitchy, we'll just tell it to manually toggle capslock
		if (onscreenKeyboard.gameObject.activeSelf == true)
		{
			if (activeDevice != null)
			{
				if (activeDevice.LeftTrigger != null && activeDevice.LeftTrigger.WasPressed == true)
				{
					onscreenKeyboard.ToggleCapslock();
				}
			}
		}

		bool choiceMade = false;
		
		// Runs before any early return, so the containers are placed on every frame.
		RepositionBlockContainers();
		
		bool escapePressed = false;
		
		escapePressed = Input.GetKeyDown(KeyCode.Escape);
		
		// Escape checks InputManager.ActiveDevice directly rather than activeDevice, so a pad that
		// is already claimed can still back out. The local escape flag is never set.
		if (escape || needToEscape || escapePressed || (InputManager.ActiveDevice != null && InputManager.ActiveDevice.Action2 != null && InputManager.ActiveDevice.Action2.WasPressed == true))
		{
			needToEscape = false;
			escapeSound.Play();
		
			//Go back to previous step and update accordingly
				
			if (currentStep == LocalCoopSetupStep.HowManyPlayers)
			{
				ResetGameObjects();
				
				directive.text = "Returning to the dungeon...";
				consoleInstructionText.gameObject.SetActive(false);
				choiceGlow.gameObject.SetActive(false);
				
				Application.LoadLevel("Dungeon-Day14");
			}
			else if (currentStep == LocalCoopSetupStep.PlayerEnterName)
			{
				//From player names, go back to the correct step
				if (playerNames.Count > 0)
				{
					playerNames.RemoveAt(playerNames.Count - 1);
					InitStep_PlayerEnterName();
				}
				else
				{
					InitStep_HowManyPlayers();
				}
			}
			else if (currentStep == LocalCoopSetupStep.PlayerChooseInputType)
			{
				//From chosing an input device, go back to the correct step
				
				if (playerInputTypes.Count > 0)
				{
					playerInputTypes.RemoveAt(playerInputTypes.Count - 1);
					joystickNumbers.RemoveAt(joystickNumbers.Count - 1);
					assignedInputDevices.RemoveAt(assignedInputDevices.Count - 1);
					
					playerJoystickKeycodes.RemoveAt(playerJoystickKeycodes.Count - 1);
					InitStep_PlayerChooseInputType();
				}
				else
				{
					playerNames.RemoveAt(playerNames.Count - 1);
					InitStep_PlayerEnterName();
				}
			}
			else if (currentStep == LocalCoopSetupStep.PlayerMapButtons)
			{
				bool goBackToInputTypeChoosing = false;
				
				if (playerJoystickKeycodes.Count > 0)
				{
					LocalCoopSetupJoystickKeycodes currentGroup = playerJoystickKeycodes[playerJoystickKeycodes.Count - 1];
					
					//Go back a single button
					if (currentGroup.buttonsFinal.Count > 0)
					{
						currentGroup.buttonsFinal.RemoveAt(currentGroup.buttonsFinal.Count - 1);
						currentGroup.axisNames.RemoveAt(currentGroup.axisNames.Count - 1);
						InitStep_PlayerMapButtons();
					}
					//Go back to input choosing
					else
					{
						goBackToInputTypeChoosing = true;
					}
				}
				else
				{
					goBackToInputTypeChoosing = true;
				}
				
				//Go back to input choosing
				if (goBackToInputTypeChoosing == true)
				{
					playerInputTypes.RemoveAt(playerInputTypes.Count - 1);
					joystickNumbers.RemoveAt(joystickNumbers.Count - 1);
					playerJoystickKeycodes.RemoveAt(playerJoystickKeycodes.Count - 1);
					InitStep_PlayerChooseInputType();
				}
			}
							
			// Nothing else is processed on a frame where Escape was handled.
			return;
		}
		
		//Check joysticks
		int newJoystickNumber = 0;
		
		connectedGamepads.text = string.Empty;
		
		if (GameObject.FindWithTag ("KEYBOARD_COOP") != null)
		{
			connectedGamepads.text = string.Empty;
		}
		else
		{
			String[] joysticks = Input.GetJoystickNames();
			
			if (joysticks.Length > 0)
			{
				connectedGamepads.text += "\n\n\nGamepads detected:";
				int index = 1;
				foreach (string joystick in joysticks)
				{
					connectedGamepads.text += "\n" + joystick;
					index++;
				}
			}
			else
			{
				connectedGamepads.text += "\n\nWarning:  No gamepads detected";
			}
		}
		
		bool buttonPressed = false;
		
		LocalCoopSetupJoystickKeycodes currentGroup_ = null;
		if (currentStep == LocalCoopSetupStep.PlayerMapButtons)
		{
			buttonPressed = false;
			int playerIndex = playerJoystickKeycodes.Count;
			newJoystickNumber = GetCurrentJoystickNumber();
			currentGroup_ = playerJoystickKeycodes[playerIndex - 1];
			ControllerSetupButton currentButton = new ControllerSetupButton();
			currentButton.displayName = currentGroup_.buttons[currentGroup_.buttonsFinal.Count].displayName;
		
			//Xbox controller
			{
				if
				(
					activeDevice != null && (
					activeDevice.Action1 != null && activeDevice.Action1.WasPressed == true ||
					activeDevice.HasControl(InputControlType.Start) && activeDevice.GetControl(InputControlType.Start).WasPressed == true ||
					activeDevice.HasControl(InputControlType.Menu) && activeDevice.GetControl(InputControlType.Menu).WasPressed == true ||
					activeDevice.HasControl(InputControlType.Options) && activeDevice.GetControl(InputControlType.Options).WasPressed == true ||
					activeDevice.HasControl(InputControlType.Pause) && activeDevice.GetControl(InputControlType.Pause).WasPressed == true)
				)
				{
					currentGroup_.inputDevice = activeDevice;
					
					buttonPressed = true;
					
					//Xbox, PS3 controllers can be "assigned" an input device
					assignedInputDevices.Add(activeDevice);
					// Starts rumble as feedback. CancelVibrations sets it back to zero on claimed
					// devices.
					activeDevice.Vibrate(0.5f, 0.15f);
					confirmSound.Play();
				}
			}
			
		}
		
		// Returns straight away so the same press is not also read as a menu confirmation on this
		// frame.
		if (buttonPressed == true)
		{
			FinishSettingUpCurrentPlayerInput(currentGroup_);
			return;
		}
		
		//Handle controller input navigation
		if (choices.Count > 0)
		{
			bool arrowUpPressed = false;
			bool arrowDownPressed = false;
			bool wPressed = false;
			bool sPressed = false;
			sPressed = Input.GetKeyDown(KeyCode.DownArrow) || Input.GetKeyDown(KeyCode.S);
			wPressed = Input.GetKeyDown(KeyCode.UpArrow) || Input.GetKeyDown(KeyCode.W);
						
			
			//To next choice
			if
			(
				arrowDownPressed ||
				sPressed ||
				(activeDevice != null && activeDevice.LeftStickDown != null && activeDevice.LeftStickDown.WasPressed == true) ||
				(activeDevice != null && activeDevice.DPadDown != null && activeDevice.DPadDown.WasPressed == true)
			)
			{
				int currentIndex = choices.IndexOf(choice);
				currentIndex++;
				
				if ((choices.Count) == currentIndex)
				{
					currentIndex = 0;
				}
			
				SelectChoice(choices[currentIndex]);
			}
			//To previous choice
			else if
			(
				arrowUpPressed ||
				wPressed ||
				(activeDevice != null && activeDevice.LeftStickUp != null && activeDevice.LeftStickUp.WasPressed == true) ||
				(activeDevice != null && activeDevice.DPadUp != null && activeDevice.DPadUp.WasPressed == true)
			)
			{
				int currentIndex = choices.IndexOf(choice);
				currentIndex--;
				
				if (currentIndex < 0)
				{
					currentIndex = choices.Count - 1;
				}
			
				SelectChoice(choices[currentIndex]);
			}
			
		}
		
		// Return, E and Action1 on an unclaimed device confirm the choice. spacePressed is never
		// set.
		bool spacePressed = false;
		bool ePressed = Input.GetKeyDown(KeyCode.Return) || Input.GetKeyDown(KeyCode.E);
		
		//Choice Making
		if (choices.Count > 0)
		{
			if (spacePressed || ePressed || (activeDevice != null && activeDevice.Action1 != null && activeDevice.Action1.WasPressed == true))
			{
				bool choiceConfirmed = true;
				
				switch (currentStep)
				{
					case LocalCoopSetupStep.HowManyPlayers:
				
						// Matches the labels set in InitStep_HowManyPlayers. Any other text leaves
						// players unchanged.
						switch (choice.text)
						{
							case "Two":
								players = 2;
								break;
							case "Three":
								players = 3;
								break;
							case "Four":
								players = 4;
								break;
						}
						
						//Prepare next step
						InitStep_PlayerEnterName();
						
						break;
				
					case LocalCoopSetupStep.PlayerChooseInputType:
						//Add to PlayerInputType
						
						LocalCoopSetupJoystickKeycodes joystickKeycodes = new LocalCoopSetupJoystickKeycodes();
					
						newJoystickNumber = 1;
						foreach (int number in joystickNumbers)
						{
							if (number > 0)
							{
								newJoystickNumber = number + 1;
							}
						}
						
						if (spacePressed)
						{
							//Spacebar
						}
						else if (ePressed == false && choice.text == "PlayStation Gamepad" && activeDevice != null && activeDevice.Action1 != null && activeDevice.Action1.WasPressed == true)
						{
							playerInputTypes.Add(LocalCoopSetupInputType.PlayStation);
							
							//Assign PlayStation controller to this joystickKeycode group
							joystickKeycodes.inputDevice = activeDevice;
							assignedInputDevices.Add(activeDevice);
						}
						else if (ePressed == false && (choice.text == "Xbox Gamepad" || choice.text == "Xbox Gamepad with TattieBogle driver") && activeDevice != null && activeDevice.Action1 != null && activeDevice.Action1.WasPressed == true)
						{	
							playerInputTypes.Add(LocalCoopSetupInputType.Xbox);
							
							//Assign Xbox controller to this joystickKeycode group
							joystickKeycodes.inputDevice = activeDevice;
							assignedInputDevices.Add(activeDevice);
						}
						else if (ePressed && (choice.text == "Keyboard & Mouse" || choice.text == "Keyboard"))
						{		
							//Assign a null InputDevice because it doesn't have one
							assignedInputDevices.Add(null);
							
							playerInputTypes.Add(LocalCoopSetupInputType.Keyboard);
						}
						else
						{
							choiceConfirmed = false;
							ShakeWithError();
						}
						
						if (choiceConfirmed == true)
						{
							//Don't configure buttons to a specific joystick number if it's a keyboard
							newJoystickNumber = 0;
										
							joystickNumbers.Add(newJoystickNumber);
							
							//Go ahead and fill in the key codes (joysticks and keyboard)
							joystickKeycodes.Setup(LocalCoopSetupInputType.Keyboard);
							playerJoystickKeycodes.Add(joystickKeycodes);
							
							FinishSettingUpCurrentPlayerInput(joystickKeycodes);
						}
					
						break;
				}
			
				// Only an accepted choice plays the confirm sound. choiceMade is set even on
				// rejection, so name typing is skipped for the rest of the frame.
				if (choiceConfirmed == true)
				{
					confirmSound.Play();
				}
				
				choiceMade = true;
			}
		}
		
		//Always move glow next to choice
		if (choices.Count > 0)
		{		
			// Moves the glow so its pixel-inset y sits 18 pixels below the chosen text's
			// screen-rect centre. A centre of 300 gives 282.
			Rect glowPixelInset = choiceGlow.pixelInset;
			glowPixelInset.y = choice.GetScreenRect().center.y - 18f;
			
			choiceGlow.pixelInset = glowPixelInset;
			
			if (choiceGlow.gameObject.activeSelf == false)
			{
				choiceGlow.gameObject.SetActive(true);
			}
		}
		else if (choiceGlow.gameObject.activeSelf == true)
		{
			choiceGlow.gameObject.SetActive(false);
		}
		
		//Stop here if a choice was made this frame
		if (choiceMade)
		{
			return;
		}
		
		//Handle keystroking for name input
		if (inputBox.activeSelf == true)
		{
			//Max 18 letters. If that's too many, we need to fix the font size or begin looping and adding new text lines
			if (inputBoxInput.text.Length < 18)
			{
				//Add letters when input keys are pressed
				foreach (KeyCode key in inputKeyCodes)
				{
					if (Input.GetKeyDown(key))
					{
						if (key == KeyCode.Alpha0)
						{
							inputBoxInput.text += "0";
							keyDownSound.Play();
						}
						else if (key == KeyCode.Alpha1)
						{
							inputBoxInput.text += "1";
							keyDownSound.Play();
						}
						else if (key == KeyCode.Alpha2)
						{
							inputBoxInput.text += "2";
							keyDownSound.Play();
						}
						else if (key == KeyCode.Alpha3)
						{
							inputBoxInput.text += "3";
							keyDownSound.Play();
						}
						else if (key == KeyCode.Alpha4)
						{
							inputBoxInput.text += "4";
							keyDownSound.Play();
						}
						else if (key == KeyCode.Alpha5)
						{
							inputBoxInput.text += "5";
							keyDownSound.Play();
						}
						else if (key == KeyCode.Alpha6)
						{
							inputBoxInput.text += "6";
							keyDownSound.Play();
						}
						else if (key == KeyCode.Alpha7)
						{
							inputBoxInput.text += "7";
							keyDownSound.Play();
						}
						else if (key == KeyCode.Alpha8)
						{
							inputBoxInput.text += "8";
							keyDownSound.Play();
						}
						else if (key == KeyCode.Alpha9)
						{
							inputBoxInput.text += "9";
							keyDownSound.Play();
						}
						//Upper case
						else if (Input.GetKey(KeyCode.LeftShift) || Input.GetKey(KeyCode.RightShift))
						{
							inputBoxInput.text += key.ToString().ToUpper();
							keyDownSound.Play();
						}
						//Lower case
						else
						{
							inputBoxInput.text += key.ToString().ToLower();
							keyDownSound.Play();
						}
					}
				}
			}

			//Fill in spaces
			if (Input.GetKeyDown(KeyCode.Space))
			{
				if (inputBoxInput.text.Length == 0 || inputBoxInput.text.Substring(inputBoxInput.text.Length - 1, 1) != " ")
				{
					inputBoxInput.text += " ";
					keyDownSound.Play();
				}
			}

			bool backspacePressed = false;
		
			backspacePressed = Input.GetKeyDown(KeyCode.Backspace);
			
			// Backspace or Action3 on an unclaimed device removes the last character. An empty box
			// is left as it is.
			if (backspacePressed || (activeDevice != null && activeDevice.Action3 != null && activeDevice.Action3.WasPressed == true))
			{
				if (inputBoxInput.text.Length > 0)
				{
					//Delete a letter on left
					inputBoxInput.text = inputBoxInput.text.Substring(0, inputBoxInput.text.Length - 1);
					keyDownSound.Play();
				}
			}
			
			bool enterPressed = false;
			
			enterPressed = Input.GetKeyDown(KeyCode.Return);
		
			// Submits on Return, on Start from an unclaimed device, or when needToConfirm is set.
			if (enterPressed || (activeDevice != null && activeDevice.HasControl(InputControlType.Start) && activeDevice.GetControl(InputControlType.Start).WasPressed == true || needToConfirm == true))
			{
				needToConfirm = false;
				
				// An empty box is rejected with a shake. A box holding only spaces passes this
				// check and is stored as an empty string after Trim.
				if (inputBoxInput.text.Length > 0)
				{
					switch (currentStep)
					{
						case LocalCoopSetupStep.PlayerEnterName:
							//Complete entering name input, go to next step
							confirmSound.Play();
							playerNames.Add(inputBoxInput.text.Trim());
							
							// Stays on name entry until the list reaches the chosen player count,
							// then moves to input types.
							if (playerNames.Count < players)
							{
								InitStep_PlayerEnterName();
							}
							else
							{
								//Prepare next step
								InitStep_PlayerChooseInputType();
							}
							break;
					}
				}
				else
				{
					ShakeWithError();
				}
			}
		}
	}
	
	/// <summary>
	/// Sets rumble to zero on every claimed device, skipping the null entries of keyboard players.
	/// </summary>
	public void CancelVibrations()
	{
		foreach (InputDevice device in assignedInputDevices)
		{
			if (device != null)
			{
				device.Vibrate(0f);
			}
		}
	}
	
	public void ShakeWithError()
	{
		cameraShaker.Shake();
		errorSound.Play();
	}
	
	/// <summary>
	/// Also plays the key sound, so setting a step's default selection makes a sound too.
	/// </summary>
	public void SelectChoice(GUIText newChoice)
	{
		choice = newChoice;
		keyDownSound.Play();
	}
	
	/// <summary>
	/// Writes the same text to the choice and to its child named "TextShadow", then shows the
	/// choice. That child must exist and have a GUIText.
	/// </summary>
	public void SetChoiceText(GUIText choice, string newString)
	{
		choice.text = newString;
		choice.transform.Find("TextShadow").GetComponent<GUIText>().text = newString;
		choice.gameObject.SetActive(true);
	}

	/// <summary>
	/// Empties the navigable list and hides all four choice slots. SetChoiceText shows only the
	/// slots a step uses again.
	/// </summary>
	public void ClearChoices()
	{
		choices.Clear();
		
		choice0.gameObject.SetActive(false);
		choice1.gameObject.SetActive(false);
		choice2.gameObject.SetActive(false);
		choice3.gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Clears and shows the name box. Outside keyboard co-op it moves the directive to y 1.3 and
	/// the box to y 1.24, then shows the onscreen keyboard for any device. ResetGameObjects moves
	/// both back.
	/// </summary>
	public void EnableInputBox()
	{
		
		inputBoxInput.text = string.Empty;
		inputBox.SetActive(true);
		
		
		if (GameObject.FindWithTag ("KEYBOARD_COOP") == null)
		{
			onscreenKeyboard.useAnyInputDevice = true;
			
			Vector3 newDirectivePosition = directive.transform.localPosition;
			newDirectivePosition.y = 1.3f;
			directive.transform.localPosition = newDirectivePosition;
			
			Vector3 newInputBoxPosition = inputBox.transform.localPosition;
			newInputBoxPosition.y = 1.24f;
			inputBox.transform.localPosition = newInputBoxPosition;
			
			onscreenKeyboard.gameObject.SetActive(true);
		}
	}
	
	/// <summary>
	/// Shared teardown run before every step: hides the name box, onscreen keyboard, choices and
	/// button prompt, and restores their resting heights.
	/// </summary>
	public void ResetGameObjects()
	{
		inputBox.SetActive(false);
		onscreenKeyboard.gameObject.SetActive(false);
		ClearChoices();
		
		Vector3 newDirectivePosition = directive.transform.localPosition;
		newDirectivePosition.y = 1.156498f;
		directive.transform.localPosition = newDirectivePosition;
		
		Vector3 newInputBoxPosition = inputBox.transform.localPosition;
		newInputBoxPosition.y = 1.09f;
		inputBox.transform.localPosition = newInputBoxPosition;
		
		buttonToPress.gameObject.SetActive(false);
	}

	/// <summary>
	/// Offers Two, Three and Four, with Two selected first.
	/// </summary>
	public void InitStep_HowManyPlayers()
	{
		ResetGameObjects();	//Resets transform and hides inputBox
		
		currentStep = LocalCoopSetupStep.HowManyPlayers;
		
		
		directive.text = "How many players?";
		choices.Add(choice0);
		choices.Add(choice1);
		choices.Add(choice2);
		SetChoiceText(choice0, "Two");
		SetChoiceText(choice1, "Three");
		SetChoiceText(choice2, "Four");
		
		//Set first choice as default
		SelectChoice(choices[0]);
	}
	
	/// <summary>
	/// Prompts player playerNames.Count + 1 and pre-fills the name from the previous setup if there
	/// was one. With one name entered, it reads "PreviousPlayerName2", and without that key it
	/// shows "Player 2".
	/// </summary>
	public void InitStep_PlayerEnterName()
	
	{
		ResetGameObjects();	//Resets transform and hides inputBox		
	
		currentStep = LocalCoopSetupStep.PlayerEnterName;
		
		int index = playerNames.Count + 1;
		
		directive.text = "Please enter Player " + index + "\'s name:";
		EnableInputBox();
		
		if (PlayerPrefs.HasKey("PreviousPlayerName" + index))
		{
			inputBoxInput.text = PlayerPrefs.GetString("PreviousPlayerName" + index);
		}
		else
		{
			inputBoxInput.text = "Player " + index;
		}
	}
	
	/// <summary>
	/// Asks the next player without an input type; that player's name must already exist. Keyboard
	/// co-op offers only "Keyboard". Otherwise both gamepads are offered, and "Keyboard &amp;
	/// Mouse" is offered only while no player has taken the keyboard, so at most one keyboard
	/// player is possible here.
	/// </summary>
	public void InitStep_PlayerChooseInputType()
	{
		ResetGameObjects();	//Resets transform and hides inputBox		
	
		int index = playerInputTypes.Count + 1;
		
		directive.text = "Player " + index + " (" + playerNames[index - 1] + "), choose your input type:";
				
		currentStep = LocalCoopSetupStep.PlayerChooseInputType;
		
		if (GameObject.FindWithTag ("KEYBOARD_COOP") != null)
		{
			choices.Add(choice0);
		}
		else
		{
			choices.Add(choice0);
			choices.Add(choice1);
			
			if (KeyboardHasBeenChosen() == false)
			{
				choices.Add(choice2);
			}
		}
		
		if (GameObject.FindWithTag ("KEYBOARD_COOP") != null)
		{
			SetChoiceText(choice0, "Keyboard");
		}
		else if (KeyboardHasBeenChosen() == false)
		{
			SetChoiceText(choice0, "Xbox Gamepad");
			SetChoiceText(choice1, "PlayStation Gamepad");
			SetChoiceText(choice2, "Keyboard & Mouse");
		}
		else
		{
			SetChoiceText(choice0, "Xbox Gamepad");
			SetChoiceText(choice1, "PlayStation Gamepad");
		}
		
		//Set first choice as default
		SelectChoice(choices[0]);
	}
	
	private bool KeyboardHasBeenChosen()
	{
		return playerInputTypes.Contains(LocalCoopSetupInputType.Keyboard);
	}
	
	/// <summary>
	/// Prompts for the first unmapped button of the latest group, buttons[buttonsFinal.Count]. With
	/// 3 buttons mapped, it shows buttons[3].
	/// </summary>
	public void InitStep_PlayerMapButtons()
	{
		ResetGameObjects();	//Resets transform and hides inputBox		
	
		currentStep = LocalCoopSetupStep.PlayerMapButtons;
				
		int index = playerJoystickKeycodes.Count;
		
		LocalCoopSetupJoystickKeycodes keycodes = playerJoystickKeycodes[index - 1];
		
		ControllerSetupButton currentButton = keycodes.buttons[keycodes.buttonsFinal.Count];
		
		directive.text = "Player " + index + " (" + playerNames[index - 1] + "), please press:";

		buttonToPress.text = currentButton.displayName.ToUpper();
		buttonToPress.gameObject.SetActive(true);
	}

	/// <summary>
	/// Ends the setup: stores each name under "PreviousPlayerName" plus its one-based index for the
	/// next setup. It then copies names, input types, keycode groups, joystick numbers and the
	/// console controller lists into a new GameInfo, and loads the dungeon.
	/// </summary>
	public void InitStep_LoadDungeon()
	{
		//Save player names for convenience
		PlayerPrefsManager.SavePlayerPrefs();

		ResetGameObjects();
		
		directive.text = "Loading...";
		consoleInstructionText.gameObject.SetActive(false);
	
		currentStep = LocalCoopSetupStep.LoadingDungeon;
		
		GameObject newGameInfoObject = new GameObject();
		newGameInfoObject.name = "NewGameInfo";
		// Keeps the object alive through LoadLevel so the dungeon scene can read the GameInfo.
		DontDestroyOnLoad(newGameInfoObject);
		
		GameInfo gameInfo = newGameInfoObject.AddComponent<GameInfo>();
		gameInfo.gameMode = GameMode.LocalCoop;
		gameInfo.totalPlayers = playerNames.Count;
		
		//copy contents over
		int index = 1;
		foreach (string playerName in playerNames)
		{
			gameInfo.playerNames.Add(playerName);
			
			//Remember the previous player name so we can fill the name box the next game setup
			PlayerPrefs.SetString("PreviousPlayerName" + index, playerName);
			index++;
		}
		
		// Called again after the names are written so those PlayerPrefs entries are included.
		PlayerPrefsManager.SavePlayerPrefs();
		
		foreach (LocalCoopSetupInputType type in playerInputTypes)
		{
			gameInfo.PlayerInputTypes.Add(type);
		}
		
		foreach (LocalCoopSetupJoystickKeycodes joystickKeycodes in playerJoystickKeycodes)
		{
			gameInfo.playerJoystickKeycodes.Add(joystickKeycodes);
		}
		
		foreach (int number in joystickNumbers)
		{
			gameInfo.joystickNumbers.Add(number);
		}
		
		//WiiU controller info
		foreach (WiiUControllerType type in wiiUControllerTypes)
		{
			gameInfo.wiiUControllerTypes.Add(type);
		}
		
		foreach (int index_ in wiiUClassicControllerIndexes)
		{
			gameInfo.wiiUClassicControllerIndexes.Add(index_);
		}
		
		foreach (int index_ in wiiUProControllerIndexes)
		{
			gameInfo.wiiUProControllerIndexes.Add(index_);
		}

		Application.LoadLevel("Dungeon-Day14");
	}
	
	/// <summary>
	/// Saves the latest group's first 16 mapped key codes as "Player{n}_PS3Controller_{button}",
	/// where n is the number of groups; player 2 writes "Player2_PS3Controller_Up". The fixed order
	/// is 0 to 3 for the directions, 4 Select, 5 Start, 6 to 9 the face buttons, 10 to 12 L1 to L3,
	/// and 13 to 15 R1 to R3. buttonsFinal needs at least 16 entries.
	/// </summary>
	public void SaveJoystickButtons()
	{
		int index = playerJoystickKeycodes.Count;
		
		LocalCoopSetupJoystickKeycodes keycodes = playerJoystickKeycodes[index - 1];
		
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_Up", keycodes.buttonsFinal[0].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_Down", keycodes.buttonsFinal[1].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_Left", keycodes.buttonsFinal[2  ].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_Right", keycodes.buttonsFinal[3].keyCode.ToString());
		
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_Select", keycodes.buttonsFinal[4].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_Start", keycodes.buttonsFinal[5].keyCode.ToString());
		
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_Triangle", keycodes.buttonsFinal[6].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_Circle", keycodes.buttonsFinal[7].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_Cross", keycodes.buttonsFinal[8].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_Square", keycodes.buttonsFinal[9].keyCode.ToString());
		
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_L1", keycodes.buttonsFinal[10].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_L2", keycodes.buttonsFinal[11].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_L3", keycodes.buttonsFinal[12].keyCode.ToString());
		
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_R1", keycodes.buttonsFinal[13].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_R2", keycodes.buttonsFinal[14].keyCode.ToString());
		PlayerPrefs.SetString("Player" + index + "_PS3Controller_R3", keycodes.buttonsFinal[15].keyCode.ToString());
	}

}
