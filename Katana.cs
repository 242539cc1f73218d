/*
 * Attaches the katana to the hero and drives each melee swing from LateUpdate. While Attack is
 * held (without ShieldBlock, with the hero able to act and the weapon wheel closed), the arms are
 * held in a slash pose every frame. The swing's effects run only on the frame Attack goes down.
 * First the hero may be teleported beside a nearby monster or boss. Then a line cast from pointA
 * to pointB damages what it crosses, with creaturesAttacked keeping each monster to one hit per
 * swing. Releasing Attack clears that list and hasHitSomethingSolid and restores the resting pose.
 */
using UnityEngine;

[System.Serializable]
public class Katana : Weapon2
{
	public static string fontColor = "#efda9a";

	public override void Awake()
	{
		name = "Katana";
		// Prebuilt colour-tagged name used in every combat log line below.
		katanaString = "<color=" + Katana.fontColor + ">Katana</color>";
		
		// Poses the arms only if the katana already has a parent outside a treasure chest, because
		// ResetHeroArmPositions checks that first.
		ResetHeroArmPositions();
		
		// random side so the katana isn't always teleported in same side of monster
		xSide = Random.Range(0, 2) == 0 ? -1 : 1;
	}
	
	public Hero hero;
	public GameObject pointA;
	public GameObject pointB;
	public GameObject smokePrefab;
	/// <summary>
	/// Either -1 or 1. It chooses which side of a monster the hero lands on, and it flips after
	/// every monster teleport.
	/// </summary>
	public int xSide;
	/// <summary>
	/// Set on the first slash frame. The release branch in LateUpdate runs only once it is true.
	/// </summary>
	public bool katanaIsSlashing = false;
	public string katanaString;
	
	public override void ResetHeroArmPositions()
	{
		// Leaves loose katanas and chest contents untouched, since those are not held by a hero's
		// arm.
		if (transform.parent != null && transform.parent.gameObject.tag != "TreasureChestContents")
		{
			Vector3 heroArmEulerAngles = hero.rightArm.transform.localEulerAngles;
			heroArmEulerAngles.z = 113.1344f;
			hero.rightArm.transform.localEulerAngles = heroArmEulerAngles;
			
			Vector3 heroOffhandEulerAngles = hero.leftArm.transform.localEulerAngles;
			heroOffhandEulerAngles.z = 122.4269f;
			hero.leftArm.transform.localEulerAngles = heroOffhandEulerAngles;
			
			Vector3 heroLeftArmLocalScale = hero.leftArm.transform.localScale;
			heroLeftArmLocalScale.y = 0.52f;
			hero.leftArm.transform.localScale = heroLeftArmLocalScale;
		
			Vector3 swordEulerAngles = transform.localEulerAngles;
			swordEulerAngles.z = -90;
			transform.localEulerAngles = swordEulerAngles;
		
			transform.localPosition = localPosition;
			// Resting scale for the katana on the hand. A slash changes the position and rotations
			// but never this scale.
			transform.localScale = new Vector3(0.12f, 0.12f, 0);
		}
	}
	
	public override void Init(Hero newHero)
	{
		this.hero = newHero;
		
		// we can turn this off if it's just equipment being worn, and turn it back on when picking it up
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
		
		ResetHeroArmPositions();
	}
	
	/// <summary>
	/// Spawns smoke at the hero's feet. Teleports call this both before and after moving, so smoke
	/// marks both the departure and the arrival spots.
	/// </summary>
	public void CreateSmoke()
	{
		Instantiate(smokePrefab, hero.feetPosition.transform.position, Quaternion.identity);
	}
	
	public void LateUpdate()
	{
		BoxCollider2D heroBoxCollider = null;
		
		// Like ResetHeroArmPositions, a katana with no parent or inside a treasure chest is left alone.
		if (Time.timeScale > 0 && transform.parent != null && transform.parent.gameObject.CompareTag("TreasureChestContents") == false)
		{
			// in case one of the other arms is attached to the helmet
			transform.localPosition = localPosition;
			
			// A dead hero neither slashes nor resets, so the pose stays frozen until the hero is
			// alive again.
			if (hero.isAlive)
			{	
				bool heroIsPressingTrigger = HeroInput.GetAction(MimAction.Attack, hero);
				bool heroIsPressingBlock = HeroInput.GetAction(MimAction.ShieldBlock, hero);
				// if the hero is pressing the trigger, but not blocking
				if (heroIsPressingTrigger && !heroIsPressingBlock && hero.CanDoStuff() && !hero.ui.weaponWheel.IsActive())
				{
					katanaIsSlashing = true;
					
					hero.stats.attacksPerformed++;
					
					// Slash pose, reapplied every frame the trigger is held. It therefore
					// overrides the resting localPosition written a few lines above.
					transform.localPosition = new Vector3(-0.1787136f, -0.4721171f, 0);
					
					Vector3 heroArmEulerAngles = hero.rightArm.transform.localEulerAngles;
					heroArmEulerAngles.z = 47.90646f;
					hero.rightArm.transform.localEulerAngles = heroArmEulerAngles;
					
					Vector3 weaponEulerAngles = transform.localEulerAngles;
					weaponEulerAngles.z = -115.6472f;
					transform.localEulerAngles = weaponEulerAngles;
					
					Vector3 heroOffhandEulerAngles = hero.leftArm.transform.localEulerAngles;
					heroOffhandEulerAngles.z = 17.58525f;
					hero.leftArm.transform.localEulerAngles = heroOffhandEulerAngles;
					
					Vector3 heroLeftArmLocalScale = hero.leftArm.transform.localScale;
					heroLeftArmLocalScale.y = 0.75f;
					hero.leftArm.transform.localScale = heroLeftArmLocalScale;
					
					// Teleport and damage happen once per press. Holding the button only keeps the
					// pose.
					if (HeroInput.GetActionDown(MimAction.Attack, hero))
					{
						// check for nearby enemies to teleport
						Collider2D[] colliders = Physics2D.OverlapCircleAll(hero.transform.position, 8, 256);
						if (colliders.Length > 0)
						{
							// Picks a random overlapping collider, not the nearest one, so
							// repeated presses can jump between enemies.
							GameObject teleportObject = colliders[Random.Range(0, colliders.Length)].gameObject;
							Monster teleportMonster = teleportObject.GetComponent<Monster>();
							RhinoCatBoss teleportBoss = null;
							
							// if it's not a monster
							if (teleportMonster == null)
							{
								// check to see if it's a boss
								teleportBoss = teleportObject.GetComponent<RhinoCatBoss>();
							}
							
							// A hit with neither a Monster nor a RhinoCatBoss component is skipped.
							if (teleportBoss != null)
							{
								CreateSmoke();
								
								hero.ui.combatLog.AddEntryWithTextures("Your " + katanaString + " teleported you beside " + CombatLog.FormatStringWithColorTag("Mr Bigguns") + "!",
							                                   hero.ui.combatLog.katanaTexture);
								
								// hit the boss on whichever side he's facing
								if (teleportBoss.transform.localScale.x >= 0)
								{
									Vector3 heroLocalScale = hero.transform.localScale;
									heroLocalScale.x = -1;
									hero.transform.localScale = heroLocalScale;
									
									heroBoxCollider = (BoxCollider2D) hero.GetComponent(typeof(BoxCollider2D));
									// The boss faces right, so the hero lands on the right at 1.5
									// hero-widths from the head and faces left. For example, a
									// width of 0.8 puts the hero 1.2 units right of the head.
									hero.transform.position = teleportBoss.head.transform.position + new Vector3(heroBoxCollider.size.x * 1.5f, 0, 0);
								}
								else
								{
									Vector3 heroLocalScale = hero.transform.localScale;
									heroLocalScale.x = 1;
									hero.transform.localScale = heroLocalScale;
									
									heroBoxCollider = (BoxCollider2D) hero.GetComponent(typeof(BoxCollider2D));
									hero.transform.position = teleportBoss.head.transform.position - new Vector3(heroBoxCollider.size.x * 1.5f, 0, 0);
								}
								
								// Clears momentum so the hero does not slide away from the spot it
								// was just placed on.
								hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
								
								CreateSmoke();
							}
							else if (teleportMonster != null)
							{
								BoxCollider2D enemyBoxCollider = (BoxCollider2D) teleportMonster.GetComponent(typeof(BoxCollider2D));
								// Offset from the monster's centre is its collider width times
								// two, on the current side. Example: width 1 with xSide -1 gives
								// -2. The side flips only after this value is taken.
								float heroDistanceFromMonster = enemyBoxCollider.size.x * 2.0f * xSide;
								// we want to randomly choose to be on the left or right of an enemy when teleporting
								// this prevents the hero from sitting in the same place dx
								xSide = xSide == 1 ? -1 : 1;
								
								hero.ui.combatLog.AddEntryWithTextures("Your " + katanaString + " teleported you beside " + CombatLog.FormatStringWithColorTag(teleportMonster.gameObject.name) + "!",
							                                   hero.ui.combatLog.katanaTexture);
								
								if (teleportMonster.monsterType == MonsterType.Zaerie)
								{
									// Zaerie monsters get a wider gap. With the example above, -2
									// becomes -5.6.
									heroDistanceFromMonster *= 2.8f;
								}
								
								hero.transform.position = teleportMonster.transform.position + new Vector3(heroDistanceFromMonster, 0, 0);
								
								hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
								
								Vector3 heroLocalScale = hero.transform.localScale;
								// Faces the hero toward the monster. A hero landing at -5.6 (to
								// the left) gets scale x 1 and faces right.
								heroLocalScale.x = hero.transform.position.x >= teleportMonster.transform.position.x ? -1 : 1;
								hero.transform.localScale = heroLocalScale;
								
								CreateSmoke();
							}
						}
						// or the hydra boss
						else if (Physics2D.OverlapCircle(hero.transform.position, 11, 1073741824) != null)
						{
							GameObject hydraManagerObject = GameObject.FindGameObjectWithTag("HydraManager");
							
							if (hydraManagerObject != null)
							{
								HydraManager hydraManager = hydraManagerObject.GetComponent<HydraManager>();
								
								// search for close hydras to warp to
								Hydra closestHydra = null;
								foreach (Hydra hydra in hydraManager.hydras)
								{
									if (hydra.isAlive)
									{
										// Chooses the living hydra whose nose has the smallest x,
										// that is the leftmost one, not the one nearest the hero.
										if (closestHydra == null || hydra.head.nosePoint.transform.position.x < closestHydra.head.nosePoint.transform.position.x)
										{
											closestHydra = hydra;
										}
									}
								}
								
								if (closestHydra != null)
								{
									CreateSmoke();
									
									hero.ui.combatLog.AddEntryWithTextures("Your " + katanaString + " teleported you in front of the " + CombatLog.FormatStringWithColorTag("Hydra") + "!",
								                                   hero.ui.combatLog.katanaTexture);
									
									// hit the boss on whichever side he's facing
									Vector3 heroLocalScale = hero.transform.localScale;
									heroLocalScale.x = 1;
									hero.transform.localScale = heroLocalScale;
									
									heroBoxCollider = (BoxCollider2D) hero.GetComponent(typeof(BoxCollider2D));
									// Places the hero 2.5 hero-widths left of the nose and 0.5
									// units below it, facing right toward the hydra.
									hero.transform.position = closestHydra.head.nosePoint.transform.position - new Vector3(heroBoxCollider.size.x * 2.5f, 0.5f, 0);
									
									hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
									
									CreateSmoke();
								}
							}
							else
							{
								// Used only when no object is tagged HydraManager. The Jazza
								// component sits on the parent of the tagged object.
								GameObject jazzaObject = GameObject.FindGameObjectWithTag("Jazza");
								if (jazzaObject != null)
								{
									Jazza jazza = jazzaObject.transform.parent.gameObject.GetComponent<Jazza>();
									
									if (jazza.isAlive)
									{
										CreateSmoke();
										
										hero.ui.combatLog.AddEntryWithTextures("Your " + katanaString + " teleported you beside " + CombatLog.FormatStringWithColorTag("Jazza") + "!",
									                                   hero.ui.combatLog.katanaTexture);
										
										hero.transform.position = jazza.heroKatanaPosition.transform.position;
										
										if (jazza.transform.position.x > hero.transform.position.x)
										{
											Vector3 heroLocalScale = hero.transform.localScale;
											heroLocalScale.x = 1;
											hero.transform.localScale = heroLocalScale;
										}
										else
										{
											Vector3 heroLocalScale = hero.transform.localScale;
											heroLocalScale.x = -1;
											hero.transform.localScale = heroLocalScale;
										}
										
										hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
										
										CreateSmoke();
									}
								}
							}
						}
						
						// The slash line is read after any teleport, so it is measured from the
						// hero's new position.
						Vector2 raycastStartingPosition = new Vector2(pointA.transform.position.x, pointA.transform.position.y);
						Vector2 raycastEndingPosition = new Vector2(pointB.transform.position.x, pointB.transform.position.y);
						RaycastHit2D[] hits = Physics2D.LinecastAll(raycastStartingPosition, raycastEndingPosition, 1073742081);
						
						Boss bossHitByLine = null;
						// Sum of hero, weapon and gear bonuses, then adjusted by the hero. The
						// shrine effect doubles the adjusted value.
						int rawDamage = hero.baseDamage + baseDamage + hero.passives.gear_katanaDamage + hero.passives.gear_baseDamage + hero.passives.gear_meleeDamage;
						int damage = hero.GetAdjustedDamage(rawDamage);
						if (ShrineEffectsManager.Global.doubleDamageEffectIsActive)
						{
							damage *= 2;
						}
						// Crit flag is true only when the final damage equals exactly twice
						// rawDamage. For example, raw 10 gives true only at 20.
						bool damageIsCrit = damage == (rawDamage * 2) ? true : false;
						bool hitInvisibleShield = false;
						RaycastHit2D invisibleShieldHit = new RaycastHit2D();
						
						foreach (RaycastHit2D currentHit in hits)
						{
							switch (currentHit.collider.gameObject.tag)
							{
								case "Monster":
									Monster monster = currentHit.transform.gameObject.GetComponent<Monster>();
									if (monster != null)
									{
										if (!creaturesAttacked.Contains(monster))
										{
											// Damage text appears only for monsters still alive
											// before this hit. Crits use a font 1.25 times larger.
											if (monster.health > 0)
											{
												Vector3 floatingTextStartingPoint = Vector3.zero;
												if (monster.floatingTextSpawnPoint != null)
												{
													floatingTextStartingPoint = monster.floatingTextSpawnPoint.transform.position;
												}
												else
												{
													floatingTextStartingPoint = currentHit.point;
												}
												
												FloatingText.CreateFloatingText(floatingTextStartingPoint, FloatingText.FormatDamageForText(damage), Color.white,
												                                (int)(damageIsCrit? FloatingText.DamageDealtFontSize * 1.25f : FloatingText.DamageDealtFontSize), hero);
											}
											
											// The monster is still damaged, and later added to
											// creaturesAttacked, even when its health was already
											// zero.
											DealMeleeDamageToMonster(monster, hero, damage, damageIsCrit);
											
											if (coldEffect.activeSelf)
											{
												monster.ActivateIcicles();
											}
											
											if (fireEffect.activeSelf)
											{
												monster.ApplyFireDot(damage, hero);
											}
											
											hero.passives.GiveHealthOnHit();
											
											hero.ui.combatLog.AddEntryWithTextures(
												"Your " + katanaString + " sliced " + CombatLog.FormatStringWithColorTag(monster.gameObject.name) + " for " + damage + " damage.",
												hero.ui.combatLog.katanaTexture);
											
											creaturesAttacked.Add(monster);
										}
									}
									break;
								
								case "Spikes":
									MeleeWeaponHitSomethingSolid(hero);
									
									string spikesFormattedString = CombatLog.FormatStringWithColorTag("Spike Trap");
									hero.ui.combatLog.AddEntryWithTextures("Your " + katanaString + " hit a " + spikesFormattedString + ".",
									                                   hero.ui.combatLog.katanaTexture);
									
									break;
								
								case "Block":
									// check for the cage object from the boss
									hitInvisibleShield = true;
									// Only the last Block or Pinwheel hit along the line is kept.
									// It is used after the loop.
									invisibleShieldHit = currentHit;
									break;
								
								case "Pinwheel":
									// check for the pinwheel object from the boss
									hitInvisibleShield = true;
									invisibleShieldHit = currentHit;
									break;
								
								case "BossBody":
									// search the hits for a boss to heal, including the htighbs
									BossBody bossBody = currentHit.collider.gameObject.GetComponent<BossBody>();
									if (bossBody != null)
									{
										// only allow this to hit one of each boss so we don't heal for extra 
										// when multiple boss losts get hit
										if (bossBody.boss != bossHitByLine)
										{
											bossHitByLine = bossBody.boss;
											
											hero.passives.GiveHealthOnHit();
											hero.stats.damageDealt += damage;
											bossBody.DealDamageAndStuff(damage, currentHit.point, true, damageIsCrit);
										}
									}
									else
									{
										Debug.LogWarning("BossBody does not appear to exist on " + currentHit.collider.gameObject.name);
									}
									break;
							}
						}
						
						// A shield or wall only stops the swing as something solid when no monster
						// has been struck during this swing.
						if (hitInvisibleShield == true && creaturesAttacked.Count == 0)
						{
							MeleeWeaponHitSomethingSolid(hero);
							
							// the cage is destructible
							if (invisibleShieldHit.collider.gameObject.name == "TheCage")
							{
								float forceAmount = Random.Range(100.0f, 120.0f);
								if (hero.transform.localScale.x < 0)
								{
									forceAmount *= -1;
								}
								// Knocks the cage away from the hero. The x force is 100 to 120
								// times 3, negated when the hero faces left, and the upward push
								// is 200 to 220, applied at the hit point.
								invisibleShieldHit.collider.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(forceAmount * 3, Random.Range(200.0f, 220.0f)), invisibleShieldHit.point);
								
								hero.ui.combatLog.AddEntryWithTextures("Your " + katanaString + " hit the cage.",
								                                   hero.ui.combatLog.katanaTexture);
							}
							else
							{
								hero.ui.combatLog.AddEntryWithTextures("Your " + katanaString + " hit a wall.",
								                                   hero.ui.combatLog.katanaTexture);
							}
							
						}
						
						// Uses the AudioSource on the katana's own GameObject, with pitch
						// randomised between 0.8 and 1.0 on each swing.
						AudioSource katanaWooshSound = (AudioSource) GetComponent(typeof(AudioSource));
						katanaWooshSound.pitch = Random.Range(0.8f, 1.0f);
						hero.ui.vm.PlaySoundEffect(katanaWooshSound);
					}
				}
				else if (katanaIsSlashing && !heroIsPressingTrigger)
				{
					// Emptying the list lets the same monsters be hit again on the next press.
					creaturesAttacked.Clear();
					
					ResetHeroArmPositions();
					
					hasHitSomethingSolid = false;
				}
			}
		}
	}
}
