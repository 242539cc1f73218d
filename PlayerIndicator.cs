/*
 * Keeps a marker and its text above a hero on screen. Init records the local heights of the
 * player's two indicator points and runs Reposition. LateUpdate then repeats Reposition each
 * frame, projecting the hero's position plus the chosen height through the main camera.
 */
using UnityEngine;

public class PlayerIndicator : MonoBehaviour
{
	public Hero hero;
	public GUITexture texture;
	public float origYOffset;
	public float origYOffsetNonMelee;
	public GUIText text;
	public GUIText textShadow;
	public Color green;
	public Color red;
	public Color blue;
	public Color pink;
	public Color purple;
	public Color turquoise;
	public Color orange;
	public Color yellow;
	public Color textGreen;
	public Color textRed;
	public Color textBlue;
	public Color textPink;
	public Color textPurple;
	public Color textTurquoise;
	public Color textOrange;
	public Color textYellow;
	public void Init (Hero newHero) {
		hero = newHero;
		origYOffset = hero.player.indicatorPoint.transform.localPosition.y;
		origYOffsetNonMelee = hero.player.indicatorPointNonMelee.transform.localPosition.y;
		gameObject.SetActive (true);
		Reposition ();
	}
	
	public void LateUpdate () {
		Reposition ();
	}
	public void Reposition () {
		// The melee height applies only to a living hero whose equipped item has an Axe or Katana
		// component. Any other item, or a dead hero, uses the non-melee height.
		float yOffset = (hero.isAlive && (hero.inventory.equippedItem.gameObject.GetComponent<Axe> () != null || hero.inventory.equippedItem.gameObject.GetComponent<Katana> () != null)) ? origYOffset : origYOffsetNonMelee;
		Vector3 pos = Camera.main.WorldToScreenPoint (hero.transform.position + (Vector3) new Vector2 (0, yOffset));
		Rect pInset = texture.pixelInset;
		// The marker is centred horizontally on the projected point, and the shadow text is drawn
		// 1 pixel right of and 1 pixel below the text.
		pInset.x = pos.x - texture.pixelInset.width * 0.5f;
		pInset.y = pos.y;
		texture.pixelInset = pInset;
		Vector2 pOffset = text.pixelOffset;
		pOffset.x = pos.x;
		pOffset.y = pos.y;
		text.pixelOffset = pOffset;
		Vector2 pOffset2 = textShadow.pixelOffset;
		pOffset2.x = text.pixelOffset.x + 1;
		pOffset2.y = text.pixelOffset.y - 1;
		textShadow.pixelOffset = pOffset2;
	}
}
