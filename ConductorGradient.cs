/*
 * Pulses the alpha of a circular gradient sprite once: BeginLightingUp enables the component,
 * which fades the alpha up over half a second and back down over another half second, then
 * disables itself. The peak alpha is 0.0784, or 0.4 while justShotLightning is set. If the
 * gradient's renderer is not visible, the component disables itself at once.
 */
using UnityEngine;

public class ConductorGradient : MonoBehaviour 
{
	public SpriteRenderer circleGradient;
	public float startTime;
	public float endTime;
	public float duration;
	public bool fadingIn;
	public float alphaPercentage;
	/// <summary>
	/// Cleared by Awake and BeginLightingUp; when true, Update uses a peak alpha of 0.4 instead of
	/// alphaPercentage.
	/// </summary>
	public bool justShotLightning;

	public void Awake()
	{
		duration = 0.5f;
		alphaPercentage = 0.0784f;
		justShotLightning = false;
	}
	
	public void BeginLightingUp()
	{
		startTime = Time.time;
		endTime = startTime + duration;
		fadingIn = true;
		justShotLightning = false;
		
		gameObject.GetComponent<ConductorGradient>().enabled = true;
		gameObject.GetComponent<Conductor>().earSparks.enableEmission = true;	
	}

	public void Update()	
	{
		// The peak is read on every frame, so changing justShotLightning mid-pulse changes the
		// fade at once.
		float a = (justShotLightning) ? 0.4f : alphaPercentage;
		
		if (circleGradient.GetComponent<Renderer>().isVisible) {
			// percent can go past 1 before the phase switch; Mathf.SmoothStep clamps it. At
			// percent 0.5 while fading in to 0.0784, alpha is 0.0392.
			float percent = (Time.time - startTime) / duration;
			if (fadingIn) {
				Color col = circleGradient.color;
				col.a = Mathf.SmoothStep(0.0f, a, percent);
				circleGradient.color = col;
				
				// Starts the fade-out phase with a fresh half-second window.
				if (Time.time >= endTime) {
					startTime = Time.time;
					endTime = startTime + duration;
					fadingIn = false;
				}
			} else {
				Color col = circleGradient.color;
				col.a = Mathf.SmoothStep(a, 0.0f, percent);
				circleGradient.color = col;

				// Forces alpha to exactly zero before the component disables itself.
				if (Time.time >= endTime) {
					Color c = circleGradient.color;
					c.a = 0.0f;
					circleGradient.color = c;
					
					gameObject.GetComponent<ConductorGradient>().enabled = false;
				}
			}
		} else {
			// Stops the pulse while the gradient is off screen; the alpha stays wherever it last
			// was.
			gameObject.GetComponent<ConductorGradient>().enabled = false;
		}
	}
}
