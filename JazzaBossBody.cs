/*
 * Lets each part of the Jazza boss take hits for the shared boss and fall away after death.
 * DealDamageAndStuff acts only while the boss is alive. It applies damage through DealDamage,
 * which calls Slay at zero health, then plays the yelp, bruises, shake and hit particles. Slay
 * calls Detach on each part.
 */
using UnityEngine;
using System;

[Serializable]
public class JazzaBossBody : BossBody {
	public ParticleSystem blackParticles;
	public AudioSource deathExplosionSound;
	
	public void Detach () {
		blackParticles.enableEmission = false;
		boss.hero.levelCreator.AddToCurrentLevel(gameObject);
		gameObject.layer = 22;//ItemsOnTheMap layer
		// A dynamic rigidbody plus a push of 400–500 upward and up to 200 sideways tosses the part
		// up to fall on its own.
		GetComponent<Rigidbody2D>().isKinematic = false;
		GetComponent<Rigidbody2D>().AddForce(new Vector2(UnityEngine.Random.Range(-200f, 200f), UnityEngine.Random.Range(400f, 500f)));
		foreach (SpriteRenderer sr in GetComponentsInChildren<SpriteRenderer>()) {
			sr.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "GroundObjects2";
		}
	}
	
	public void DealDamage(int amount, bool flinch) {
		boss.health -= amount;
		boss.DropHalfwayHealthGlobeIfNeeded();
		// Overkill is clamped to 0 before Slay runs.
		if (boss.health <= 0) {
			boss.health = 0;
			boss.isAlive = false;
			boss.Slay();
		}
	}
	
	public override void DealDamageAndStuff(int amount, Vector3 positionHit, bool flinch, bool isCrit) {
		if (boss.isAlive) {
			boss.GetComponent<SpriteHitFlasher>().FlashSprites();
			DealDamage(amount, flinch);
			FloatingText.CreateFloatingText(boss.floatingTextSpawnPoint.transform.position, FloatingText.FormatDamageForText(amount), Color.white, FloatingText.DamageDealtFontSize, boss.hero);
			Jazza jazza = (Jazza)boss.GetComponent(typeof(Jazza));
			jazza.yelpSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
			boss.hero.ui.vm.PlaySoundEffect(jazza.yelpSound);
			// Rechecked because DealDamage may have just slain the boss; bruises and shaking only
			// apply while it lives.
			if (jazza.isAlive) {
				jazza.EnableBruiseEmissions();
				jazza.shaker.BeginShaking();
			}
			jazza.bodyHitParticles.transform.position = positionHit;
			jazza.bodyHitParticles.Emit(isCrit ? 30 : 15);
		}
	}
}
