/*
 * Each physics step it mirrors the hero's facing by setting its own x scale to -1 when the hero's
 * x scale is negative.
 */
using UnityEngine;

public class HasteParticles : MonoBehaviour {
	public Hero hero;
	
	private void FixedUpdate () {
		if (hero.transform.localScale.x >= 0) {
			transform.localScale = new Vector3(1, 1, 1);
		} else {
			transform.localScale = new Vector3(-1, 1, 1);
		}
	}
}
