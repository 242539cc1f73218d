using UnityEngine;

// Fades a decal's sprite out over duration, then destroys the decal.
public class DecalFader : FadeOutSpriteRenderer {

	protected override void Finish() {
		Destroy(gameObject);
	}
}
