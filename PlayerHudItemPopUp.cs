/*
 * Shows item text in a bordered pop-up above a player's HUD for three seconds. SetText fills the
 * text through the base class, places the pop-up with Reposition, shows it and schedules Hide.
 * PlayerHud also calls Reposition every frame while the pop-up is active, so it moves when the
 * interaction box appears or disappears.
 */
using UnityEngine;

[System.Serializable]
public class PlayerHudItemPopUp : HeroEquipmentText
{
	public PlayerHud playerHud;
	public GUITexture triangle;
	public GUITexture borderTop;
	public GUITexture borderBottom;
	public GUITexture borderLeft;
	public GUITexture borderRight;
	/// <summary>
	/// Recolours this pop-up's borders and the HUD's interaction box borders together, so both
	/// boxes match.
	/// </summary>
	public void SetBorderColor (Color c) {
		borderTop.color = c;
		borderBottom.color = c;
		borderLeft.color = c;
		borderRight.color = c;
		
		playerHud.interactionText.borderTop.color = c;
		playerHud.interactionText.borderBottom.color = c;
		playerHud.interactionText.borderLeft.color = c;
		playerHud.interactionText.borderRight.color = c;
	}
	public override bool SetText (string newTitleText, Color newTitleColor, int newStars, string newDescription, GameObject correspondingGameObject, Hero hero) {
		// Cancelling first drops any pending Hide, so each new item is shown for a full three
		// seconds.
		CancelInvoke ();
		base.SetText (newTitleText, newTitleColor, newStars, newDescription, correspondingGameObject, hero);
		Reposition ();

		triangle.gameObject.SetActive (false);
		
		gameObject.SetActive (true);
		Invoke ("Hide", 3);
		
		// Returns false whatever the base call returned.
		return false;
	}
	public void Reposition () {
		Rect avatarRect = playerHud.avatar.GetScreenRect ();
		Rect backgroundRect = playerHud.background.GetScreenRect ();
		// While the interaction box is visible, the pop-up is lifted by the box height plus 6
		// pixels.
		float extraInteractionY = playerHud.interactionText.gameObject.activeSelf ? playerHud.interactionText.background.pixelInset.height + 6 : 0;
		Vector3 pos = transform.position;
		// Position is in viewport units, pixels divided by screen size. For example, a background
		// left edge of 300 on a 1920-wide screen gives (300 - 9) / 1920 ≈ 0.1516.
		pos.x = (backgroundRect.xMin - 9) / Screen.width;
		pos.y = (avatarRect.yMax + 4 + extraInteractionY + 5 + 14 + Mathf.Abs (background.pixelInset.height)) / Screen.height;
		transform.position = pos;
		
		Rect pInset2 = borderTop.pixelInset;
		// The four borders are fitted around this pop-up's own background. The side strips are
		// inset 1 pixel at each end so they sit between the top and bottom strips.
		pInset2.y = background.pixelInset.y;
		pInset2.x = background.pixelInset.x;
		pInset2.width = background.pixelInset.width;
		borderTop.pixelInset = pInset2;
		
		Rect pInset5 = borderLeft.pixelInset;
		pInset5.y = background.pixelInset.y + 1;
		pInset5.x = background.pixelInset.x - 1;
		pInset5.height = background.pixelInset.height - 2;
		borderLeft.pixelInset = pInset5;
		
		Rect pInset4 = borderRight.pixelInset;
		pInset4.y = background.pixelInset.y + 1;
		pInset4.x = background.pixelInset.x + background.pixelInset.width;
		pInset4.height = background.pixelInset.height - 2;
		borderRight.pixelInset = pInset4;
		
		Rect pInset3 = borderBottom.pixelInset;
		pInset3.x = background.pixelInset.x;
		pInset3.y = background.pixelInset.y + background.pixelInset.height - 1;
		pInset3.width = background.pixelInset.width;
		borderBottom.pixelInset = pInset3;
	}
	
	public void Hide () {
		CancelInvoke ();
		gameObject.SetActive (false);
	}
}
