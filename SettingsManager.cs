/*
 * Keeps one persistent SavedSettings instance. The first manager loads it from disk and repairs
 * tiny movement coordinates, and SaveSettings writes it back under the save path.
 */
using System.Security.Cryptography;
using UnityEngine;

public class SettingsManager : MonoBehaviour
{
	public static SettingsManager Global;

	[Header("Saved Settings")]
	public SavedSettings savedSettings = new SavedSettings();

	void Awake()
	{
		// A later duplicate destroys its own object and returns before loading, so only the first
		// instance's settings are used.
		if (Global) {
			Destroy(gameObject);
			return;
		}
		transform.parent = null; // So it lives between scene loads.
		Global = this;

		savedSettings = FileLoader.GetSavedSettings();
		// A coordinate below 0.01, such as zero, reverts to the default of 0.18 for x or 0.25 for
		// y.
		if (savedSettings.mobileStaticMovementPositionX < 0.01f) {
			savedSettings.mobileStaticMovementPositionX = 0.18f;
		}
		if (savedSettings.mobileStaticMovementPositionY < 0.01f) {
			savedSettings.mobileStaticMovementPositionY = 0.25f;
		}
	}


	public void SaveSettings() {
		string newFolderPath = GameSaver.GetSavePath();
		string savedSettingsPath = newFolderPath + "/SavedSettings." + SaveLoad.FileExtension + ".tallowmere";

		bool wasSuccessful = SaveLoad.SaveFile(savedSettingsPath, savedSettings);
		if (wasSuccessful) {
			Debug.Log("SavedSettings written to: " + savedSettingsPath);
		} else {
			Debug.LogWarning("Failed to write SavedSettings.");
		}
	}
}
