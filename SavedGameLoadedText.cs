/*
 * Shows a text, waits delayBeforeFadingOut seconds, then smooth-steps its alpha from 1 to 0 over
 * fadeDuration and deactivates its GameObject. Each enable restarts the sequence.
 */
using UnityEngine;
using UnityEngine.UI;

public class SavedGameLoadedText : MonoBehaviour
{
	public SmoothStepHelperRealTime ssh;
	public float delayBeforeFadingOut;
	public float fadeDuration;
	public bool isFading;
	public Text text;

	public void OnEnable ()
	{
		isFading = false;
		// Invoke takes the method name as a string, so renaming BeginFadingOut requires changing
		// this string as well.
		Invoke ("BeginFadingOut", delayBeforeFadingOut);
	}

	public void BeginFadingOut ()
	{
		ssh = SmoothStepHelperRealTime.CreateWithDuration (fadeDuration);
		isFading = true;
	}

	public void Update ()
	{
		if (isFading) {
			Color c = text.color;
			// SmoothStep eases the alpha, so the fade starts and ends slowly rather than falling
			// linearly with the percentage.
			c.a = Mathf.SmoothStep (1f, 0f, ssh.GetPercentage ());
			text.color = c;
			if (ssh.IsDone ()) {
				gameObject.SetActive (false);
			}
		}
	}
}
