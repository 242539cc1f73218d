using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Enemy that waits until it is fully on screen, picks the nearest living hero in sight, then
/// charges and fires lightning.
/// </summary>
public class Conductor : MonoBehaviour {
	public List<GameObject> visibilityPoints = new List<GameObject>();

	public Monster monster;
	public GameObject rightArm;
	public GameObject rightShoulder;
	public GameObject leftArm;
	public GameObject leftShoulder;
	public GameObject lightningSpawnPoint;
	public GameObject lightningBoltGroupPrefab;
	public Hero hero;
	public Vector3 rightShoulderDefaultLocalEulers;
	public Vector3 leftShoulderDefaultLocalEulers;
	public ParticleSystem sparksHit;
	public float timeLastExclaimed; // time that monster said "EXCLAIM!"
	public bool canSeeHero;
	public float timeLastSawHero;
	public SpriteRenderer spriteRenderer;
	public AudioSource chargingSound;
	public ParticleSystem earSparks;
	public bool allVisibilityPointsAreVisible;
	public float attackSpeed;
	public Conductor thisConductor;
	public MonsterIsPatrolling monsterIsPatrolling;
	public ConductorGradient conductorGradient;
	public static string fontColor = "#7c97b1";

	public void Init(Hero newHero) {
		hero = newHero;
		gameObject.name = "Conductor";
		timeLastExclaimed = -2;
		canSeeHero = false;
		timeLastSawHero = 0.0f;
		rightShoulderDefaultLocalEulers = new Vector3(84.91f, 270f, 180f);
		leftShoulderDefaultLocalEulers = new Vector3(85.82f, 90f, 0f);
		rightShoulder.transform.localEulerAngles = rightShoulderDefaultLocalEulers;
		leftShoulder.transform.localEulerAngles = leftShoulderDefaultLocalEulers;
		MonsterStats stats = hero.levelCreator.conductorStats;
		monster.baseDamage = stats.damage;
		// Health scales with the number of heroes, for example 2 heroes double the base health.
		monster.maxHealth = stats.health * hero.ui.gameInfo.heroes.Count;
		monster.health = monster.maxHealth;
		// The attack-speed factor multiplies every shot delay, so 0.5 halves the wait.
		attackSpeed = (hero.ui.punisher.finalPunishments.EnemiesAttackTwiceAsFast() ? 0.5f : 1f);
	}
	
	public void BeginLightingUp() {
		if (gameObject.activeInHierarchy && spriteRenderer.isVisible) {
			chargingSound.pitch = Random.Range(0.9f, 1.1f);
			hero.ui.vm.PlaySoundEffect(chargingSound);
			conductorGradient.BeginLightingUp();
		}
	}

	public void Update() {
		if (monster.monsterIsStunned.isStunned) {
			return;
		}

		bool v = false;
		
		// record the time that the monster can see the player
		// the monster has a visibility test
		// this test checks to see if points are in view of the monster
		if (spriteRenderer.isVisible) { // if the monster is on screen
			v = true; // all monster points are visible unless it turns out otherwise
			for (int i = 0; i < visibilityPoints.Count; i++) {
				GameObject c = visibilityPoints[i];
				Vector2 viewportPos = Camera.main.WorldToScreenPoint(c.transform.position);
				// Screen-space check: a single visibility point off screen stops the monster
				// seeing anyone.
				if (!(viewportPos.x >= 0 && viewportPos.x <= Screen.width && viewportPos.y >= 0 && viewportPos.y <= Screen.height)) {
					v = false; // at least one monster visibility point is off the screen
					allVisibilityPointsAreVisible = false;
					canSeeHero = false;
					break;
				}
			}
			if (v && !allVisibilityPointsAreVisible) {
				allVisibilityPointsAreVisible = true;
			}
		} else { // if the monster is off screen
			if (allVisibilityPointsAreVisible) {
				allVisibilityPointsAreVisible = false;
				canSeeHero = false;
			}
		}

		if (allVisibilityPointsAreVisible) {
			if (hero.ui.gameInfo.heroes.Count > 1) { // if more than one player, get the nearest player (in its sight)
				Hero closestPlayer = null;
				float dist = 0;
				for (int i = 0; i < hero.ui.gameInfo.heroes.Count; i++) {
					Hero h = hero.ui.gameInfo.heroes[i];
					if (h.isAlive && h.IsInViewFromPosition(transform.position)) {
						float distTemp = Vector2.Distance(h.transform.position, transform.position);
						// A distance of 0 marks that no candidate has been found yet.
						if (dist == 0 || distTemp < dist) {
							closestPlayer = h;
							dist = distTemp;
						}
					}
				}
				if (closestPlayer != null) {
					// When nobody is in view, the previous target is kept.
					if (hero != closestPlayer) {
						hero = closestPlayer;
						monster.hero = hero;
					}
				}
			}
			bool currentCanSeeHero = hero.IsInViewFromPosition(transform.position);
			if (currentCanSeeHero) {
				timeLastSawHero = Time.time;
				// make sure the monster isn't set to patrol
				if (monsterIsPatrolling.enabled) {
					monsterIsPatrolling.enabled = false;
				}
			} else { // player just left its LOS
				canSeeHero = false;
				GetComponent<MonsterAlwaysFacesHero>().enabled = false;
				earSparks.enableEmission = false;
				// Clears any pending charge and shot while the target is out of view.
				CancelInvoke();
			}
			if (currentCanSeeHero && !canSeeHero) { // the player has just come into view
				canSeeHero = true;
				CancelInvoke();
				monster.Exclaim();
				PrepareToShoot(1.05f, 1.75f);
				monsterIsPatrolling.enabled = false;
				monsterIsPatrolling.isTurning = false;
				monsterIsPatrolling.CancelInvoke();
				GetComponent<MonsterAlwaysFacesHero>().enabled = true; // face the player
			} else if (!currentCanSeeHero && canSeeHero) { // the player has just left its LOS
				canSeeHero = false;
				GetComponent<MonsterAlwaysFacesHero>().enabled = false;
			} else if (!monsterIsPatrolling.enabled && !currentCanSeeHero && !canSeeHero && timeLastSawHero > 0 && Time.time >= timeLastSawHero + 2 && !monsterIsPatrolling.isTurning) {
				CancelInvoke();
				GetComponent<ConductorIsLoweringArms>().BeginLowering();
				monsterIsPatrolling.enabled = true;
			}
		}

		// Turns itself off while off screen; OnBecameVisible turns it back on.
		if (!spriteRenderer.isVisible) {
			thisConductor.enabled = false;
		}
	}

	public void OnDisable() { canSeeHero = false; }

	public void LowerArmsInAMoment() { GetComponent<ConductorIsLoweringArms>().LowerArmsInAMoment(); }
	public void EnableLoweringArms() { ConductorIsLoweringArms cil = GetComponent<ConductorIsLoweringArms>(); cil.BeginLowering(); }

	/// <summary>
	/// Prepares the monster to shoot a bolt of lightning after a certain amount of time.
	/// </summary>
	/// <param name="minSecs">The minimum number of seconds to wait before firing lightning.</param>
	/// <param name="maxSecs">The maximum number of seconds to wait before firing lightning.</param>
	public void PrepareToShoot(float minSecs, float maxSecs) {
		if (gameObject.activeSelf) {
			float secondsForAttack = Random.Range(minSecs, maxSecs) * attackSpeed;
			// Charging starts one gradient duration before the shot, so the glow finishes as the
			// bolt fires; a negative delay starts it at once.
			Invoke("BeginLightingUp", secondsForAttack - conductorGradient.duration);
			Invoke("IsSafeToShoot", secondsForAttack);
		}
	}

	/// <summary>
	/// Called when it is safe to shoot a bolt of lightning at the target.
	/// </summary>
	public void IsSafeToShoot() {
		thisConductor.earSparks.enableEmission = false;
		if (gameObject.activeSelf && GetComponent<SpriteRenderer>().isVisible) {
			Vector2 dir = (hero.transform.position - lightningSpawnPoint.transform.position).normalized;
			// Only layers 0, 8 and 13 can block or take the ray; the bolt fires only when layer 13
			// is the first thing hit.
			int mask = (1 << 8) | (1 << 13) | (1 << 0);
			RaycastHit2D hit = Physics2D.Raycast(lightningSpawnPoint.transform.position, dir, Mathf.Infinity, mask);
			// When the ray hits nothing, no new shot is scheduled.
			if (hit) { // if something was hit
				if (hit.transform.gameObject.layer == 13) { // shoot lightning if nothing unexpected is in the way (not a wall, not the monster itself, etc.)
					ShootLightning();
				} else {
					PrepareToShoot(2, 3); // try again
				}
			}
		} else {
			// wait for the monster to become visible again
			PrepareToShoot(2, 3);
		}
	}

	public void OnBecameVisible() {
		if (!thisConductor.enabled) {
			thisConductor.enabled = true;
		}
		// Resetting sight here makes the next sighting replay the exclaim and the first-shot
		// timing.
		canSeeHero = false;
		GetComponent<MonsterAlwaysFacesHero>().enabled = false;
		// hide sprites that shouldn't be visible
		Color color = conductorGradient.circleGradient.color;
		color.a = 0;
		conductorGradient.circleGradient.color = color;
		if (!monsterIsPatrolling.enabled) {
			monsterIsPatrolling.enabled = true;
		}
	}

	public void OnBecameInvisible() {
		// Going off screen cancels any pending charge or shot.
		CancelInvoke();
		LowerArmsInAMoment();
		earSparks.enableEmission = false;
	}

	public void ShootLightning() {
		conductorGradient.justShotLightning = true;

		rightShoulder.transform.LookAt(hero.transform.position);
		leftShoulder.transform.LookAt(hero.transform.position);

		Vector3 rightLocalRotation = rightShoulder.transform.localEulerAngles;
		// The y angle is forced to 90 after LookAt so the arms turn only in the 2D plane.
		rightLocalRotation.y = 90;
		rightShoulder.transform.localEulerAngles = rightLocalRotation;

		Vector3 leftLocalRotation = leftShoulder.transform.localEulerAngles;
		leftLocalRotation.y = 90;
		leftShoulder.transform.localEulerAngles = leftLocalRotation;

		// instantiate lightning bolt prefab at position
		LightningBoltGroup boltGroup = ((GameObject)Instantiate(lightningBoltGroupPrefab, lightningSpawnPoint.transform.position, Quaternion.identity)).GetComponent<LightningBoltGroup>();
		boltGroup.Init(hero);
		boltGroup.damage = monster.baseDamage;
		boltGroup.conductor = thisConductor;
		boltGroup.carrot.transform.position = hero.transform.position;
		boltGroup.LookAtCarrot();
		// The carrot is set to the hero's position again after LookAtCarrot, in case that call
		// moved it.
		boltGroup.carrot.transform.position = hero.transform.position;
		boltGroup.startPosition = lightningSpawnPoint.transform.position;
		boltGroup.CreateBolts();

		// Each shot schedules the next one 3 to 4 seconds later, scaled by attack speed.
		PrepareToShoot(3, 4);
	}
}
