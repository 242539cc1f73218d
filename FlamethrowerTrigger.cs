/*
 * Eases the flamethrower's trigger collider along its y scale over 0.58 seconds. Enlarge grows it
 * from 0 to 1 and enables the collider. Shrink eases it from the current scale to 0, after which
 * FixedUpdate disables both the collider and this component. While the hero moves, the collider is
 * squashed and moved closer in every step.
 */
using UnityEngine;

public class FlamethrowerTrigger : MonoBehaviour {
	public BoxCollider2D triggerCollider;
	public SmoothStepHelper ssh;
	public bool isEnlarging;
	public float scaleStart;
	public Hero hero;
	
	public void Enlarge () {
		ssh = SmoothStepHelper.CreateWithDuration (0.58f);
		scaleStart = 0.0f;
		isEnlarging = true;
		GetComponent<FlamethrowerTrigger>().enabled = true;
		Vector3 tv = triggerCollider.transform.localScale;
		tv.y = 0.0f;
		triggerCollider.transform.localScale = tv;
		triggerCollider.enabled = true;
	}
	
	public void Shrink () {
		ssh = SmoothStepHelper.CreateWithDuration (0.58f);
		// Starts the shrink from this component's own transform y scale, read at the moment Shrink
		// is called.
		scaleStart = transform.localScale.y;
		isEnlarging = false;
		GetComponent<FlamethrowerTrigger>().enabled = true;
	}
	
	private void FixedUpdate () {
		// Does nothing until `hero` is assigned, which Flamethrower.Init does.
		if (hero != null) {
			float scale = 0.0f;
			// Animates only while the timer runs; afterwards the block below pins the final value.
			if (Time.time < ssh.endTime) {
				if (isEnlarging) {
					scale = Mathf.SmoothStep (0.0f, 1.0f, ssh.GetPercentage ());
				} else {
					scale = Mathf.SmoothStep (scaleStart, 0.0f, ssh.GetPercentage ());
				}
				Vector3 tv = triggerCollider.transform.localScale;
				tv.y = scale;
				triggerCollider.transform.localScale = tv;
			}
			if (ssh.IsDone ()) {
				if (isEnlarging) {
					Vector3 tv = triggerCollider.transform.localScale;
					tv.y = 1.0f;
					triggerCollider.transform.localScale = tv;
				} else {
					Vector3 tv = triggerCollider.transform.localScale;
					tv.y = 0.0f;
					triggerCollider.transform.localScale = tv;
					// Only the shrink path turns the collider and this component off. A finished
					// enlarge stays active so FixedUpdate keeps applying the movement adjustment.
					triggerCollider.enabled = false;
					GetComponent<FlamethrowerTrigger>().enabled = false;
				}
			}
			// shrink it if it's moving for better detection
			float heroSpeed = Mathf.Abs(hero.fakeVelocity.x) + Mathf.Abs(hero.fakeVelocity.y);
			if (heroSpeed > 0.0f) {
				Vector3 tv = triggerCollider.transform.localScale;
				// The y scale was rewritten above in this same step, so the factor does not
				// compound. A fully grown 1.0 becomes 0.4 while the hero moves.
				tv.y *= 0.4f;
				triggerCollider.transform.localScale = tv;
				tv = triggerCollider.transform.localPosition;
				tv.x = 3.195f;
				triggerCollider.transform.localPosition = tv;
			} else {
				Vector3 tv = triggerCollider.transform.localPosition;
				tv.x = 5.172916f;
				triggerCollider.transform.localPosition = tv;
			}
		}
	}
}
