/*
 * Modal prompt that rebinds one hero's input. Each frame it waits for Escape to cancel, Space to
 * pick the keyboard, or any button on the active InControl device to pick that device. Each choice
 * is written to both the hero's own GameInfo and the root NewGameInfo object. Every exit clears
 * this frame's input, restores time scale 1 and hides the prompt.
 */
using UnityEngine;
using UnityEngine.UI;

public class InputDeviceReassigner : MonoBehaviour
{
    public Hero hero;
    public Text text;

    // Update is called once per frame
    public void Update()
    {
        // The hero's position in the heroes list indexes both GameInfo copies, so the two stay
        // aligned per player.
        int heroIndex = hero.ui.gameInfo.heroes.IndexOf(hero);
        GameInfo globalGameInfo = GameObject.Find("/NewGameInfo").GetComponent<GameInfo>();

        // Escape is tested first, so it cancels even if Space or a gamepad button is also pressed
        // that frame.
        if (Input.GetKeyDown(KeyCode.Escape))
        {
            hero.ui.gameInfo.ResetInputForThisFrame();
            TimeScaleHelper.SetTimeScale(1);
            gameObject.SetActive(false);
        }
        else if (Input.GetKeyDown(KeyCode.Space))
        {
            // A null device marks keyboard control in the hero and in both joystick entries.
            hero.inputDevice = null;
            hero.ui.gameInfo.playerJoystickKeycodes[heroIndex].inputDevice = hero.inputDevice;
            globalGameInfo.playerJoystickKeycodes[heroIndex].inputDevice = hero.inputDevice;
            hero.ui.gameInfo.PlayerInputTypes[heroIndex] = LocalCoopSetupInputType.Keyboard;
            globalGameInfo.PlayerInputTypes[heroIndex] = LocalCoopSetupInputType.Keyboard;
            hero.ui.gameInfo.ResetInputForThisFrame();
            TimeScaleHelper.SetTimeScale(1);
            gameObject.SetActive(false);
        }
        else if (InControl.InputManager.ActiveDevice != null && InControl.InputManager.ActiveDevice.AnyButton.WasPressed)
        {
            hero.inputDevice = InControl.InputManager.ActiveDevice;
            hero.ui.gameInfo.playerJoystickKeycodes[heroIndex].inputDevice = hero.inputDevice;
            globalGameInfo.playerJoystickKeycodes[heroIndex].inputDevice = hero.inputDevice;
            
            // Only a Keyboard entry becomes Xbox; any other gamepad type already stored is kept.
            if (hero.ui.gameInfo.PlayerInputTypes[heroIndex] == LocalCoopSetupInputType.Keyboard)
            {
                hero.ui.gameInfo.PlayerInputTypes[heroIndex] = LocalCoopSetupInputType.Xbox;
                globalGameInfo.PlayerInputTypes[heroIndex] = LocalCoopSetupInputType.Xbox;
            }

            hero.ui.gameInfo.ResetInputForThisFrame();

            // THIS WILL ALLOW ALL CONTROLLERS TO USE LEFT STICK UP/DOWN/LEFT/RIGHT
            if (hero.inputDevice.LeftStickUp != null) 
            {
                // A stick direction now counts as pressed only past half deflection: 0.6 up
                // registers, 0.4 does not.
                hero.inputDevice.LeftStickUp.StateThreshold = 0.5f;
            }

            if (hero.inputDevice.LeftStickDown != null) 
            {
                hero.inputDevice.LeftStickDown.StateThreshold = 0.5f;
            }

            if (hero.inputDevice.LeftStickLeft != null) 
            {
                hero.inputDevice.LeftStickLeft.StateThreshold = 0.5f;
            }

            if (hero.inputDevice.LeftStickRight != null) 
            {
                hero.inputDevice.LeftStickRight.StateThreshold = 0.5f;
            }

            TimeScaleHelper.SetTimeScale(1);
            gameObject.SetActive(false);
        }
    }
}
