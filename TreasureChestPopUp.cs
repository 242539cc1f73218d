/*
 * Shows an equipment pop-up above a treasure chest. SetText fills the panel through the base class
 * and places it, with a pointer triangle, over the chest's on-screen position, then shows it.
 * Update hides the object again on each frame it runs, so it has to be shown again by another
 * SetText call.
 */
using UnityEngine;
[System.Serializable]
public class TreasureChestPopUp : HeroEquipmentText
{
	public TreasureChest chest;
	public GUITexture triangle;
	
	public bool lootIsAnUpgrade;

	public override bool SetText(
		string newTitleText,
		Color newTitleColor,
		int newStars,
		string newDescription,
		GameObject correspondingGameObject, 
		Hero hero
		)
	{
		//determine if loot is an upgrade;
		this.lootIsAnUpgrade = base.SetText (
			newTitleText,
			newTitleColor,
			newStars,
			newDescription,
			correspondingGameObject,
			hero
		);
		
		//determine center
		Vector2 chestCenter = (Vector2)Camera.main.WorldToScreenPoint (chest.transform.position);
		// Uses the chest's x but the lid renderer's top edge for y, so the panel is anchored above
		// the lid rather than the chest centre.
		Vector2 lidTop = (Vector2)Camera.main.WorldToScreenPoint (new Vector2 (chest.transform.position.x, chest.lid.bounds.max.y));
		
		//position text
		Vector3 v3 = base.transform.position;
		// GUI element positions are in normalized screen units, hence the division by
		// Screen.width; for example a chest centre at 500 px with a 200 px wide background on a
		// 1000 px screen gives (500 - 10 - 100) / 1000 = 0.39.
		v3.x = (chestCenter.x - 10.0f - background.pixelInset.width*0.5f)/Screen.width;
		// Lifts the panel 29 px above the lid top plus the background height; Abs is used because
		// the inset height may be stored as negative.
		v3.y = (lidTop.y + 10.0f + 5.0f + 14.0f + Mathf.Abs(background.pixelInset.height))/Screen.height;
		base.transform.position = v3;
		
		//position triangle
		Rect tpi = this.triangle.pixelInset;
		// Centres the triangle horizontally on the background.
		tpi.x = background.pixelInset.x + background.pixelInset.width*0.5f - triangle.pixelInset.width*0.5f;
		// Puts the triangle directly under the background's bottom edge so it points down at the
		// chest.
		tpi.y = background.pixelInset.y - Mathf.Abs(background.pixelInset.height) - triangle.pixelInset.height;
		this.triangle.pixelInset = tpi;
		
		//show text
		this.gameObject.SetActive(true);
		
		// Returns the base class's result unchanged, which is the same value cached in
		// lootIsAnUpgrade.
		return this.lootIsAnUpgrade;
	}
	
	public void Update()
	{
		this.gameObject.SetActive(false);
	}
}
