/*
 * Every half second of unscaled time, shows the last frame's rate as a whole FPS number.
 */
using UnityEngine;
using UnityEngine.UI;

public class FpsCounter : MonoBehaviour 
{
	[Header("Colors")]
	public Color redColor;
	public Color greenColor;

	public Text text;
	public float timeLastUpdated;

	private void LateUpdate ()
	{
		if (Time.unscaledTime >= timeLastUpdated + 0.5f)
		{
			float currentFPS = 1 / Time.unscaledDeltaTime;
			text.text = ((int)currentFPS) + " FPS";
			// At 30 FPS the colour sits halfway between red and green, and Lerp clamps anything
			// above 60 to green.
			text.color = Color.Lerp (redColor, greenColor, currentFPS / 60);

			timeLastUpdated = Time.unscaledTime;
		}
	}
}
