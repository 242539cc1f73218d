/*
 * Plays the coin's block-hit sound once, then removes itself; the coin re-adds a fresh handler 0.3
 * seconds later.
 */
using UnityEngine;

public class CoinCollisionHandler : MonoBehaviour {
	public Coin coin;

	public void OnCollisionEnter2D(Collision2D coll) {
		if (coin != null && coin.canPlaySound) {
			if (coll.gameObject.CompareTag("Block") && coin.spriteRenderer.isVisible && !coin.hasBeenPickedUp) { // whether the player can see it or not
				coin.hero.ui.vm.PlaySoundEffect(coin.hitBlockSound);
				coin.Invoke("AddCollisionHandler", 0.3f);
				Destroy(this);
			}
		}
	}
}
