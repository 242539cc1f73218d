/*
 * Drives a flying monster that drifts about, watches for the nearest hero in view, and shoots a
 * tongue that damages, latches onto and drags that hero back. Update runs a state machine:
 * Wandering leads to ExtendingTongue, then to TongueIsLatched or RetractingTongue, then back to
 * Wandering once the retract timer ends. The shared sshTongue timer paces the extension, the latch
 * checks and the retraction, and the hero's feelers list and feelerPullingHero field record which
 * feelers hold which hero. Wing flapping and gravity scale swing back and forth on their own
 * timers while the body is visible.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class Feeler : MonoBehaviour
{
	public GameObject tongue;
	/// <summary>
	/// Tongue x scale per world unit of distance, so a tongue stretched over 4 units gets x scale 4
	/// × this value; GetTongueScalePerUnit reduces it for elites.
	/// </summary>
	public float tongueScalePerUnit;
	public SpriteRenderer tongueSpriteRenderer;
	public FeelerState state;
	public FeelerWingState wingState;
	public SmoothStepHelper sshWings;
	public float wingDuration;
	public float wingDurationFastAdjuster;
	#region FLIP
	public Quaternion rightWingQ;
	public Quaternion leftWingQ;
	public float rightWingInitialZRotation;
	public float leftWingInitialZRotation;
	public GameObject rightShoulder;
	public GameObject leftShoulder;
	#endregion
	public bool flap;
	public Hero hero;
	public Monster monster;
	public bool canSeeHero;
	public float timeLastSawHero;
	/// <summary>
	/// Candidate movement vectors; AssignNewMovementDirection casts toward each one and picks one
	/// of those that are clear.
	/// </summary>
	public List<Vector2> checks;
	public Vector2 movementDirection;
	public float movementDistanceCheckDistance;
	public float movementCheckRadius;
	/// <summary>
	/// Preallocated buffers for the NonAlloc casts, so no arrays are created per call; casts report
	/// at most 20 hits each.
	/// </summary>
	public RaycastHit2D[] movementHits = new RaycastHit2D[20];
	public RaycastHit2D[] movementHitsFromLinecast = new RaycastHit2D[20];
	public SmoothStepHelper sshTongue;
	public float tongueDuration;
	public Vector2 tongueTargetPosition;
	public Rigidbody2D thisRigidbody;
	public FeelerGravityState gravityState;
	public SmoothStepHelper sshGravity;
	public float gravityDuration;
	public float gravityMin;
	public float gravityMax;
	public float tongueExtendExclaimDelay;
	#region SFX
	public AudioSource tongueExtendSound;
	public AudioSource tongueLatchSound;
	public AudioSource tongueRetractSound;
	#endregion
	public bool needToEmitTongueSpit;
	public float timeTongueReturned;
	public float cooldownDuration;
	#region UNITY
	public GameObject tongueTip;
	public GameObject shieldTipPoint;
	#endregion
	public bool tongueIsLatchedToShield;
	/// <summary>
	/// Marks where the tongue ends while it is latched to a shield; it is parented to the hero so
	/// it moves with them.
	/// </summary>
	public GameObject tongueTargetPoint;
	public float pullingHeroDurationMultiplier;
	public float neckOrigYLocalPosition;
	public float neckHeightOffset;
	public float maxExtraDuration;
	#region SFX
	public AudioSource constrictSound;
	#endregion
	/// <summary>
	/// Time of the last collision that was handled, used to handle collisions at most once every
	/// 0.25 seconds.
	/// </summary>
	public float timeLastCollisionEntered;
	
	/// <summary>
	/// Colour used in combat log tags for this monster's name.
	/// </summary>
	public static string fontColor = "#6f0050";
	
	private RaycastHit2D[] hits = new RaycastHit2D[40];
	
	public void Start()
	{
		// Each feeler adds its own random extra delay between 0 and maxExtraDuration, so the wait
		// between exclaiming and firing differs from feeler to feeler.
		tongueExtendExclaimDelay += UnityEngine.Random.Range(0f, maxExtraDuration);
		neckOrigYLocalPosition = monster.neck.transform.localPosition.y;
		state = FeelerState.Wandering;
		wingState = FeelerWingState.GoingUp;
		rightShoulder.transform.localEulerAngles = new Vector3(0, 0, rightWingInitialZRotation);
		rightWingQ = rightShoulder.transform.localRotation;
		leftShoulder.transform.localEulerAngles = new Vector3(0, 0, leftWingInitialZRotation);
		leftWingQ = leftShoulder.transform.localRotation;
		sshWings = SmoothStepHelper.CreateWithDuration(wingDuration);
		gravityState = FeelerGravityState.GoingUp;
		sshGravity = SmoothStepHelper.CreateWithDuration(gravityDuration);
	}
	
	public void Init(Hero newHero)
	{
		name = "Feeler";
		hero = newHero;
		MonsterStats stats = hero.levelCreator.feelerStats;
		monster.baseDamage = stats.damage;
		// Health grows with the number of heroes; for example 40 base health with 2 heroes gives
		// 80.
		monster.maxHealth = stats.health * hero.ui.gameInfo.heroes.Count;
		monster.health = monster.maxHealth;
		// Counts this feeler in the current level room's feelerCount.
		hero.levelCreator.currentLevelContainer.GetComponent<LevelCreatorRoom>().feelerCount++;
	}
	
	private void OnBecameVisible()
	{
		// Clears the sighting flag so the next sighting in Update exclaims and faces the hero
		// again.
		canSeeHero = false;
		GetComponent<MonsterAlwaysFacesHero>().enabled = false;
	}
	
	public void OnEnable()
	{
		// Starts the tongue cooldown at the moment of enabling, so no tongue is fired until
		// cooldownDuration has passed.
		timeTongueReturned = Time.time;
		if (hero == null)
		{
			// Falls back to a global hero lookup when Init has not set one.
			hero = Hero.GetHero();
			monster.hero = hero;
		}
		ScaleTongueAsIdle();
	}
	
	/// <summary>
	/// Picks a new drift direction, only while wandering, not seeing a hero and not mid-flip, and
	/// returns whether one was set.
	/// </summary>
	public bool AssignNewMovementDirection()
	{
		if (state == FeelerState.Wandering && !canSeeHero && !GetComponent<ObjectIsFlipping>().enabled)
		{
			List<Vector2> possibleChecks = new List<Vector2>();
			for (int i = 0; i < checks.Count; i++)
			{
				Vector2 checkPos = checks[i];
				bool isEmpty = true;
				// Layer mask 1 limits the casts to layer 0. A circle cast toward the check entry
				// rules out gaps too narrow for the body, and the ray cast after it must also be
				// clear. Hits on the feeler's own collider are ignored.
				int hitCount = Physics2D.CircleCastNonAlloc(transform.position, movementCheckRadius, (checkPos - new Vector2(transform.position.x, transform.position.y)).normalized, movementHits, movementDistanceCheckDistance, 1);
				for (int j = 0; j < hitCount; j++)
				{
					RaycastHit2D hitInfo = movementHits[j];
					if (hitInfo && hitInfo.collider.gameObject != gameObject)
					{
						isEmpty = false;
						break;
					}
				}
				if (isEmpty)
				{
					hitCount = Physics2D.RaycastNonAlloc(transform.position, (checkPos - new Vector2(transform.position.x, transform.position.y)).normalized, movementHitsFromLinecast, movementDistanceCheckDistance, 1);
					for (int j = 0; j < hitCount; j++)
					{
						RaycastHit2D hitInfo = movementHitsFromLinecast[j];
						if (hitInfo && hitInfo.collider.gameObject != gameObject)
						{
							isEmpty = false;
							break;
						}
					}
					if (isEmpty)
					{
						possibleChecks.Add(checkPos);
					}
				}
			}
			// Velocity is cleared before deciding, even when no new direction is chosen.
			thisRigidbody.velocity = Vector2.zero;
			// The random diagonal fallback is used only when there is no direction yet; if nothing
			// is clear and a direction exists, the old one is kept and false is returned.
			bool defaultToNewDirection = movementDirection == Vector2.zero;
			if (possibleChecks.Count > 0 || defaultToNewDirection)
			{
				if (possibleChecks.Count > 0)
				{
					movementDirection = possibleChecks[UnityEngine.Random.Range(0, possibleChecks.Count)];
				}
				else if (defaultToNewDirection)
				{
					// Each axis is set to -2 or 2 by a coin flip, giving one of four diagonals
					// such as (2, -2).
					float newX = -2;
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						newX = 2;
					}
					float newY = -2;
					if (UnityEngine.Random.Range(0, 2) == 0)
					{
						newY = 2;
					}			
					movementDirection = new Vector2(newX, newY);
				}
				// Turns the body to face the side it is about to move toward.
				GetComponent<ObjectIsFlipping>().FlipTowardsX(transform.position.x + movementDirection.x);
				return true;
			}
			else
			{
				return false;
			}
		}
		return false;
	}
	
	public void OnCollisionEnter2D(Collision2D coll)
	{
		ProcessCollision(coll);
	}
	
	public void OnCollisionStay2D(Collision2D coll)
	{
		ProcessCollision(coll);
	}
	
	/// <summary>
	/// When wandering, a bump redirects the feeler. Bumps are handled at most every 0.25 s:
	/// contacts at 1.00 s and 1.10 s handle only the first. During the tongue cooldown the
	/// timestamp still updates but the direction is kept.
	/// </summary>
	private void ProcessCollision(Collision2D coll)
	{
		if (state == FeelerState.Wandering)
		{
			if (Time.time >= timeLastCollisionEntered + 0.25f)
			{
				timeLastCollisionEntered = Time.time;
				if (Time.time >= timeTongueReturned + cooldownDuration)
				{
					AssignNewMovementDirection();
				}
			}
		}
		else if (state == FeelerState.RetractingTongue)
		{
			// A hero who is being dragged and touches the feeler is released at once, so the drag
			// stops on contact.
			Hero hero = coll.gameObject.GetComponent<Hero>();
			if (hero != null && hero.feelerPullingHero != null && hero.feelerPullingHero == this)
			{
				DetachHero();
			}
		}
	}
	
	/// <summary>
	/// Resting tongue pose: a near-zero 0.02 length at -54 degrees. It is applied on enable, on
	/// disable and when a retraction ends.
	/// </summary>
	public void ScaleTongueAsIdle()
	{
		Vector3 localScale = tongue.transform.localScale;
		localScale.x = 0.02f;
		tongue.transform.localScale = localScale;
		Vector3 euler = tongue.transform.localEulerAngles;
		euler.z = -54;
		tongue.transform.localEulerAngles = euler;
	}
	
	/// <summary>
	/// A non-negative x scale counts as facing right. The int argument truncates the hero's x, so
	/// 3.7 becomes 3 and -3.7 becomes -3.
	/// </summary>
	public bool IsFacingX(int x)
	{
		return (x >= transform.position.x && transform.localScale.x >= 0) || (x <	 transform.position.x && transform.localScale.x < 0);
	}
	
	public void Update()
	{
		// A stunned feeler skips the whole update, which also freezes the tongue, wings and
		// gravity.
		if (monster.monsterIsStunned.isStunned)
		{
			return;
		}
		bool isOnScreenFactor2 = false;
		if (tongueSpriteRenderer.isVisible)
		{
			Vector2 screenPos = (Vector2)Camera.main.WorldToScreenPoint(transform.position);
			// The hero only counts as seen while the feeler is inside the central 78% of the
			// screen; on a 1920-pixel-wide screen x must lie between 211.2 and 1708.8.
			float margin = 0.11f;
			if (screenPos.x >= Screen.width * margin && screenPos.x <= Screen.width * (1 - margin) && screenPos.y >= Screen.height * margin && screenPos.y <= Screen.height * (1 - margin))
			{
				isOnScreenFactor2 = true;
			}
			if (thisRigidbody.velocity != Vector2.zero)
			{
				// Damps any physics push toward zero; at 60 fps each frame keeps about 83% of the
				// velocity.
				thisRigidbody.velocity = Vector2.Lerp(thisRigidbody.velocity, Vector2.zero, 10.0f * Time.deltaTime);
			}
			if (hero.ui.gameInfo.heroes.Count > 1)
			{
				// With several heroes, the feeler switches while wandering to the nearest living
				// hero in view. A closestDistance of 0 means none has been found yet.
				if (state == FeelerState.Wandering || hero == null)
				{
					Hero newClosestHero = null;
					float closestDistance = 0;
					for (int i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
					{
						Hero h = hero.ui.gameInfo.heroes[i];
						if (h.isAlive && h.IsInViewFromPosition(tongue.transform.position))
						{
							float distance = Vector2.Distance(h.bellyButtonPoint.transform.position, tongue.transform.position);
							if (closestDistance == 0 || distance < closestDistance)
							{
								newClosestHero = h;
								closestDistance = distance;
							}
						}
					}
					if (newClosestHero != null && hero != newClosestHero)
					{
						hero = newClosestHero;
						monster.hero = hero;
					}
				}
			}
			// Seeing the hero needs both the central-screen test and the hero's own line-of-sight
			// check from the tongue's base.
			bool isInView = isOnScreenFactor2 && hero.IsInViewFromPosition(tongue.transform.position) ? true : false;
			if (isInView)
			{
				timeLastSawHero = Time.time;
			}
			// On first sight it exclaims, records the time that later delays the tongue, raises
			// the neck by neckHeightOffset and turns to face the hero.
			if (isInView && !canSeeHero)
			{
				canSeeHero = true;
				monster.Exclaim();
				monster.timeLastExclaimed = Time.time;
				Vector3 euler = monster.neck.transform.localPosition;
				euler.y = neckOrigYLocalPosition + neckHeightOffset;
				monster.neck.transform.localPosition = euler;
				GetComponent<MonsterAlwaysFacesHero>().enabled = true;
			}
			else if (!isInView && canSeeHero)
			{
				canSeeHero = false;
				GetComponent<MonsterAlwaysFacesHero>().enabled = false;
			}
			else if (!isInView && !canSeeHero && timeLastSawHero > 0 && Time.time >= timeLastSawHero + 1.5f && movementDirection == Vector2.zero && state == FeelerState.Wandering)
			{
				Vector3 euler = monster.neck.transform.localPosition;
				euler.y = neckOrigYLocalPosition;
				monster.neck.transform.localPosition = euler;
				AssignNewMovementDirection();
			}
		}
		float tongueTargetDistance = 0;
		if (state == FeelerState.Wandering)
		{
			// Icicles double the cooldown, so a cooldown of 2 s becomes 4 s.
			if (Time.time >= timeTongueReturned + (monster.iciclesAreActive ? cooldownDuration * 2 : cooldownDuration))
			{
				if (tongueSpriteRenderer.isVisible && canSeeHero && hero.isAlive)
				{
					// To fire, the feeler must face the hero, no cutscene bars may show, and
					// tongueExtendExclaimDelay must have passed since the last exclaim.
					if (IsFacingX((int)hero.bellyButtonPoint.transform.position.x) && !hero.ui.cutsceneBlackBars.activeSelf && Time.time >= monster.timeLastExclaimed + tongueExtendExclaimDelay)
					{
						// Any collider on mask 257 other than the feeler's own blocks the shot.
						// When the shot is blocked, the exclaim time resets, so the next try waits
						// the full delay again.
						RaycastHit2D[] hitsHardSurface = Physics2D.LinecastAll(tongue.transform.position, hero.bellyButtonPoint.transform.position, 257);
						bool GotHero = true;
						for (int i = 0; i < hitsHardSurface.Length; i++)
						{
							RaycastHit2D hit = hitsHardSurface[i];
							if (hit.collider.gameObject != gameObject) 
							{
								GotHero = false;
								break;
							}
						}
						if(GotHero)
						{
							sshTongue = SmoothStepHelper.CreateWithDuration(monster.iciclesAreActive ? tongueDuration * 2 : tongueDuration);
							state = FeelerState.ExtendingTongue;
							hero.ui.vm.PlaySoundEffect(tongueExtendSound);
							needToEmitTongueSpit = true;	
						}
						else
						{
							monster.timeLastExclaimed = Time.time;
						}
					}
				}
				else if (Time.time >= timeLastSawHero + 1.5f)
				{
					if (movementDirection == Vector2.zero)
					{
						AssignNewMovementDirection();
					}
					// This direction reduces to straight up or down, following the sign of
					// movementDirection.y. If that side is blocked the vertical part is zeroed, so
					// (2, -2) with a wall below becomes (2, 0).
					Vector3 checkDir = ((transform.position + new Vector3(0, movementDirection.y * 0.5f)) - transform.position).normalized;
					int hitCount = Physics2D.CircleCastNonAlloc(transform.position, movementCheckRadius, checkDir, hits, movementDistanceCheckDistance, 257);
					for (int i = 0; i < hitCount; i++)
					{
						RaycastHit2D hitInfo = hits[i];
						if (hitInfo.collider.gameObject != gameObject)
						{
							movementDirection.y = 0;
							break;
						}
					}
					// The same probe runs sideways; if both axes are blocked the direction becomes
					// zero and a new one is chosen.
					hitCount = Physics2D.CircleCastNonAlloc(transform.position, movementCheckRadius, ((transform.position + new Vector3(movementDirection.x * 0.5f, 0)) - transform.position).normalized, hits, movementDistanceCheckDistance, 257);
					for (int i = 0; i < hitCount; i++)
					{
						RaycastHit2D hitInfo = hits[i];
						if (hitInfo.collider.gameObject != gameObject)
						{
							movementDirection.x = 0;
							break;
						}
					}
					if (movementDirection == Vector2.zero)
					{
						AssignNewMovementDirection();
					}
					// Moves at baseMoveSpeed, halved by icicles. The target is position plus the
					// direction, so a single step never passes that point.
					transform.position = Vector2.MoveTowards(transform.position, transform.position + (Vector3)movementDirection, (monster.iciclesAreActive ? monster.baseMoveSpeed * 0.5f : monster.baseMoveSpeed) * Time.deltaTime);
				}
			}
		}
		else if (state == FeelerState.ExtendingTongue)
		{
			StretchTongueToPosition(hero.bellyButtonPoint.transform.position);
			// A raised shield blocks the tongue only when the hero faces the feeler and the shield
			// tip point overlaps a collider on the given mask.
			if (hero.shield.IsRaised())
			{
				hero.shield.shieldCollider.UpdatePosition();
				bool heroFacingOppositeDirection = false;
				if ((hero.transform.localScale.x >= 0 && transform.localScale.x < 0) || (hero.transform.localScale.x < 0 && transform.localScale.x >= 0))
				{
					heroFacingOppositeDirection = true;
				}
				if (heroFacingOppositeDirection && Physics2D.OverlapPoint(shieldTipPoint.transform.position, 1048576) != null)
				{
					// The target point is parented to the hero and placed at the tongue tip, so
					// the latched tongue follows the moving shield.
					tongueTargetPoint.transform.parent = hero.transform;
					tongueTargetPoint.transform.position = tongueTip.transform.position;
					tongueIsLatchedToShield = true;
					hero.shield.HitShield(tongueTip.transform.position);
					hero.stats.shieldBlocks++;
					hero.shield.Vibrate();
					FloatingText.CreateFloatingText(tongueTip.transform.position, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
					hero.ui.combatLog.AddEntryWithTextures("Your <color=" + Shield.fontColor + ">Shield</color> blocked <color=" + fontColor + ">Feeler's Tongue</color>.", hero.ui.combatLog.shieldTexture);
				}
			}
			// Extension ends when the timer finishes or the shield is struck. The latch sound
			// plays either way, but damage is dealt only when the shield was not struck.
			if (sshTongue.IsDone() || tongueIsLatchedToShield)
			{
				if (hero.isAlive && hero.CanTakeDamage())
				{
					// The feeler stays latched only on a living hero who can take damage;
					// otherwise it retracts at once.
					hero.feelers.Add(this);
					state = FeelerState.TongueIsLatched;
				}
				// cannot latch on, either because you are dead (RARE) or you are immune
				else
				{
					state = FeelerState.RetractingTongue;
					sshTongue = SmoothStepHelper.CreateWithDuration(monster.iciclesAreActive ? tongueDuration * 2 : tongueDuration);
					hero.ui.vm.PlaySoundEffect(tongueRetractSound);
				}
				hero.ui.vm.PlaySoundEffect(tongueLatchSound);
				if (!tongueIsLatchedToShield)
				{
					hero.ui.EmitBloodSplashAtPosition(hero.transform.position);
					if (hero.CanTakeDamage())
					{
						int damageDealt = hero.DealDamage(monster.baseDamage, ElementType.Physical);
						FloatingText.CreateFloatingText(hero.floatingTextSpawnPoint.transform.position, FloatingText.FormatDamageForText(damageDealt), Color.white, FloatingText.HeroTookDamageFontSize, hero);
						hero.ui.prefabMaster.CreateBloodSplat(hero.bellyButtonPoint.transform.position);
						hero.ui.combatLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color=" + fontColor + ">Feeler's Tongue</color> licked you for " + damageDealt + " damage."), hero.ui.combatLog.feelerTexture);
					}
				}
			}
		}
		else if (state == FeelerState.TongueIsLatched)
		{
			if (tongueIsLatchedToShield)
			{
				StretchTongueToPosition(tongueTargetPoint.transform.position);
			}
			else
			{
				StretchTongueToPosition(hero.bellyButtonPoint.transform.position);
				// Setting this makes the retract test below pass on the same frame, so a body
				// latch turns straight into a retraction that drags the hero.
				hero.feelerPullingHero = this;
			}
			bool pulledHeroToFeeler = false;
			// Counts as pulled in when the target point is within 0.3 units of the tongue base on
			// the side the feeler faces.
			if (((transform.localScale.x >= 0 && tongueTargetPoint.transform.position.x <= tongue.transform.position.x + 0.3f) || (transform.localScale.x < 0 && tongueTargetPoint.transform.position.x >= tongue.transform.position.x - 0.3f)))
			{
				pulledHeroToFeeler = true;
			}
			bool hitWall = false;
			// A Pinwheel anywhere along the tongue on layer 0 cuts it. It logs the strike, sparks
			// and bleeds at the hit point, and forces a retraction.
			RaycastHit2D[] hits = Physics2D.LinecastAll(tongue.transform.position, tongueTargetPoint.transform.position, 1);
			if (hits.Length > 0)
			{
				for (int i = 0; i < hits.Length; i++)
				{
					RaycastHit2D hit = hits[i];
					if (hit.collider != null && hit.collider.gameObject != null && hit.collider.gameObject.CompareTag("Pinwheel"))
					{
						Pinwheel pinwheel = hit.collider.GetComponent<Pinwheel>();
						string monsterStr = CombatLog.FormatStringWithColorTag(gameObject.name);
						hero.ui.combatLog.AddEntryWithTextures("<color=" + Pinwheel.fontColor + ">Pinwheel</color> struck " + monsterStr + "'s tongue.", hero.ui.combatLog.pinwheelTexture);
						pinwheel.PlayHitSound();
						Vector3 emitPosition = hit.point;
						pinwheel.EmitSparks(emitPosition);
						hero.ui.EmitBloodSplashAtPosition(emitPosition);
						hero.ui.prefabMaster.CreateBloodSplat(emitPosition);
						hitWall = true;
						break;
					}
				}
			}
			// Retracts when the hero is out of sight, the shield is lowered, the hero is being
			// pulled, the target is already close, or a Pinwheel cuts the tongue.
			if (!canSeeHero || (tongueIsLatchedToShield && !hero.shield.IsRaised()) || hero.feelerPullingHero == this || pulledHeroToFeeler || hitWall)
			{
				state = FeelerState.RetractingTongue;
				if (tongueIsLatchedToShield)
				{
					// The point is unparented and its position is frozen as the retract start, so
					// retraction no longer follows the hero's shield.
					tongueTargetPoint.transform.parent = null;
					tongueTargetPosition = tongueTargetPoint.transform.position;
				}
				else
				{
					tongueTargetPosition = hero.bellyButtonPoint.transform.position;
				}
				tongueIsLatchedToShield = false;
				// Dragging the hero slows the retraction; with tongueDuration 0.5 and a multiplier
				// of 3 it lasts 1.5 s, or 3 s under icicles.
				float duration = hero.feelerPullingHero != null && hero.feelerPullingHero == this ? tongueDuration * pullingHeroDurationMultiplier : tongueDuration;
				sshTongue = SmoothStepHelper.CreateWithDuration(monster.iciclesAreActive ? duration * 2 : duration);
				hero.ui.vm.PlaySoundEffect(tongueRetractSound);
			}
		}
		else if (state == FeelerState.RetractingTongue)
		{
			bool retractingHero = hero.feelerPullingHero != null && hero.feelerPullingHero == this ? true : false;
			tongueTargetDistance = Vector2.Distance(tongue.transform.position, tongueTargetPosition);
			Vector3 localScale = tongue.transform.localScale;
			// Length eases from the full stored distance down to 0 along the timer.
			localScale.x = Mathf.SmoothStep(tongueTargetDistance * GetTongueScalePerUnit(), 0, sshTongue.GetPercentage());
			tongue.transform.localScale = localScale;
			if (retractingHero)
			{
				// Snapping the hero onto the tongue tip each frame is what drags them toward the
				// feeler.
				hero.transform.position = tongueTip.transform.position;
			}
			else
			{
				hero.feelers.Remove(this);
			}
			if (sshTongue.IsDone())
			{
				if (retractingHero)
				{
					// Releases the hero at the end, clearing the pull and their velocity, before
					// the tongue returns to rest and the cooldown starts.
					DetachHero();
				}
				ScaleTongueAsIdle();
				timeTongueReturned = Time.time;
				state = FeelerState.Wandering;
			}
		}
		// Wings and gravity animate only while the body sprite is visible.
		if (monster.spriteRenderer.isVisible)
		{
			float percentage = 0.0f;
			float duration = 0.0f;
			switch (wingState)
			{
				case FeelerWingState.GoingUp:
				percentage = Mathf.SmoothStep(0f, 1f, sshWings.GetPercentage());
				this.rightShoulder.transform.localRotation = Quaternion.Lerp(Quaternion.identity, this.rightWingQ, percentage);
				this.leftShoulder.transform.localRotation = Quaternion.Lerp(Quaternion.identity, this.leftWingQ, percentage);
				if (sshWings.IsDone())
				{
					wingState = FeelerWingState.GoingDown;
					// Flaps run faster while the hero is seen; for example 0.4 s × 0.5 = 0.2 s,
					// doubled under icicles.
					duration = canSeeHero ? wingDuration * wingDurationFastAdjuster : wingDuration;
					sshWings = SmoothStepHelper.CreateWithDuration(monster.iciclesAreActive ? duration * 2 : duration);
				}
				break;
				case FeelerWingState.GoingDown:
				percentage = Mathf.SmoothStep(0f, 1f, sshWings.GetPercentage());
				this.rightShoulder.transform.localRotation = Quaternion.Lerp(this.rightWingQ, Quaternion.identity, percentage);
				this.leftShoulder.transform.localRotation = Quaternion.Lerp(this.leftWingQ, Quaternion.identity, percentage);
				// Without flap, the wings stay folded at rest once the down stroke ends.
				if (sshWings.IsDone() && flap)
				{
					wingState = FeelerWingState.GoingUp;
					duration = canSeeHero ? wingDuration * wingDurationFastAdjuster : wingDuration;
					sshWings = SmoothStepHelper.CreateWithDuration(monster.iciclesAreActive ? duration * 2 : duration);
				}
				break;
			}
			switch (gravityState)
			{
				case FeelerGravityState.GoingUp:
				// Gravity scale swings between gravityMin and gravityMax and back, making the body
				// bob up and down.
				thisRigidbody.gravityScale = Mathf.SmoothStep(gravityMin, gravityMax, sshGravity.GetPercentage());
				if (sshGravity.IsDone())
				{
					gravityState = FeelerGravityState.GoingDown;
					sshGravity = SmoothStepHelper.CreateWithDuration(monster.iciclesAreActive ? gravityDuration * 2 : gravityDuration);
				}
				break;
				case FeelerGravityState.GoingDown:
				thisRigidbody.gravityScale = Mathf.SmoothStep(gravityMax, gravityMin, sshGravity.GetPercentage());
				if (sshGravity.IsDone())
				{
					gravityState = FeelerGravityState.GoingUp;
					sshGravity = SmoothStepHelper.CreateWithDuration(monster.iciclesAreActive ? gravityDuration * 2 : gravityDuration);	
				}
				break;
			}
		}
	}
	
	public float GetTongueScalePerUnit()
	{
		// Elites use two thirds of the scale, so 0.3 per unit becomes about 0.2.
		return monster.isElite ? tongueScalePerUnit * 0.666f : tongueScalePerUnit;
	}
	
	public void DetachHero()
	{
		hero.feelerPullingHero = null;
		hero.feelers.Remove(this);
		// Clears the velocity left over after the hero has been dragged.
		hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
	}
	
	public void StretchTongueToPosition(Vector2 pos)
	{
		float distance = Vector2.Distance(tongue.transform.position, pos);
		Vector3 localScale = tongue.transform.localScale;
		// Length grows linearly with the timer percentage up to the full current distance, so a
		// moving target stays reached.
		localScale.x = Mathf.Lerp(0f, distance * GetTongueScalePerUnit(), sshTongue.GetPercentage());
		tongue.transform.localScale = localScale;
		MakeTongueLookAtPosition(pos);
		// The flag lets the mouth spit emit only once per extension; the particles are moved to
		// the mouth and mirrored when the feeler faces left.
		if (needToEmitTongueSpit)
		{
			needToEmitTongueSpit = false;
			hero.ui.feelerMouthParticles.transform.parent.position = tongue.transform.position;
			hero.ui.feelerMouthParticles.transform.parent.rotation = tongue.transform.rotation;
			if (transform.localScale.x < 0)
			{
				Vector3 euler = hero.ui.feelerMouthParticles.transform.parent.localEulerAngles;
				euler.y = 180;
				hero.ui.feelerMouthParticles.transform.parent.localEulerAngles = euler;
			}
			hero.ui.feelerMouthParticles.Emit(10);
		}
	}
	
	public void MakeTongueLookAtPosition(Vector2 pos)
	{
		// LookAt aims the forward axis at the point, and its x tilt is then turned into a z
		// rotation to fit the 2D view.
		tongue.transform.LookAt(pos);
		tongue.transform.rotation = Quaternion.Euler(0f, 0f, -tongue.transform.eulerAngles.x);
	}
	
	public void OnDestroy()
	{
		// The target point may be parented to the hero, so it is destroyed separately and not left
		// on the hero.
		GameObject.Destroy(tongueTargetPoint);
		RemoveThisFeelerFromHeroes();
	}
	
	public void OnDisable()
	{
		// Resets to a resting, wandering feeler so that re-enabling starts clean.
		state = FeelerState.Wandering;
		ScaleTongueAsIdle();
		RemoveThisFeelerFromHeroes();
	}
	
	/// <summary>
	/// Walks through every hero, not only the current target, because the feeler may have switched
	/// heroes while holding an earlier one.
	/// </summary>
	public void RemoveThisFeelerFromHeroes()
	{
		if (hero != null)
		{
			for (int i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
			{
				Hero h = hero.ui.gameInfo.heroes[i];
				if (h.feelerPullingHero != null && h.feelerPullingHero == this)
				{
					h.feelerPullingHero = null;
				}
				h.feelers.Remove(this);
			}
		}
	}
}
