/*
 * Drives one homing vomit projectile from launch to impact. Init randomizes its flight. Update
 * moves it toward a carrot object that tracks the hero for chaseDuration, then stays put while the
 * blob spins. The first contact, handled in OnCollisionEnter2D, applies knockback, damage, burning
 * and combat log entries according to the other object's tag. Every branch ends in
 * FinishColliding, which detaches the trail, spawns the explosion and destroys the projectile.
 */
using UnityEngine;

public class HydraVomit : MonoBehaviour
{
	public GameObject carrot;
	/// <summary>
	/// Cleared by FinishColliding so that contacts arriving before the end-of-frame Destroy are
	/// ignored.
	/// </summary>
	public bool isIntact;
	public float timeCreated;
	public Hero hero;
	public ParticleSystem trailingParticles;
	public float chaseDuration;
	public GameObject explosionPrefab;
	public float rotationSpeed;
	public ParticleSystem particles;

	public Vector3 fakeVelocity;
	public Vector3 previousPosition;
	public float speed;
	public int damage;
	
	public void Init (Hero newHero)
	{
		isIntact = true;
		hero = newHero;
		timeCreated = Time.time;
		// A spin of -40 to 40 degrees per second applies to the particles throughout and to the
		// blob itself once the chase ends.
		rotationSpeed = Random.Range(-40f, 40f);
		chaseDuration = Random.Range(2f, 3.5f);
		speed = Random.Range(3.5f, 4.5f);
		// Trail particles start 0.15 s after launch; FinishColliding cancels this call if the blob
		// bursts sooner.
		Invoke("EnableTrailParticles", 0.15f);
	}

	public void OnDisable ()
	{
		// Any disable removes the projectile outright instead of leaving it paused.
		Destroy(gameObject);
	}

	public void Update ()
	{
		fakeVelocity = (transform.position - previousPosition) / Time.deltaTime;
		previousPosition = transform.position;
		
		// For 2–3.5 s the carrot snaps to the hero each frame; after that it stays at the hero's
		// last position, so the blob flies to that spot.
		if (Time.time < (timeCreated + chaseDuration))
		{
			carrot.transform.position = hero.transform.position;
		}
		else
		{
			transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, transform.localEulerAngles.z + (rotationSpeed * Time.deltaTime));
		}
		// Moves at most speed units per second without overshooting the carrot. At speed 4, a 0.05
		// s frame covers 0.2 units.
		transform.position = Vector3.MoveTowards(transform.position, carrot.transform.position, speed * Time.deltaTime);

		particles.transform.localRotation = Quaternion.Euler(particles.transform.localEulerAngles.x, particles.transform.localEulerAngles.y, particles.transform.localEulerAngles.z + (rotationSpeed * Time.deltaTime));
	}

	public void OnCollisionEnter2D (Collision2D coll)
	{
		if (isIntact)
		{
			if (hero == null)
			{
				hero = Hero.GetHero();
			}

			Vector2 force = Vector2.zero;
			Vector3 textSpawn = Vector3.zero;
			
			switch (coll.gameObject.tag)
			{
				case "Hero":
					hero = coll.gameObject.GetComponent<Hero>();
					// Knockback points away from the blob: a blob at or right of the hero pushes
					// left with (-300, 140), and a shield block halves that to (-150, 70).
					force = new Vector2(transform.position.x >= hero.transform.position.x ? -300 : 300, 140);
					if (hero.CanBlockExplosion(transform.position))
					{
						force *= 0.5f;
						hero.ShakeScreen();
						hero.stats.shieldBlocks++;
						// COMBATLOG
						hero.shield.Vibrate();
						hero.ui.combatLog.AddEntryWithTextures("Your <color=" + Shield.fontColor + ">Shield</color> blocked the <color=" + Hydra.fontColor + ">Hydra's Vomit</color>.", hero.ui.combatLog.shieldTexture);
					}
					else
					{
						// Dripping starts on an unblocked hit even when CanTakeDamage is false,
						// except while the hero is waypointing.
						if (!hero.isWaypointing)
						{
							hero.drippingHydraVomit.StartDripping();
						}
						
						if (hero.CanTakeDamage())
						{
							int damageDealt = hero.DealDamage(damage, ElementType.Acid);
							hero.ui.prefabMaster.CreateBloodSplat((hero.transform.position + transform.position) / 2f);
							hero.ui.EmitBloodSplashAtPosition(hero.transform.position);

							textSpawn = hero.floatingTextSpawnPoint != null ? hero.floatingTextSpawnPoint.transform.position : hero.transform.position;
							FloatingText.CreateFloatingText(textSpawn, FloatingText.FormatDamageForText(damageDealt), Color.white, FloatingText.HeroTookDamageFontSize, hero);

							// COMBATLOG
							hero.ui.combatLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color=" + Hydra.fontColor + ">Hydra's Vomit</color> singed you for " + damageDealt + " damage."), hero.ui.combatLog.hydraTexture);
						}
					}
					// Knockback is applied whether or not damage was dealt.
					hero.GetComponent<Rigidbody2D>().AddForceAtPosition(force, transform.position);
					FinishColliding();
					break;
				case "Monster":
					Monster monster = coll.gameObject.GetComponent<Monster>();
					// Monsters off screen take nothing, but they still burst the blob below.
					if (monster.spriteRenderer.isVisible)
					{
						// Monsters with no health skip damage and text but still get burning and
						// knockback.
						if (monster.health > 0)
						{
							textSpawn = monster.floatingTextSpawnPoint != null ? monster.floatingTextSpawnPoint.transform.position : monster.transform.position;
							FloatingText.CreateFloatingText(textSpawn, FloatingText.FormatDamageForText(damage), Color.white, FloatingText.DamageDealtFontSize, hero);
							monster.DealDamage(damage, DamageImpactType.Explosion, gameObject);
							
							// COMBATLOG
							string word = CombatLog.FormatStringWithColorTag(monster.gameObject.name);
							hero.ui.combatLog.AddEntryWithTextures("<color=" + Hydra.fontColor + ">Hydra's Vomit</color> singed " + word + " for " + damage + " damage.", hero.ui.combatLog.hydraTexture);
						}
						// BURNING
						Component tempC = monster.transform.GetComponentInChildren(typeof(HeroDrippingHydraVomit));
						HeroDrippingHydraVomit hydraVomit = null;
						if (tempC != null)
						{
							hydraVomit = tempC.GetComponent<HeroDrippingHydraVomit>();
						}
						else
						{
							hydraVomit = ((GameObject)Instantiate(hero.drippingHydraVomit.gameObject, Vector3.zero, Quaternion.identity)).GetComponent<HeroDrippingHydraVomit>();
							hydraVomit.transform.parent = monster.spriteRenderer.transform;
							hydraVomit.transform.localPosition = hero.drippingHydraVomit.transform.localPosition;
						}
						hydraVomit.StartDripping();
						
						force = new Vector2(transform.position.x >= monster.transform.position.x ? -300 : 300, 140);
						monster.GetComponent<Rigidbody2D>().AddForceAtPosition(force, transform.position);
					}
					FinishColliding();
					break;
				case "Shield":
					// A direct shield hit gives half the hero knockback, deals no damage and
					// labels the first contact point.
					force = new Vector2(transform.position.x >= hero.transform.position.x ? -150 : 150, 70);
					hero.GetComponent<Rigidbody2D>().AddForceAtPosition(force, transform.position);
					hero.ShakeScreen();
					hero.stats.shieldBlocks++;
					hero.shield.Vibrate();
					var contact = coll.contacts[0].point;
					FloatingText.CreateFloatingText(contact, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
					FinishColliding();

					// COMBATLOG
					hero.ui.combatLog.AddEntryWithTextures("Your <color=" + Shield.fontColor + ">Shield</color> blocked the <color=" + Hydra.fontColor + ">Hydra's Vomit</color>.", hero.ui.combatLog.shieldTexture);
					break;
				default:
					// Any other tag bursts the blob with no other effect.
					FinishColliding();
					break;
			}
		}
	}

	public void EnableTrailParticles ()
	{
		trailingParticles.enableEmission = true;
	}

	public void FinishColliding ()
	{
		isIntact = false;
		CancelInvoke();
		// The trail is handed to the level before Destroy so its particles outlive the blob.
		trailingParticles.GetComponent<HydraVomitTrail>().Detatch(hero);
		// The explosion is a separate object added to the level, so it plays its sound and expires
		// on its own.
		GameObject ge = (GameObject)Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		ge.GetComponent<HydraVomitExplosion>().Init(hero);
		hero.levelCreator.AddToCurrentLevel(ge);

		Destroy(gameObject);
	}
}
