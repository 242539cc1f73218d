/*
 * Fades an explosion's circle gradient from alpha 0.5608 to 0 over 1.1 seconds, after Init
 * registers it with the level and plays its sound at a random pitch.
 */
using UnityEngine;

public class RocketLauncherExplosion : MonoBehaviour {
	public SpriteRenderer circleGradient;
	public float startTime;
	public float endTime;
	public float duration;

	public void Init (Hero newHero) {
		newHero.levelCreator.AddToCurrentLevel(gameObject);

		duration = 1.1f;
		startTime = Time.time;
		endTime = startTime + duration;

		GetComponent<AudioSource>().pitch = Random.Range(.8f, 1.0f);
		newHero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
	}

	public void Update () {
		// SmoothStep clamps t, so alpha stays at 0 once the duration has passed.
		float t = (Time.time - startTime) / duration;
		Color newColor = circleGradient.color;
		newColor.a = Mathf.SmoothStep(.5608f, 0, t);
		circleGradient.color = newColor;
	}
}
