/*
 * Serves both as the grenade a hero holds and as each thrown copy. The held instance aims a red
 * arrow at the nearest monster. On an attack press it spawns a clone, starts its fuse with PullPin
 * and launches it on an arc from GetDesiredVelocity, hiding its own sprite until the button is
 * released. The clone bounces with throttled sound. Explode then damages and pushes everything in
 * range, hits a boss body, and leaves an explosion object that sets off nearby grenades. Init must
 * run first to set the hero and the red arrow.
 */
using UnityEngine;

[System.Serializable]
public class BaseballGrenade : WeaponWithAutoaim 
{
	public GameObject baseballGrenadePrefab;
	public GameObject explosionPrefab;
	public AudioSource bounceSound;
	public AudioSource throwSound;
	/// <summary>
	/// Guards Explode so that the fuse and any chain reaction from another blast only take effect
	/// once.
	/// </summary>
	public bool hasExploded = false;
	public BaseballGrenadeRotator rotator;
	
	/// <summary>
	/// Zero means no bounce has played a sound yet; otherwise this is the time of the last bounce
	/// that did.
	/// </summary>
	public float lastTimeCollided;
	
	public SpriteRenderer spriteRenderer;
	
	/// <summary>
	/// Set after a throw, so the hand stays empty until the attack input is released.
	/// </summary>
	public bool handsAreEmpty;
	
	public static string fontColor = "#9f998e";
	
	/// <summary>
	/// Hides this hero's red arrow when the weapon is switched off, so the arrow doesn't linger
	/// over a monster.
	/// </summary>
	public void OnDisable()
	{
		if( redArrow != null )
		{
			redArrow.gameObject.SetActive( false );
		}
	}

	public override void Awake()
	{
		spriteRenderer = (SpriteRenderer)GetComponent( typeof(SpriteRenderer) );
		transform.localScale = new Vector3( 0.35f, 0.35f, 1f );
		gameObject.name = "Grenades";
	}
	
	public void OnCollisionEnter2D( Collision2D coll )
	{
		if( rotator.enabled )
		{
			rotator.enabled = false;
		}

		// Limits the bounce sound to one per 0.333 seconds. Hits at 2.0, 2.2 and 2.4 play a sound
		// only at 2.0 and 2.4.
		if( lastTimeCollided == 0 || Time.time >= lastTimeCollided + 0.333f )
		{
			lastTimeCollided = Time.time;

            hero.ui.vm.PlaySoundEffect(bounceSound);
		}
		if(coll.gameObject.CompareTag("Monster"))
		{
			Leaper leaper = coll.gameObject.GetComponent<Leaper>();
			if( leaper != null )
			{
				// A calm leaper gets the flag, and its Update runs at once instead of waiting for
				// its next frame.
				if (!leaper.isAngry)
				{
					leaper.justGotHitByGrenade=true;
					leaper.Update();
				}
			}
		}
	}
	
	public override void Init( Hero newHero )
	{
		hero = newHero;
		
		// Player number 1 maps to redArrows[0].
		redArrow = hero.ui.redArrows[hero.player.number - 1];
		
		transform.localPosition = localPosition;
		
		Vector3 rightAngles = hero.rightArm.transform.localEulerAngles;
		rightAngles.z = 398.3544f;
		hero.rightArm.transform.localEulerAngles = rightAngles;

		Vector3 leftAngles = hero.leftArm.transform.localEulerAngles;
		leftAngles.z = 33.52821f;
		hero.leftArm.transform.localEulerAngles = leftAngles;

		Vector3 leftArmScale = hero.leftArm.transform.localScale;
		leftArmScale.y = 1f;
		hero.leftArm.transform.localScale = leftArmScale;
		
		transform.localScale = new Vector3( 0.35f, 0.35f, 1f );
		
		spriteRenderer.enabled = true;
		
		if( !gameObject.activeSelf )
		{
			gameObject.SetActive( true );
		}
	}
	
	public void Update()
	{
		if( Time.timeScale > 0 )
		{
			transform.localPosition = localPosition;
			if( hero.isAlive )
			{
				Monster closestMonster = GetClosestMonster( transform.position, false );
				
				if( closestMonster != null )
				{
					redArrow.transform.position = closestMonster.redArrowPosition.transform.position + new Vector3(0, 0.2f, 0);
					redArrow.gameObject.SetActive( true );
				}
				else
				{
					redArrow.gameObject.SetActive( false );
					if( lastClosestMonster != null )
					{
						lastClosestMonster = null;
					}
				}
				
				bool actionDown = HeroInput.GetActionDown(MimAction.Attack, hero);
				bool holdingShield = HeroInput.GetAction(MimAction.ShieldBlock, hero);
				if( ( actionDown && !holdingShield ) && 
				    hero.CanDoStuff() && 
				    !hero.ui.weaponWheel.IsActive() )
				{
					handsAreEmpty = true;
					
					Vector3 rightAngles = hero.rightArm.transform.localEulerAngles;
					rightAngles.z = 433.102f;
					hero.rightArm.transform.localEulerAngles = rightAngles;
					
					Vector3 leftAngles = hero.leftArm.transform.localEulerAngles;
					leftAngles.z = 74.19073f;
					hero.leftArm.transform.localEulerAngles = leftAngles;
					
					hero.stats.attacksPerformed++;
					GameObject baseballGrenadeClone = (GameObject)GameObject.Instantiate( baseballGrenadePrefab, transform.position, transform.rotation );
					hero.levelCreator.AddToCurrentLevel( baseballGrenadeClone );
					
					baseballGrenadeClone.GetComponent<SpriteRenderer>().enabled = true;
					// Disabling the clone's script stops its Update, so the copy never aims or
					// throws. Its fuse is started by PullPin, and its damage is copied from this
					// holder.
					baseballGrenadeClone.GetComponent<BaseballGrenade>().enabled = false;
					baseballGrenadeClone.GetComponent<BaseballGrenade>().PullPin();
					baseballGrenadeClone.GetComponent<Rigidbody2D>().isKinematic = false;
					baseballGrenadeClone.GetComponent<CircleCollider2D>().enabled = true;
					baseballGrenadeClone.GetComponent<PolygonCollider2D>().enabled = true;
					baseballGrenadeClone.GetComponent<BaseballGrenade>().baseDamage = baseDamage;
					
					// With no monster in reach, the throw aims at the hero's fallback target. In
					// either case the point is jittered by up to one unit on each axis.
					Vector3 targetPosition = ( closestMonster != null ) ? closestMonster.transform.position : hero.baseballGrenadeEmptyTarget.transform.position;
					targetPosition.x += Random.Range( -1f, 1f );
					targetPosition.y += Random.Range( -1f, 1f );
					
					float desiredTime = UnityEngine.Random.Range( 0.75f, 1f );
					
					RaycastHit2D hit = Physics2D.Linecast( 
				                                    new Vector2(transform.position.x,transform.position.y), 
				                                     new Vector2(targetPosition.x,targetPosition.y), 
					                                1 << LayerMask.NameToLayer( "Default" ) );
					// If anything on the Default layer lies on the straight line to the target,
					// the flight time is stretched 1.5 to 1.75 times for targets above and cut to
					// 0.5 to 0.75 times for targets below. A longer time gives a larger vertical
					// launch speed.
					if( hit )
					{
						if( targetPosition.y >= transform.position.y )
						{
							desiredTime *= UnityEngine.Random.Range( 1.5f, 1.75f );
						}
						else
						{
							desiredTime *= UnityEngine.Random.Range( 0.5f, 0.75f );
						}
					}
					
					Vector3 desired_velocity = GetDesiredVelocity( baseballGrenadeClone.transform.position, targetPosition, desiredTime );
					
					baseballGrenadeClone.GetComponent<Rigidbody2D>().velocity = desired_velocity;
					baseballGrenadeClone.GetComponent<BaseballGrenadeRotator>().BeginRotating();
					
                    hero.ui.vm.PlaySoundEffect(throwSound);
					
					spriteRenderer.enabled = false;
				}
				else if( handsAreEmpty && !HeroInput.GetAction(MimAction.Attack, hero ) )
				{
					handsAreEmpty = false;
					// Running Init again shows the held sprite and restores the idle arm pose.
					Init( hero );
				}
			}
			else // Not alive.
			{
				if( redArrow.gameObject.activeSelf )
				{
    				redArrow.gameObject.SetActive( false );
				}
			}
		}
	}
	
	public void PullPin()
	{
		Invoke("Explode",UnityEngine.Random.Range( 1.5f,1.75f ) );
	}
	
	public void Explode()
	{
		if( !hasExploded )
		{
			hasExploded = true;
			
			GameObject explosionClone = (GameObject)GameObject.Instantiate( explosionPrefab, transform.position, Quaternion.identity );
			explosionClone.GetComponent<BaseballGrenadeExplosion>().Init( hero );
			hero.levelCreator.AddToCurrentLevel( explosionClone );
			// Every hero in the game gets the same vibration, not only the thrower.
			for( int i=0; i<hero.ui.gameInfo.heroes.Count; i++ )
			{
				Hero h2 = hero.ui.gameInfo.heroes[i];
				h2.vibrator.AddVibration( 0.2f, 0.1f );
			}
			
			hero.ui.prefabMaster.CreateScorchMark( transform.position );
			
			Collider2D[] theColliders = Physics2D.OverlapCircleAll( transform.position, 1.75f, (1 << 8) | (1 << 9) | (1 << 13) | (1 << 17) | (1 << 22) );
			
			int dmg = hero.baseDamage + this.baseDamage + hero.passives.gear_grenadeDamage + 
				hero.passives.gear_baseDamage + hero.passives.gear_explosionDamage;
			int adjustedAttackDamage = hero.GetAdjustedDamage( dmg );

			if( doubleDamageEffect.activeSelf )
			{
				adjustedAttackDamage *= 2;
			}

			if( coldEffect.activeSelf )
			{
				hero.ui.icicleShattering.transform.position = transform.position;
				hero.ui.icicleShattering.Emit(20);
			}
			
			bool isDoubleDamage =  ( adjustedAttackDamage == dmg * 2 );
			
			PrefabMaster.PushRigidbodiesFromExplosion( 
				theColliders, 
				gameObject, 
				adjustedAttackDamage, 
				hero,
				isDoubleDamage,
				coldEffect.activeSelf, 
				fireEffect.activeSelf );
			
			// Boss bodies are checked separately on their own layer. OverlapCircle returns a
			// single collider, so at most one boss body is damaged per blast.
			Collider2D possibleBoss = Physics2D.OverlapCircle( transform.position, 1.75f, 1 << 30 );
			if( possibleBoss != null )
			{
				if( possibleBoss.gameObject.CompareTag("BossBody") )
				{
					Vector3 impactPoint = (transform.position + possibleBoss.gameObject.transform.position) * 0.5f;
					
					hero.stats.damageDealt += adjustedAttackDamage;
					possibleBoss.gameObject.GetComponent<BossBody>().DealDamageAndStuff( adjustedAttackDamage, impactPoint, true, isDoubleDamage );
					hero.passives.GiveHealthOnHit();
				}
			}
			
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Builds a launch velocity that reaches the target in timeToTarget seconds. Depth is dropped,
	/// horizontal speed is distance over time, and vertical speed is rise over time plus gravity
	/// times time. With a gravity magnitude of 9.81, a target 3 to the right and 2 up, and t = 1,
	/// this gives (3, 11.81, 0). A target straight above has no horizontal part and gets an x of
	/// zero.
	/// </summary>
	public static Vector3 GetDesiredVelocity(Vector3 origin, Vector3 target, float timeToTarget)
	{
	    origin.z = 0;
	    target.z = 0;
	 
	    Vector3 deltaPosition = target - origin;
	    Vector3 groundDelta = deltaPosition;
	    groundDelta.y = 0;
	 
	    float d = deltaPosition.y;
	    float g = groundDelta.magnitude;
	    float t = timeToTarget;
	 
	    float vy = (d / t) + (1 * (Physics.gravity.magnitude * t));
	    float vh = g / t;
	 
	    Vector3 result = groundDelta.normalized;
	    result *= vh;
	    result.y = vy;
	 
	    return result;
	}
}
