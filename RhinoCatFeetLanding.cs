/*
 * When a foot trigger enters a Block-tagged collider, plays a landing sound at a random pitch,
 * shakes the screen and adds a short vibration to every hero.
 */
using UnityEngine;

public class RhinoCatFeetLanding : MonoBehaviour {

	// Setup
	public AudioSource landingSound;
	public RhinoCatBoss rhinoCatBoss;
	
	public void OnTriggerEnter2D (Collider2D coll)
	{
		if (coll.gameObject.CompareTag("Block"))
		{
			landingSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
			rhinoCatBoss.hero.ui.vm.PlaySoundEffect(landingSound);
			rhinoCatBoss.hero.ShakeScreen();
			for (int i = 0; i < GameInfo.global.heroes.Count; i++) {
				var hero = GameInfo.global.heroes[i];
				// Vibration goes to each hero in the global list, not only the boss's target.
				hero.vibrator.AddVibration(0.3f, 0.1f);
			}
		}
	}
}
