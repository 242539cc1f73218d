/*
 * On-screen input inspector for InControl devices. Start fills two lists of control types once,
 * and Update reads them every frame. Update rewrites a UI text with the active device's name, the
 * digital controls currently pressed and the raw values of the analog controls the device has.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class InControlAndroidDebugger : MonoBehaviour
{
    public Text text;
    /// <summary>
    /// Digital controls checked for presses; Start appends to whatever the inspector already put
    /// here, so a type listed twice prints twice.
    /// </summary>
    public List<InControl.InputControlType> inputControlTypes = new List<InControl.InputControlType>();
    /// <summary>
    /// Analog controls whose raw values are shown, filled the same way as the digital list.
    /// </summary>
    public List<InControl.InputControlType> analogInputControlTypes = new List<InControl.InputControlType>();

    // Start is called before the first frame update
    void Start()
    {
        // The four D-pad directions are added first, so their lines appear above the numbered
        // buttons when several are held.
        inputControlTypes.Add(InControl.InputControlType.DPadUp);
        inputControlTypes.Add(InControl.InputControlType.DPadDown);
        inputControlTypes.Add(InControl.InputControlType.DPadLeft);
        inputControlTypes.Add(InControl.InputControlType.DPadRight);

        // Button0 through Button19, twenty generic button slots in ascending order, which is also
        // the order their lines appear in.
        inputControlTypes.Add(InControl.InputControlType.Button0);
        inputControlTypes.Add(InControl.InputControlType.Button1);
        inputControlTypes.Add(InControl.InputControlType.Button2);
        inputControlTypes.Add(InControl.InputControlType.Button3);
        inputControlTypes.Add(InControl.InputControlType.Button4);
        inputControlTypes.Add(InControl.InputControlType.Button5);
        inputControlTypes.Add(InControl.InputControlType.Button6);
        inputControlTypes.Add(InControl.InputControlType.Button7);
        inputControlTypes.Add(InControl.InputControlType.Button8);
        inputControlTypes.Add(InControl.InputControlType.Button9);
        inputControlTypes.Add(InControl.InputControlType.Button10);
        inputControlTypes.Add(InControl.InputControlType.Button11);
        inputControlTypes.Add(InControl.InputControlType.Button12);
        inputControlTypes.Add(InControl.InputControlType.Button13);
        inputControlTypes.Add(InControl.InputControlType.Button14);
        inputControlTypes.Add(InControl.InputControlType.Button15);
        inputControlTypes.Add(InControl.InputControlType.Button16);
        inputControlTypes.Add(InControl.InputControlType.Button17);
        inputControlTypes.Add(InControl.InputControlType.Button18);
        inputControlTypes.Add(InControl.InputControlType.Button19);

        // Analog0 through Analog19, twenty generic axes, each printed only if the active device
        // reports it.
        analogInputControlTypes.Add(InControl.InputControlType.Analog0);
        analogInputControlTypes.Add(InControl.InputControlType.Analog1);
        analogInputControlTypes.Add(InControl.InputControlType.Analog2);
        analogInputControlTypes.Add(InControl.InputControlType.Analog3);
        analogInputControlTypes.Add(InControl.InputControlType.Analog4);
        analogInputControlTypes.Add(InControl.InputControlType.Analog5);
        analogInputControlTypes.Add(InControl.InputControlType.Analog6);
        analogInputControlTypes.Add(InControl.InputControlType.Analog7);
        analogInputControlTypes.Add(InControl.InputControlType.Analog8);
        analogInputControlTypes.Add(InControl.InputControlType.Analog9);
        analogInputControlTypes.Add(InControl.InputControlType.Analog10);
        analogInputControlTypes.Add(InControl.InputControlType.Analog11);
        analogInputControlTypes.Add(InControl.InputControlType.Analog12);
        analogInputControlTypes.Add(InControl.InputControlType.Analog13);
        analogInputControlTypes.Add(InControl.InputControlType.Analog14);
        analogInputControlTypes.Add(InControl.InputControlType.Analog15);
        analogInputControlTypes.Add(InControl.InputControlType.Analog16);
        analogInputControlTypes.Add(InControl.InputControlType.Analog17);
        analogInputControlTypes.Add(InControl.InputControlType.Analog18);
        analogInputControlTypes.Add(InControl.InputControlType.Analog19);
    }

    // Update is called once per frame
    void Update()
    {
        // Assigning rather than appending resets the text each frame, so lines from earlier frames
        // never pile up.
        text.text = "Current device: " + InControl.InputManager.ActiveDevice.Name;

        foreach(InControl.InputControlType inputControlType in inputControlTypes)
        {
            // Buttons are not filtered with HasControl; IsPressed alone decides whether a line is
            // added.
            if (InControl.InputManager.ActiveDevice.GetControl(inputControlType).IsPressed)
            {
                text.text = text.text + "\nButton " + inputControlType + " is pressed.";
            }
        }

        foreach(InControl.InputControlType inputControlType in analogInputControlTypes)
        {
            // Analog types the device lacks are skipped, so a controller reporting three of these
            // axes shows three lines.
            if (InControl.InputManager.ActiveDevice.HasControl(inputControlType))
            {
                // RawValue is printed, the control's unprocessed reading, so small stick movements
                // stay visible.
                text.text = text.text + "\nAnalog " + inputControlType + " raw value: " + InControl.InputManager.ActiveDevice.GetControl(inputControlType).RawValue;
            }
        }
    }
}
