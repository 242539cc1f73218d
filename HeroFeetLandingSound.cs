using UnityEngine;

public class HeroFeetLandingSound : MonoBehaviour {
	
	public Hero hero;
	public Vector2 previousVelocity;
	public AudioSource landingSound;
	
	public void Update () {
		// Counts a landing when vertical speed reaches zero right after falling faster than 2
		// units per second.
		if (hero.GetComponent<Rigidbody2D>().velocity.y == 0 && previousVelocity.y <= -2f && !hero.GetComponent<HeroIsWalking>().enabled && !hero.ui.bigBlackScreenOverlay.gameObject.activeSelf) { // -2f works perfectly, doing down attacks --- don't do landing audio if you're in a boss fight
			hero.ui.vm.PlaySoundEffect(landingSound);
		}
		
		
		// Read each frame so the next frame compares with this frame's velocity.
		previousVelocity = hero.GetComponent<Rigidbody2D>().velocity;
	}
}
