/*
 * Start records the sprite's current alpha and starts a timer. Each Update then eases alpha from
 * that value toward zero, and calls Finish once the timer ends.
 */
using UnityEngine;

// Fades this object's sprite out over duration, then turns the object off.
public class FadeOutSpriteRenderer : MonoBehaviour {
	public float duration = 1f;
	SpriteRenderer spriteRenderer;
	float startAlpha;
	SmoothStepHelper ssh;

	void Start() {
		spriteRenderer = GetComponent<SpriteRenderer>();
		startAlpha = spriteRenderer.color.a;
		ssh = SmoothStepHelper.CreateWithDuration(duration);
	}

	void Update() {
		Color color = spriteRenderer.color;
		color.a = Mathf.SmoothStep(startAlpha, 0f, ssh.GetPercentage());
		spriteRenderer.color = color;
		if (ssh.IsDone()) {
			Finish();
		}
	}

	/// <summary>
	/// The default ending hides the object and removes only this component. Subclasses override it
	/// to do otherwise.
	/// </summary>
	protected virtual void Finish() {
		gameObject.SetActive(false);
		Destroy(this);
	}
}
