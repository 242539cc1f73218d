using UnityEngine;

[System.Serializable]
public class ShrinePopUp : HeroEquipmentText
{
	public Shrine shrine;
	public GUITexture triangle; // :: Shrine ToolTip Triangle Thingy.


	// "lootIsAnUpgrade" is for when the UI looks at this pop up and wants to know how to colour its Stars.
	// This bool is reset to false in HeroEquipmentText.Awake().
	// Instead, pop ups created via HeroEquipmentText.Memoize() will set this value to true. (This eventuality is a little hacky).
	/* Issue with Colour of Gear Toolips:
			The script that hands me "lootIsAnUpgrade" is created before my "SetText()" function gets called, so at the time I determine if this loot is an upgrade or not,
			its too late to style the star GUITexts accordingly (if I could get an Awake call or OnActive call to work on these HeroEquipment GameObjects,
			I could style the in their "ItsNaked()" calls or whichever), so, for now, we set this boolean value manually in HeroEquipmentText.Memoize() call by calling "item.lootIsAnUpgrade = true" (if appropriate),
			via EquipmentScrollManager.PreparePopUps() <= HeroEquipmentText.Memoize(). */
	public bool lootIsAnUpgrade;


	// :: In Setting Text, we Resize the Background of the ToolTip box so that it fits the text:
	//    Then we position the Triangle Thingy relative to the centre of the Background GUITexture (whose dimensions tell us how large the ToolTip Textbox is).
	public override bool SetText(string newTitleText, Color newTitleColor, int newStars, string newDescription, GameObject correspondingGameObject, Hero hero) {
		// Guards against an empty description; a null description would throw on Length.
		if (newDescription.Length == 0) newDescription = "Description needed.";

		base.SetText(newTitleText, newTitleColor, newStars, newDescription, correspondingGameObject, hero);

		Vector2 shrineScreenPoint = Camera.main.WorldToScreenPoint(shrine.popUpPoint.position);

		// Body position:
		Vector3 bodyVector = transform.position;
		// Centers the box horizontally on the shrine, 10 pixels left of it, then converts pixels
		// to the 0 to 1 screen fraction GUITexture positions use.
		bodyVector.x = (shrineScreenPoint.x - 10f - background.pixelInset.width*0.5f) / Screen.width;
		// For example, with a box height of 100 on a 1000 pixel screen and the shrine at y 200, y
		// is (200+29+100)/1000, which is 0.329.
		bodyVector.y = (shrineScreenPoint.y + 10f + 5f + 14f + Mathf.Abs(background.pixelInset.height)) / Screen.height; // Offset upwards 10 from shrine, then offset within tooltip box by half of box's height's (radial) = (2.5f*2), then shift upwards another 14 pixels to account for transparent parts around the pop-up box graphic.
		transform.position = bodyVector;
		
		// Triangle position:
		Rect triangleRect = triangle.pixelInset;
		triangleRect.x = background.pixelInset.x + background.pixelInset.width*0.5f - triangle.pixelInset.width*0.5f;
		// Height is treated as an absolute value because the inset height can be negative.
		triangleRect.y = background.pixelInset.y - Mathf.Abs(background.pixelInset.height) - triangle.pixelInset.height;
		triangle.pixelInset = triangleRect;

		gameObject.SetActive(true);

		// Always returns false after the base call.
		return false;
	}

	// For super-simple confirmation of walking away scheme.
	public void Update() {
		// Any pop-up is hidden on the frame after it is shown unless SetText runs again, so the
		// caller must call SetText every frame.
		gameObject.SetActive(false); // Turn off all pop-up boxes as soon as someone's moved away from its shrine. (Works because only one pop-up should be active at a time).
	}

}
