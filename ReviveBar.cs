/*
 * Each late frame, places a two-texture GUI bar in screen pixels below the hero being revived and
 * widens its fill with the revive timer's progress.
 */
using UnityEngine;

public class ReviveBar : MonoBehaviour {

	// Setup
	public RevivingAHero revivingAHero;
	public GUITexture background;
	public GUITexture gradient;

	public void LateUpdate ()
	{
		// Place this bar just below the hero being revived.
		transform.position = Vector3.zero;
		// The box collider offset goes through world space into screen space, so the bar centres
		// on the collider rather than on the transform origin.
		Vector3 heroPos = Camera.main.WorldToScreenPoint(revivingAHero.heroBeingRevived.transform.TransformPoint(revivingAHero.heroBeingRevived.GetComponent<BoxCollider2D>().offset));
		
		Rect backgroundRect = background.pixelInset;
		backgroundRect.x = heroPos.x - background.pixelInset.width * 0.5f;
		backgroundRect.y = heroPos.y - 30f;
		background.pixelInset = backgroundRect;
		
		Rect gradientRect = gradient.pixelInset;
		// The fill sits one pixel inside the background on both axes.
		gradientRect.x = background.pixelInset.x + 1f;
		gradientRect.y = background.pixelInset.y + 1f;
		gradient.pixelInset = gradientRect;
		
		float maxWidth = 82f;
		Rect rect = gradient.pixelInset;
		// Fill width follows progress; at 50% it is 41 of 82 pixels.
		rect.width = Mathf.Lerp(0f, maxWidth, revivingAHero.ssh.GetPercentage());
		gradient.pixelInset = rect;

	}
}
