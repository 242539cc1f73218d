using UnityEngine;

/// <summary>
/// Flashes a set of sprites in flashColor when hit, then puts back the colours saved by
/// SetOrigColors.
/// </summary>
public class SpriteHitFlasher : MonoBehaviour {
	public SpriteData[] spriteDatas;
	public Color flashColor = Color.red;
	public float flashDuration = 0.1f;

	void Start() {
		SetOrigColors();
	}

	public void SetOrigColors() {
		foreach (SpriteData spriteData in spriteDatas) {
			spriteData.origColor = spriteData.spriteRenderer.color;
		}
	}

	public void FlashSprites() {
		foreach (SpriteData spriteData in spriteDatas) {
			Color color = flashColor;
			color.a = spriteData.origColor.a;
			spriteData.spriteRenderer.color = color;
		}
		CancelInvoke("RestoreOrigColors");
		Invoke("RestoreOrigColors", flashDuration);
	}

	void RestoreOrigColors() {
		foreach (SpriteData spriteData in spriteDatas) {
			spriteData.spriteRenderer.color = spriteData.origColor;
		}
	}
}
