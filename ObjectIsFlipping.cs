using UnityEngine;

/// <summary>
/// Turns an object to face the positive or negative x side by easing localScale.x through zero.
/// Enabled only while a flip runs.
/// </summary>
public class ObjectIsFlipping : MonoBehaviour {
	public static float monsterDuration = 0.25f;

	public float duration = monsterDuration;
	public bool flippingToPositive;
	public SmoothStepHelper ssh;
	float startScaleX;
	float scaleX;

	void Awake() {
		enabled = false;
	}

	public void FlipToPositive() {
		Flip(true);
	}

	public void FlipToNegative() {
		Flip(false);
	}

	// A target at the same x counts as the positive side.
	public void FlipTowardsX(float x) {
		Flip(x >= transform.position.x);
	}

	// Does nothing when already facing, or already flipping to, that side.
	void Flip(bool toPositive) {
		if (enabled ? flippingToPositive == toPositive : (transform.localScale.x >= 0) == toPositive) {
			return;
		}
		if (!enabled) {
			scaleX = Mathf.Abs(transform.localScale.x);
		}
		flippingToPositive = toPositive;
		startScaleX = transform.localScale.x;
		ssh = SmoothStepHelper.CreateWithDuration(duration);
		enabled = true;
	}

	void Update() {
		Vector3 scale = transform.localScale;
		scale.x = Mathf.SmoothStep(startScaleX, flippingToPositive ? scaleX : -scaleX, ssh.GetPercentage());
		transform.localScale = scale;
		if (ssh.IsDone()) {
			enabled = false;
		}
	}
}
