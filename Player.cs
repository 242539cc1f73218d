/*
 * Serializable per-player data (number, input settings, display name, indicator objects,
 * joystick), plus static conversions between PlayerColor and its English name.
 */
using UnityEngine;

[System.Serializable()]
public class Player
{
    public int number;

    public LocalCoopSetupInputType gamepadInputType;
    public string inputDriver;
    public string displayName;

    public GameObject indicatorPoint;
    public GameObject indicatorPointNonMelee;

    public int joystickNumber;

    public static PlayerColor GetPlayerColorFromString(string s)
    {
        // A null or unlisted string falls through every case and returns default(PlayerColor), the
        // enum's zero value.
        PlayerColor color = default(PlayerColor);

        switch (s)
        {
            case "Green":
                color = PlayerColor.Green;
                break;
            case "Red":
                color = PlayerColor.Red;
                break;
            case "Blue":
                color = PlayerColor.Blue;
                break;
            case "Pink":
                color = PlayerColor.Pink;
                break;
            case "Purple":
                color = PlayerColor.Purple;
                break;
            case "Turquoise":
                color = PlayerColor.Turquoise;
                break;
            case "Orange":
                color = PlayerColor.Orange;
                break;
            case "Yellow":
                color = PlayerColor.Yellow;
                break;
        }

        return color;
    }

    public static string GetPlayerColorAsString(PlayerColor playerColor)
    {
        // Unlisted enum values give an empty string. For the eight listed colours, this method and
        // GetPlayerColorFromString undo each other.
        string s = string.Empty;
        switch (playerColor)
        {
            case PlayerColor.Green:
                s = "Green";
                break;
            case PlayerColor.Red:
                s = "Red";
                break;
            case PlayerColor.Blue:
                s = "Blue";
                break;
            case PlayerColor.Pink:
                s = "Pink";
                break;
            case PlayerColor.Purple:
                s = "Purple";
                break;
            case PlayerColor.Turquoise:
                s = "Turquoise";
                break;
            case PlayerColor.Orange:
                s = "Orange";
                break;
            case PlayerColor.Yellow:
                s = "Yellow";
                break;
        }

        return s;
    }
}
