/*
 * Holds the setting for automatically selecting a controller if one is detected, exposed as the
 * static Global instance. Awake loads the saved value, or writes and saves the default 1 if none
 * exists.
 */
using UnityEngine;

public class AutomaticDeviceSelectionManager : MonoBehaviour
{
    public static AutomaticDeviceSelectionManager Global;

    [Header("State")]
    [SerializeField]
    private int settingValue;

    public int SettingValue
    {
        get { return settingValue; }

        // Every write is stored and saved right away; reading does not touch PlayerPrefs.
        set
        {
            settingValue = value;
            PlayerPrefs.SetInt("AutomaticallySelectControllerIfDetected", settingValue);
            PlayerPrefsManager.SavePlayerPrefs();
        }
    }

    private void Awake()
    {
        Global = this;

        // Load Settings
        if (PlayerPrefs.HasKey("AutomaticallySelectControllerIfDetected"))
        {
            // Assigns the field directly, so loading a value does not save it again.
            settingValue = PlayerPrefs.GetInt("AutomaticallySelectControllerIfDetected");
        }
        else
        {
            // Goes through the property so the default is written and saved.
            SettingValue = 1;
        }
    }
}
