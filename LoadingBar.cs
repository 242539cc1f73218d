using UnityEngine;

/// <summary>
/// Bar along the bottom of the screen that fills with the RoomCreator's steps while a room is built.
/// </summary>
public class LoadingBar : MonoBehaviour
{
	public GUITexture bar;
	public RoomCreator roomCreator;

	public void SetBarSize()
	{
		// Step -1 is the first frame of a build, so the bar starts empty and is full after the last step.
		Rect rect = bar.pixelInset;
		rect.width = Screen.width * Mathf.Clamp01((roomCreator.step + 1f) / (roomCreator.totalSteps + 1f));
		bar.pixelInset = rect;
		bar.enabled = true;
	}

	public void Hide()
	{
		bar.enabled = false;
	}
}
