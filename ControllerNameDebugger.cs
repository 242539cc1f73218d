/*
 * Shows the number and names of connected joysticks in a UI text on every physics step.
 */
using System.Text;
using UnityEngine;
using UnityEngine.UI;

public class ControllerNameDebugger : MonoBehaviour
{
    public Text textComponent;

    void FixedUpdate()
    {
        string[] names = Input.GetJoystickNames();
        StringBuilder stringBuilder = new StringBuilder();
        // For example, two pads give "Controllers connected (2):" followed by each name on its own
        // line; none gives "Controllers connected (0)".
        stringBuilder.Append("Controllers connected (").Append(names.Length.ToString()).Append(")");
        if (names.Length > 0)
            stringBuilder.Append(":");
        for (int index = 0; index < names.Length; ++index)
            stringBuilder.Append("\n").Append(names[index]);
        textComponent.text = stringBuilder.ToString();
    }
}
