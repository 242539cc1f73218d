using UnityEngine;

public class FontSizeHelper : MonoBehaviour 
{
	/// <summary>
	/// Static, so every instance and caller shares the same base size and scale.
	/// </summary>
	public static int defaultFontSize = 16;	// Make sure this matches the RoomName object's font size. 
	public static int fontScale = 1;

	public Hero hero;


	public void Start ()
	{
		// Each Start resets the shared scale to 1 and does not read the saved "FontScale" value.
		fontScale = 1;
	}

	public void IncrementFontSize ()
	{
		// Cycles 1, 2, 3, then back to 1; sizes are multiples of the base, e.g. 16, 32, 48.
		fontScale++;		// Cycle 1, 2, and 3. 
		if (fontScale > 3)
			fontScale = 1;

		// Save the new scale.
		PlayerPrefs.SetInt ("FontScale", fontScale);
		// Written before the resize so the chosen scale is kept even if the UI update throws.
		PlayerPrefsManager.SavePlayerPrefs ();
		UpdateFontSizes ();
	}


	public void UpdateFontSizes ()
	{
		// Update the font to reflect the text size multiplier.
		int adjustedFontSize = defaultFontSize * fontScale;
		hero.ui.roomName.GetComponent<GUIText> ().fontSize = adjustedFontSize;

		// Then update the sizes of all the full-width black bars to match the text size multiplier.
		GUITexture roomNameBackground = hero.ui.roomName.GetComponent<RoomNumber> ().GetBackground ();
		Rect roomNameBackgroundRect = roomNameBackground.pixelInset;
		// The bar is 17 pixels taller than the text, e.g. 16 + 17 = 33 at scale 1 and 48 + 17 = 65
		// at scale 3.
		roomNameBackgroundRect.height = adjustedFontSize + 17;
		roomNameBackground.pixelInset = roomNameBackgroundRect;

		// Also, call this so the black bar height will change when switching text sizes. 
		hero.levelCreator.UpdateRoomNameGUI ();

		// Also update all title bar font sizes.
		MassiveGui g = hero.ui.massiveGui;
		// Titles and their shadows use their own base sizes (32 and 14) times the same scale, so
		// text and shadow stay aligned.
		g.titleText.fontSize = 32 * fontScale;
		g.titleTextShadow.fontSize = 32 * fontScale;
		g.breadcrumbTrail.text.fontSize = 14 * fontScale;
		g.breadcrumbTrail.textShadow.fontSize = 14 * fontScale;
		g.actions.fontSize = 14 * fontScale;
		g.actionsShadow.fontSize = 14 * fontScale;
	}
}
