/*
 * The ogre's bottle. Before it is thrown, it is pinned to the spawn point. Once thrown, it homes
 * in on the hero with growing speed while its physics velocity decays. On its first trigger
 * contact with a Hero or Shield, it damages and stuns the hero or counts a block. It then pushes
 * nearby bodies, leaves a scorch mark, spawns an explosion and destroys itself.
 */
using UnityEngine;

public class OgreBottle : MonoBehaviour {

	public Hero hero;
	public bool hasExploded;
	public bool hasBeenThrown;
	public float speed;

	public GameObject explosionPrefab;
	public ParticleSystem trail;

	public Ogre ogre;

	public int damage;

	public GameObject spritesContainer;
	public float rotationSpeed;
	public SpriteRenderer mainSpriteRenderer;

	/// <summary>
	/// Resets every flag and the speed, because the pool may hand back an object that was used
	/// before.
	/// </summary>
	public void Init(Hero newHero) {
		hero = newHero;
		hasExploded = false;
		hasBeenThrown = false;
		speed = 0.0f;
		gameObject.SetActive(true);
	}

	public void LateUpdate()
	{
		if (hasBeenThrown) {
			// Speed grows by 6 units per second each second, starting at 0. The Rigidbody2D
			// velocity loses 2×deltaTime of itself each frame, about 3.3% per frame at 60 fps.
			transform.position = Vector3.MoveTowards(transform.position, hero.transform.position, speed*Time.deltaTime);
			speed += 6f*Time.deltaTime;
			GetComponent<Rigidbody2D>().velocity -= GetComponent<Rigidbody2D>().velocity * 2f * Time.deltaTime;
			spritesContainer.transform.Rotate(0f, 0f, rotationSpeed*Time.deltaTime);
		} else {
			// An unthrown bottle is snapped to the ogre's spawn point every frame, with no
			// rotation.
			transform.rotation = Quaternion.identity;
			transform.position = ogre.bottleSpawnPoint.transform.position;
		}
	}

	public void ProcessTriggerCollision(Collider2D coll)
	{
		// hasExploded makes sure only the first qualifying contact has any effect.
		if (hasBeenThrown && !hasExploded) {
			if (coll.gameObject.CompareTag("Hero") || coll.gameObject.CompareTag("Shield")) {
				hasExploded = true;

				switch (coll.gameObject.tag)
				{
					case "Hero":
						// Hero.
						hero = coll.gameObject.GetComponent<Hero>();
						if (hero.CanBlockExplosion(transform.position))
						{
							hero.ShakeScreen();
							hero.stats.shieldBlocks++;
							hero.shield.Vibrate();
							FloatingText.CreateFloatingText(transform.position, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
							hero.ui.combatLog.AddEntryWithTextures("Your <color=" + Shield.fontColor + ">Shield</color> blocked <color=" + Ogre.fontColor + ">Ogre's Stun Bottle</color>.", hero.ui.combatLog.shieldTexture);
						} else {
							// If the hero can take damage, they are dealt Acid damage and stunned
							// for 1.75 to 3 seconds, unless the anti-stun potion buff is active.
							if (hero.CanTakeDamage()) {
								var finalDamage = hero.DealDamage(damage, ElementType.Acid);
								hero.ui.prefabMaster.CreateBloodSplat(hero.transform.position);
								hero.ui.EmitBloodSplashAtPosition(hero.transform.position);
								hero.ShakeScreen();
								hero.ui.combatLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color=" + Ogre.fontColor + ">Ogre's Stun Bottle</color> smashed you for " + finalDamage + " damage."), hero.ui.combatLog.ogreTexture);
								FloatingText.CreateFloatingText(transform.position, FloatingText.FormatDamageForText(finalDamage), Color.white, FloatingText.HeroTookDamageFontSize, hero);

								if (!hero.buffs.antiStunPotionEnabled) {
									hero.GetComponent<HeroIsStunned>().Stun(Random.Range(1.75f, 3f));
									FloatingText.CreateFloatingText(transform.position, "Stunned!", FloatingText.OgreBottleColor, FloatingText.StunnedFontSize, hero);
								}
							}

							// The shield is lowered whether or not damage could be dealt.
							hero.shield.LowerShield(true);
						}
						break;
					case "Shield":
						// This branch uses the hero already stored on the bottle, which LetGo sets
						// to the ogre's hero, not an object taken from the collider.
						hero.ShakeScreen();
						hero.stats.shieldBlocks++;
						hero.shield.Vibrate();
						FloatingText.CreateFloatingText(transform.position, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
						hero.ui.combatLog.AddEntryWithTextures("Your <color=" + Shield.fontColor + ">Shield</color> blocked <color=" + Ogre.fontColor + ">Ogre's Stun Bottle</color>.", hero.ui.combatLog.shieldTexture);
						break;
				}

				// Enemies.
				var explodeRadius = 1.75f;
				var allHit = Physics2D.OverlapCircleAll(transform.position, explodeRadius, 4325888);
				// Every collider within 1.75 units on the masked layers is pushed by the explosion
				// using the bottle's damage.
				PrefabMaster.PushRigidbodiesFromExplosion(allHit, gameObject, damage, hero, false, false, false);

				// Scorch.
				hero.ui.prefabMaster.CreateScorchMark(transform.position);

				Explode();
			}
		}
	}

	public void OnTriggerEnter2D(Collider2D coll)
	{
		ProcessTriggerCollision(coll);
	}

	public void Explode()
	{
		var explosion = (GameObject)Instantiate(explosionPrefab, transform.position, Quaternion.identity);
		explosion.GetComponent<OgreBottleExplosion>().Init(hero);
		// The trail is moved under the explosion so its particles outlive the bottle, and new
		// emission is stopped.
		trail.transform.parent = explosion.transform;
		trail.transform.localPosition = Vector3.zero;
		trail.enableEmission = false;

        // Despite its name, ReturnToPool destroys the GameObject.
        ReturnToPool();
	}

	public void OnDisable() {
		// Only a bottle that has been thrown is destroyed on disable. A held bottle stays as it
		// is.
		if (hasBeenThrown) {
			ReturnToPool();
		}
	}

    private void ReturnToPool()
    {
        Destroy(gameObject);
    }
}
