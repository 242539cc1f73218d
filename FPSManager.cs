/*
 * Keeps the FPS counter's visibility and the target frame rate in PlayerPrefs, applies both on
 * Awake, and saves through PlayerPrefsManager after each change. Awake hides the counter first, so
 * ToggleFpsCounter turns it back on when the stored flag is 1.
 */
using UnityEngine;

public class FpsManager : MonoBehaviour 
{
	public static FpsManager Global;
	public FpsCounter fpsCounter;


	private void Awake ()
	{
		Global = this;

		fpsCounter.gameObject.SetActive (false);

		// Check for showing FPS counter. 
		if (PlayerPrefs.HasKey ("ShowFPS") && PlayerPrefs.GetInt ("ShowFPS") == 1)
		{
			ToggleFpsCounter ();
		}

		// Disable VSYNC on Android. 
		if (GameObject.FindWithTag ("IS_ANDROID"))
			QualitySettings.vSyncCount = 0;
	
		// Limit framerate based on platform. 
		int target = -1;

		// There is no target framerate saved yet.
		if (!PlayerPrefs.HasKey ("TargetFPS"))
		{
			// On the first run, tagged mobile builds get 60 and all others get -1, the platform
			// default. The choice is stored so later runs read it back.
			if (GameObject.FindWithTag ("IS_IOS") || GameObject.FindWithTag ("IS_ANDROID"))
				target = 60;
			else
				target = -1;

			PlayerPrefs.SetInt ("TargetFPS", target);
			PlayerPrefsManager.SavePlayerPrefs ();
			Application.targetFrameRate = target;
		}
		else
			Application.targetFrameRate = PlayerPrefs.GetInt ("TargetFPS");
	}


	public void ToggleFpsCounter ()
	{
		fpsCounter.gameObject.SetActive (!fpsCounter.gameObject.activeSelf);
		PlayerPrefs.SetInt ("ShowFPS", fpsCounter.gameObject.activeSelf ? 1 : 0);
		PlayerPrefsManager.SavePlayerPrefs ();
	}


	public static bool CounterIsEnabled
	{
		get
		{
			// Reads through Global, so it needs an FpsManager's Awake to have run first.
			return Global.fpsCounter.gameObject.activeSelf;
		}
	}


	public static void SetTargetFps (int newTarget)
	{
		Application.targetFrameRate = newTarget;

		PlayerPrefs.SetInt ("TargetFPS", newTarget);
		PlayerPrefsManager.SavePlayerPrefs ();

		Debug.Log ("Target framerate set to " + newTarget + ".");
	}
}
