/*
 * Awake stores each new instance in the static Global, so the most recent one is kept.
 * SavePlayerPrefs writes pending PlayerPrefs changes to disk.
 */
using UnityEngine;

public class PlayerPrefsManager : MonoBehaviour
{
	public static PlayerPrefsManager Global;
	
	[Header ("Player Prefs")]
	public float realTimeLastSaved = 0;
	[Header ("GUI")]
	public GUITexture diskIcon;
	public GUITexture background;
	public GUIText text;
	
	void Awake () {
		Global = this;
	}

	public static void SavePlayerPrefs () {
		PlayerPrefs.Save ();
	}
}
