/*
 * Moves a launched rocket toward its carrot object until it hits something other than a hero,
 * another rocket or a shield, and then explodes it once. The explosion spawns an effect, hides the
 * rocket, deals area damage, deals direct damage to boss bodies or RhinoCatBoss, and turns off
 * shrine-effect visuals. The rocket and its explosion are destroyed 1.2 seconds later. A rocket
 * that leaves the screen is removed half a second later if it is still unseen, except in rooms
 * with hidden archers.
 */
using UnityEngine;

public class RocketLauncherRocket : MonoBehaviour {
	public GameObject carrot;
	public ParticleSystem flame;
	public GameObject explosionPrefab;
	public GameObject explosion;
	/// <summary>
	/// Set only in Explode; it blocks a second explosion, stops movement and stops the off-screen
	/// removal.
	/// </summary>
	public bool hasExploded;
	/// <summary>
	/// Set by RocketLauncher.LoadRocket; Explode reads the hero and baseDamage from it.
	/// </summary>
	public RocketLauncher rocketLauncher;

	[Header("Double Damage and Cold and Fire")]
	public GameObject doubleDamageEffect;
	public GameObject coldEffect;

	[Header("Fire Effect")]
	public GameObject fireEffect;
	public ParticleSystem fireEffectParticles1;
	public ParticleSystem fireEffectParticles2;



	public void Awake () {
		hasExploded = false;
	}

	public void Update () {
		if (!hasExploded) {
			// Moves at most 16 units per second toward the carrot.
			transform.position = Vector3.MoveTowards(transform.position, carrot.transform.position, 16 * Time.deltaTime);
		}
	}

	public void OnBecameInvisible () {
		if (LevelCreator.Global && LevelCreator.Global.CurrentRoom) {
			bool levelHasHiddenArchers = LevelCreator.Global.CurrentRoom.hiddenArchers.Count > 0;
			if (!hasExploded && !levelHasHiddenArchers) {
				// The half-second recheck keeps a rocket that only briefly leaves view.
				Invoke("DestroyIfStillNotVisible", .5f);
			}
		}
	}

	void OnDisable () {
		// Explode disables this component, but hasExploded is already true by then, so this check
		// does not destroy an exploding rocket.
		DestroyIfStillNotVisible();
	}

	public void DestroyIfStillNotVisible () {
		if (!hasExploded && !GetComponent<SpriteRenderer>().isVisible) {
			Destroy(gameObject);
		}
	}


	public void OnCollisionEnter2D (Collision2D coll) {
		// I'm gonna check for Hero & Rocket before exploding
		// so that the rocket doesn't take you out
		if (
			!coll.gameObject.CompareTag("Hero") && 
			!coll.gameObject.CompareTag("RocketLauncherRocket") && 
			!coll.gameObject.CompareTag("Shield")
		) {
			Explode(coll);
		}
	}

	/// <summary>
	/// With no collision, area damage still applies but the direct boss damage branches are
	/// skipped.
	/// </summary>
	public void Explode (Collision2D coll = null) {
		if (!hasExploded) {
			Hero hero = rocketLauncher.hero;

			hasExploded = true;

			explosion = (GameObject) Instantiate(explosionPrefab, transform.position, Quaternion.identity);
			explosion.GetComponent<RocketLauncherExplosion>().Init(hero);
			
			// The object stays alive with its sprite and collider off, so effects can finish
			// before DestroyRocketAndExplosion runs.
			Destroy(flame.gameObject);
			GetComponent<SpriteRenderer>().enabled = false;
			GetComponent<BoxCollider2D>().enabled = false;
			GetComponent<RocketLauncherRocket>().enabled = false;
			
			hero.ui.prefabMaster.CreateScorchMark(transform.position);
			
			// Every hero in the game vibrates, not only the shooter.
			for (int i = 0; i < hero.ui.gameInfo.heroes.Count; i++) {
				Hero loopHero = hero.ui.gameInfo.heroes[i];
				loopHero.vibrator.AddVibration(.2f, .1f);
			}
			
			int baseDamage = hero.baseDamage + rocketLauncher.baseDamage + hero.passives.gear_rocketLauncherDamage + hero.passives.gear_baseDamage + hero.passives.gear_explosionDamage;
			
			// The base damage is adjusted once; wasTotalCritical is true only when
			// the result is exactly twice the unadjusted value, e.g. 20 becoming 40.
			int rocketLauncherDamage = hero.GetAdjustedDamage(baseDamage);
			// For example, if adjustment leaves 20 unchanged, double damage makes it 40, which
			// also counts as a total critical.
			if (doubleDamageEffect.activeSelf) { rocketLauncherDamage *= 2; }
			
			bool wasTotalCritical = rocketLauncherDamage == baseDamage * 2;
			
			// Everything on the masked layers within radius 2 of the rocket is pushed and damaged,
			// with the cold and fire flags read from the effect objects.
			Collider2D[] objects = Physics2D.OverlapCircleAll(transform.position, 2f, 4334336);
			PrefabMaster.PushRigidbodiesFromExplosion(objects, gameObject, rocketLauncherDamage, hero, wasTotalCritical, coldEffect.activeSelf, fireEffect.activeSelf);

			Vector3 realHitPoint = Vector3.zero;
			if (coll != null && coll.gameObject.CompareTag("BossBody")) {
				// The hit point is the midpoint between the rocket and the boss body.
				realHitPoint = (transform.position + coll.gameObject.transform.position) / 2;

				BossBody bossBody = coll.gameObject.GetComponent<BossBody>();
				hero.stats.damageDealt += rocketLauncherDamage;
				bossBody.DealDamageAndStuff(rocketLauncherDamage, realHitPoint, true, wasTotalCritical);
				hero.passives.GiveHealthOnHit();
				hero.ui.combatLog.AddEntry("Your Rocket Launcher pummeled " + bossBody.boss.gameObject.name + " for " + rocketLauncherDamage + " damage.");
			}
			else if (coll != null && coll.gameObject.CompareTag("Boss") && coll.gameObject.GetComponent<RhinoCatBoss>() != null) {
				RhinoCatBoss rhinoCatBoss = coll.gameObject.GetComponent<RhinoCatBoss>();
				hero.stats.damageDealt += rocketLauncherDamage;
				rhinoCatBoss.body.GetComponent<RhinoCatBossBody>().DealDamageAndStuff(rocketLauncherDamage, realHitPoint, true, wasTotalCritical);
				hero.passives.GiveHealthOnHit();
				hero.ui.combatLog.AddEntry("Your Rocket Launcher pummeled Mr Bigguns for " + rocketLauncherDamage + " damage.");
			}

			// These visuals are switched off only after damage has read their activeSelf state
			// above, so this order must be kept.
			if (doubleDamageEffect.activeSelf) {
				doubleDamageEffect.SetActive(false);
			}
			if (coldEffect.activeSelf) {
				hero.ui.icicleShattering.transform.position = transform.position;
				hero.ui.icicleShattering.Emit(20);

				RocketColdEffect rocketColdEffect = coldEffect.GetComponent<RocketColdEffect>();
				rocketColdEffect.particles.enableEmission = false;
				rocketColdEffect.circleGradient.SetActive(false);
			}
			if (fireEffect.activeSelf) {
				fireEffectParticles1.enableEmission = false;
				fireEffectParticles2.enableEmission = false;
				fireEffectParticles2.Clear();
			}

			// The 1.2 second delay slightly outlasts the explosion's 1.1 second fade.
			Invoke("DestroyRocketAndExplosion", 1.2f);


		}
	}

	public void DestroyRocketAndExplosion () {
		Destroy(explosion.gameObject);
		Destroy(gameObject);
	}

}
