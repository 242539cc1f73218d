/*
 * Logs an error-level notice on Awake so an enabled dev helper stands out in the console, and
 * offers a static switch that flips the EnableXInput preference between 0 and 1.
 */
using UnityEngine;

public class DevHelper : MonoBehaviour
{
    public Hero hero;


    void Awake()
    {
        Debug.LogError("NOTICE: DEV HELPER IS ENABLED!");
    }

    public static void ToggleXInputPlayerPref()
    {
        // A missing key reads as 0, so the first toggle sets it to 1.
        if (PlayerPrefs.GetInt("EnableXInput") == 1)
        {
            PlayerPrefs.SetInt("EnableXInput", 0);
            Debug.Log("PlayerPref EnableXInput has been set to 0.");
        }
        else
        {
            PlayerPrefs.SetInt("EnableXInput", 1);
            Debug.Log("PlayerPref EnableXInput has been set to 1.");
        }
        PlayerPrefsManager.SavePlayerPrefs();
    }
}
