using UnityEngine;

/// <summary>
/// Auto-aiming wand. Each frame while unpaused it picks the nearest unobstructed enemy in front of
/// the hero, puts the red arrow over it, and fires a homing bolt on attack press.
/// </summary>
[System.Serializable]
public class IceWand : WeaponWithAutoaim
{
	public static string fontColor = "#80dbf2";
	public override void Awake()
	{
		name = "Ice Wand";
		
		// Only re-poses the arms when already held in the hero's right arm. Elsewhere, such as
		// lying in a chest, the hero arms are left alone.
		if (transform.parent.gameObject.name == "RightArm")
		{
			ResetHeroArmPositions();
		}
	}
	
	public GameObject boltPrefab;
	public GameObject boltSpawnPoint;
	public ParticleSystem readyToFireShine;
	public SpriteRenderer circleGradient;
	public AudioSource boltSpawnSound;
	public AudioSource readyToFireSound;
	public ParticleSystem floatySparkles;
	public AudioSource noTargetSound;
	public ParticleSystem launchParticles;
	
	public bool armIsActive = false;
	
	/// <summary>
	/// Hides the shared red arrow and stops the sparkles so neither lingers while the wand is put
	/// away.
	/// </summary>
	public void OnDisable()
	{
		if (redArrow != null)
		{
			redArrow.gameObject.SetActive(false);
		}
		
		if (floatySparkles)
		{
			floatySparkles.enableEmission = false;
		}
	}
	
	public void OnEnable()
	{
		if (floatySparkles)
		{
			floatySparkles.enableEmission = true;
		}
	}
	
	/// <summary>
	/// Returns the nearest collider on the hero's facing side with a clear line to the hero, or
	/// null. Null slots are skipped, so a partly filled NonAlloc buffer is accepted.
	/// </summary>
	public Collider2D GetClosestEnemyCollider(Collider2D[] colliders)
	{
		Collider2D closestEnemyCollider = null;
		
		float distanceToClosestEnemyCollider = 0.0f;
		
		if (colliders.Length > 0)
		{
			for (int i = 0; i < colliders.Length; i++)
			{
				Collider2D currentCollider = colliders[i];
				if (currentCollider)
				{
					// if it's not a monster, but is a monster layer, skip it and look for monsters first
					if (currentCollider.gameObject.layer == 8 && currentCollider.GetComponent(typeof(Monster)) == null)
					{
						continue;
					}
					
					// if the hero is facing right
					if (hero.transform.localScale.x >= 0)
					{
						// and the enemy is to the left of the hero, skip it
						if (currentCollider.transform.position.x < hero.transform.position.x)
						{
							continue;
						}
					}
					// if the hero is facing left
					else if (hero.transform.localScale.x < 0)
					{
						// and the enemy is to the right of the hero, skip it
						if (currentCollider.transform.position.x > hero.transform.position.x)
						{
							continue;
						}
					}
				
					float currentEnemyColliderDistanceFromHero = Vector3.Distance(hero.transform.position, currentCollider.transform.position);
				
					// The linecast only runs for candidates that beat the current best, which
					// keeps the raycasts few.
					if (closestEnemyCollider == null || currentEnemyColliderDistanceFromHero < distanceToClosestEnemyCollider)
					{
						// make sure there's nothing blocking your line of sight between the hero and the enemy
						Physics2D.queriesHitTriggers = false;
						// Mask 1 is layer 0 only, so only colliders on that layer block line of
						// sight.
						RaycastHit2D hit = Physics2D.Linecast(hero.transform.position, currentCollider.transform.position, 1);
						Physics2D.queriesHitTriggers = true;
				
						if (!hit)
						{
							closestEnemyCollider = currentCollider;
							distanceToClosestEnemyCollider = currentEnemyColliderDistanceFromHero;
						}
					}
				}
			}
		}
		
		return closestEnemyCollider;
	}
	
	public void LateUpdate()
	{
		// if not paused
		if (Time.timeScale > 0)
		{
			// make sure the red arrow isn't active if the hero is dead
			if (!hero.isAlive && redArrow.gameObject.activeSelf)
			{
				redArrow.gameObject.SetActive(false);
			}
			
			// cache these
			Collider2D closestEnemyCollider = null;
			Collider2D closestBossBodyCollider = null;
			// Both components are read unconditionally below, so the hero must always carry them.
			HeroIsWalking heroIsWalking = (HeroIsWalking) hero.GetComponent(typeof(HeroIsWalking));
			HeroIsSpinning heroIsSpinning = (HeroIsSpinning) hero.GetComponent(typeof(HeroIsSpinning));
			
			// if the hero isn't moving if he isn't jumping, shooting a bolt, or block
			if (hero.GetComponent<Rigidbody2D>().velocity == Vector2.zero && 
				heroIsWalking.enabled == false &&
				HeroInput.GetActionDown(MimAction.Jump, hero) == false &&
				hero.CanDoStuff() == true &&
				hero.ui.weaponWheel.IsActive() == false &&
				HeroInput.GetAction(MimAction.ShieldBlock, hero) == false &&
				heroIsSpinning.enabled == false)
			{
				// find out if there's a monster in front of the hero
				monsterColliders = new Collider2D[20];
				// Mask 256 is layer 8 (1 << 8), searched within a radius of 11 units.
				Physics2D.OverlapCircleNonAlloc(hero.transform.position, 11, monsterColliders, 256);
				
				closestEnemyCollider = GetClosestEnemyCollider(monsterColliders);
				
				// if there isn't, look to see if there's a boss body
				if (closestEnemyCollider == null)
				{
					// Boss bodies are searched only when no monster qualifies, so monsters always
					// take priority.
					bossBodyColliders = new Collider2D[20];
					// Mask 1073741824 is layer 30 (1 << 30).
					Physics2D.OverlapCircleNonAlloc(hero.transform.position, 11, bossBodyColliders, 1073741824);
					closestBossBodyCollider = GetClosestEnemyCollider(bossBodyColliders);
				}
			}
			
			Monster closestEnemy = null;
			BossBody bossBody = null;
			
			// if there's a monster in front of the hero
			if (closestEnemyCollider != null && hero.isAlive)
			{
				// move the red arrow above him
				closestEnemy = closestEnemyCollider.gameObject.GetComponent<Monster>();
				
				// The 0.2 lift keeps the arrow just above the monster's marker point.
				redArrow.transform.position = closestEnemy.redArrowPosition.transform.position + new Vector3(0, 0.2f, 0);
				
				if (redArrow.gameObject.activeSelf == false)
				{
					redArrow.gameObject.SetActive(true);
					
					hero.ui.vm.PlaySoundEffect(readyToFireSound);
					// The sound and enlarged gradient fire only on the frame the arrow first
					// appears, not every frame a target is held.
					circleGradient.transform.localScale = new Vector3(2.3f, 2.3f, 1);
				}
			}
			// if there's a boss body in front of the hero
			else if (closestBossBodyCollider != null && hero.isAlive)
			{
				// move the red arrow above him
				bossBody = closestBossBodyCollider.gameObject.GetComponent<BossBody>();
				
				redArrow.transform.position = bossBody.boss.healthBar.transform.position + new Vector3(0, 0.2f, 0);
				
				if (redArrow.gameObject.activeSelf == false)
				{
					redArrow.gameObject.SetActive(true);
					
					hero.ui.vm.PlaySoundEffect(readyToFireSound);
					circleGradient.transform.localScale = new Vector3(2.3f, 2.3f, 1);
				}
			}
			// if there isn't a monster or boss or the hero is dead
			else if (redArrow.gameObject.activeSelf == true)
			{
				// deactivate the red arrow
				redArrow.gameObject.SetActive(false);
				// Returns the gradient to its idle size of 1.1 from the targeting size of 2.3.
				circleGradient.transform.localScale = new Vector3(1.1f, 1.1f, 1);
			}
			
			// if we found a monster or boss body and the hero is alive
			if (closestEnemy != null || bossBody != null)
			{
				// cache the postion
				Vector3 enemyPosition =	closestEnemy == null ? bossBody.transform.position : closestEnemy.transform.position;;
				
				// point the hero's arm at the monster
				hero.rightArm.transform.LookAt(enemyPosition);
				// LookAt aims the local Z axis, so its X tilt is converted to a Z roll for the 2D
				// arm. An X of 30° gives a Z of 60°.
				hero.rightArm.transform.localEulerAngles = new Vector3(0, 0, 90 - hero.rightArm.transform.localEulerAngles.x);
				
				// reset this to 180 to counteract any rotation that a humanoid hero might have applied to its parent
				transform.localEulerAngles = new Vector3(0, 0, 180);
				
				transform.localPosition = new Vector3(0, -1.05f, 0);
				
				if (readyToFireShine.isStopped)
				{
					readyToFireShine.Play();
				}
				
				if (HeroInput.GetActionDown(MimAction.Attack, hero))
				{
					armIsActive = true;
					
					hero.stats.attacksPerformed++;
					
					// fire a bolt at the monster
					GameObject newBoltGameObject = (GameObject) Instantiate(boltPrefab, boltSpawnPoint.transform.position, Quaternion.identity);
					IceWandBolt newBolt = (IceWandBolt) newBoltGameObject.GetComponent(typeof(IceWandBolt));
					
					newBolt.hero = hero;
					int rawDamage = hero.baseDamage + baseDamage + hero.passives.gear_iceWandDamage + hero.passives.gear_baseDamage;
					newBolt.damage = hero.GetAdjustedDamage(rawDamage);
					// The bolt is marked a crit only when the adjusted damage is exactly double
					// the raw sum. This check runs before the shrine doubling below, so that
					// doubling alone never marks a crit.
					newBolt.damageIsCrit = newBolt.damage == (rawDamage * 2) ? true : false;
					
					if (ShrineEffectsManager.Global.doubleDamageEffectIsActive)
					{
						newBolt.doubleDamageEffect.SetActive(true);
						newBolt.damage *= 2;
					}
					
					if (fireEffect.activeSelf)
					{
						newBolt.fireEffect.SetActive(true);
					}
					
					// Registers the bolt with the current level, tying it to that level rather
					// than leaving it loose in the scene.
					hero.levelCreator.AddToCurrentLevel(newBolt.gameObject);
					
					if (closestEnemy != null)
					{
						newBolt.targetCreature = closestEnemy;
					}
					else if (bossBody != null)
					{
						newBolt.targetBossBody = bossBody;
					}
					
					boltSpawnSound.pitch = Random.Range(0.9f, 1.1f);
					hero.ui.vm.PlaySoundEffect(boltSpawnSound);
					
					launchParticles.transform.position = boltSpawnPoint.transform.position;
					launchParticles.transform.LookAt(enemyPosition);
					launchParticles.Emit(30);
				}
			}
			// if there's no target or the hero let go of his trigger
			else if ((closestEnemy == null && bossBody == null) ||
					(armIsActive == true && HeroInput.GetAction(MimAction.Attack, hero) == false))
			{
				// we only want to adjust the aim if we're doing this to fake out the player
				// and nothing else
				if (HeroInput.GetAction(MimAction.Attack, hero) == true &&
					hero.CanDoStuff() == true &&
					hero.ui.weaponWheel.IsActive() == false)
				{
					Vector3 heroArmEulerAngles = hero.rightArm.transform.localEulerAngles;
					heroArmEulerAngles.z = 45;
					hero.rightArm.transform.localEulerAngles = heroArmEulerAngles;
				
					if (HeroInput.GetActionDown(MimAction.Attack, hero))
					{
						hero.ui.vm.PlaySoundEffect(noTargetSound);
					}
				}
				// curl it around and return if the hero isn't performing any actions
				else
				{
					armIsActive = false;
					ResetHeroArmPositions();
				}
				
				if (readyToFireShine.isPlaying)
				{
					readyToFireShine.Stop();
				}
			}
			
			floatySparkles.transform.position = boltSpawnPoint.transform.position;
		}
	}
	
	/// <summary>
	/// Idle pose for the wand and arms. Init calls it after reparenting, so hero must already be
	/// set.
	/// </summary>
	public override void ResetHeroArmPositions()
	{
		Vector3 heroArmEulerAngles = hero.rightArm.transform.localEulerAngles;
		heroArmEulerAngles.z = 60;
		hero.rightArm.transform.localEulerAngles = heroArmEulerAngles;
		
		Vector3 heroOffhandEulerAngles = hero.leftArm.transform.localEulerAngles;
		heroOffhandEulerAngles.z = 7.146149f;
		hero.leftArm.transform.localEulerAngles = heroOffhandEulerAngles;
		
		transform.localEulerAngles = new Vector3(0, 0, -90);
		
		Vector3 heroLeftArmLocalScale = hero.leftArm.transform.localScale;
		heroLeftArmLocalScale.y = 1;
		hero.leftArm.transform.localScale = heroLeftArmLocalScale;
		
		transform.localPosition = localPosition;
		transform.localScale = new Vector3(0.15f, 0.15f, 1);
	}
	
	public override void Init(Hero newHero)
	{
		this.hero = newHero;
		
		// Player numbers start at 1, while the redArrows index starts at 0.
		redArrow = hero.ui.redArrows[hero.player.number - 1];
		
		// we can turn this off if it's just equipment being worn, and turn it back on when picking it up
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		
		transform.parent = hero.rightArm.transform;
		
		ResetHeroArmPositions();
		
		// The sparkles and launch particles are moved onto the hero so they stay put while the arm
		// rotates to aim.
		floatySparkles.transform.parent = hero.transform;
		
		hero.iceWandFloatySparkles = floatySparkles;
		
		launchParticles.transform.parent = hero.transform;
		
		this.enabled = true;
	}
}
