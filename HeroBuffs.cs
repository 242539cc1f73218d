/*
 * Ends the anti-stun potion once Time.time reaches its end time, clearing the flag and stopping
 * both ring particle emissions.
 */
using UnityEngine;

public class HeroBuffs : MonoBehaviour {
	
	
	public Hero hero;
	
	public bool antiStunPotionEnabled;
	public float antiStunPotionEndTime;
	
	public void Update () {
		if (Time.time >= antiStunPotionEndTime) {
			if (antiStunPotionEnabled) {
				antiStunPotionEnabled = false;
				
				hero.antiStunRings.enableEmission = false;
				hero.antiStunRingFlakes.enableEmission = false;
			}
		}
	}
}
