/*
 * Each frame, rebuilds the GUIText with the joystick count, then one joystick name per line.
 */
using UnityEngine;

public class DevJoystickNamesOverlay : MonoBehaviour
{
    public GUIText thisGuiText;

    void Update()
    {
        string[] names = Input.GetJoystickNames();
        string text = "Total joysticks: " + names.Length + ".";
        // Two joysticks give three lines.
        for (int i = 0; i < names.Length; i++)
        {
            text += "\n" + names[i];
        }
        thisGuiText.text = text;
    }
}
