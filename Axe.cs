/*
 * Drives a melee axe held by a hero. LateUpdate keeps it at its local position each frame. On a
 * fresh attack press it turns the arm, plays a sound, sums and scales the damage, and sweeps every
 * collider in circles for overlaps. Each hit is routed by tag to monsters, boss bodies, spikes or
 * blockers, and creaturesAttacked keeps a target from being hit twice until the release branch
 * clears it. Init must run first, because it stores the hero that LateUpdate and
 * ResetHeroArmPositions read.
 */
using Holoville.HOTween;

using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Axe : Weapon2 
{
	public Hero hero;
	public GameObject point;
	public CircleCollider2D bigCircle;
	public CircleCollider2D smallCircle;
	/// <summary>
	/// Overlap areas tested on each swing. Blocks, pinwheels and spikes only count when they are
	/// found through smallCircle.
	/// </summary>
	public List<CircleCollider2D> circles = new List<CircleCollider2D>();
	/// <summary>
	/// True from the press frame until the attack input is let go, so the release branch runs once
	/// per swing.
	/// </summary>
	public bool axeIsDown;
	public string axeString;
	public static string fontColor = "#d5bdaf";
	private static Dictionary<string,int> hf;
	public override void Awake()
	{
		gameObject.name = "Axe";
		
		axeString = "<color=" + fontColor + ">Axe</color>";
	}
	
	public void LateUpdate()
	{
		// Does nothing until Init has set a hero, and does nothing while the game is paused at a
		// time scale of zero.
		if( (hero != null)
		    &&
		    (Time.timeScale > 0) )
		{
			transform.localPosition = localPosition;
			if( hero.isAlive )
			{
				CombatLog combatLog = hero.ui.combatLog;
				// GetActionDown is true only on the press frame, so holding the button does not
				// repeat the hit sweep.
				bool actionDown = HeroInput.GetActionDown(MimAction.Attack, hero);
				bool holdingShield = HeroInput.GetAction(MimAction.ShieldBlock, hero);
				if( ( actionDown && !holdingShield ) && 
				    hero.CanDoStuff() && 
				    !hero.ui.weaponWheel.IsActive() )
				{
					axeIsDown = true;
					
					Vector3 armAngles = hero.rightArm.transform.localEulerAngles;
					armAngles.z = 46.2798f;
					hero.rightArm.transform.localEulerAngles = armAngles;
					
					AudioSource a = (AudioSource) GetComponent( typeof( AudioSource ) );
					a.pitch = Random.Range( 0.8f, 1f );
					hero.ui.vm.PlaySoundEffect( a );
					hero.stats.attacksPerformed++;
					bool holdingMetalShield = false;
					GameObject shieldObj = null;

					// Raw damage is the sum of the hero, weapon and gear bonuses, before
					// GetAdjustedDamage scales it.
					int dmg = hero.baseDamage + this.baseDamage + hero.passives.gear_baseDamage + 
						hero.passives.gear_axeDamage + hero.passives.gear_meleeDamage;
					int adjustedAttackDamage = hero.GetAdjustedDamage( dmg );

					if( ShrineEffectsManager.Global.doubleDamageEffectIsActive )
					{
						adjustedAttackDamage *= 2;
					}

					// True only when the final value is exactly twice the raw sum. A raw 10
					// adjusted to 10 and doubled gives 20, which is true; adjusted to 12 and
					// doubled gives 24, which is false.
					bool isDoubleDamage =  ( adjustedAttackDamage == dmg * 2 );
					
					float forceAmount = 0;
					Vector3 impactPoint = Vector3.zero;
					string combatLogString = null;
					Texture victimTexture = null;


					foreach( CircleCollider2D circle in circles )
					{
						Collider2D[] theColliders = Physics2D.OverlapCircleAll( 
							new Vector2( circle.transform.position.x,circle.transform.position.y ), 
							circle.radius, 
							(1 << 0) | (1 << 8) | (1 << 30) );
						
						foreach( Collider2D c in theColliders )
						{

							// Midpoint between the point object and the hit collider, used for
							// boss impacts and for the cage push.
							impactPoint = (point.transform.position + c.gameObject.transform.position) * 0.5f;

							forceAmount = Random.Range(100f, 120f);
							// A negative x scale flips the knockback, so a roll of 110 becomes
							// -110.
							if( hero.transform.localScale.x < 0 )
							{
								forceAmount *= -1;
							}

							// Reset for each collider, so only a spike deflection found on this
							// collider reaches the log check below.
							combatLogString = string.Empty;
							victimTexture = null;

							switch( c.gameObject.tag )
							{
							case "Monster" :
								Monster mon = c.gameObject.GetComponent<Monster>();
								// A monster that overlaps both circles is damaged once, because it
								// is added to creaturesAttacked after its first hit.
								if( !creaturesAttacked.Contains( mon ) )
								{
									if( mon.health > 0 )
									{
										Vector3 floatingTarget = mon.floatingTextSpawnPoint != null ? mon.floatingTextSpawnPoint.transform.position : impactPoint;
										FloatingText.CreateFloatingText( 
                                            floatingTarget, 
                                            FloatingText.FormatDamageForText( adjustedAttackDamage ), 
                                            Color.white, 
											isDoubleDamage ? (int)(FloatingText.DamageDealtFontSize * 1.25f) : FloatingText.DamageDealtFontSize,
                                            hero );
									}

									string formattedVictimString = CombatLog.FormatStringWithColorTag( mon.gameObject.name );
									CombatLogEvent lastEvent = hero.ui.combatLog.GetLastEvent();

									// Consecutive axe hits on the same victim merge into one log
									// line. If the last event shows 12 damage and this hit deals
									// 8, the line is rewritten to say 20 instead of adding a new
									// one.
									if( lastEvent.weaponName == gameObject.name && lastEvent.victimName == mon.gameObject.name )
									{
										lastEvent.damageDealt += adjustedAttackDamage;
										combatLog.EditLastEntry( "Your " + axeString + " assaulted " + formattedVictimString + 
										                        " for " + lastEvent.damageDealt + " damage.");
									}
									else
									{
										combatLog.AddEntryWithTextures( "Your " + axeString + " assaulted " + formattedVictimString + 
										                               " for " + adjustedAttackDamage + " damage.", 
										                               combatLog.axeTexture, combatLog.axeTexture, 
										                               combatLog.GetTextureFromString( mon.gameObject.name, CombatLog.TextureType_Left ) );

										// The new entry's event is fetched and tagged so that the
										// next hit can recognise it for merging.
										lastEvent = combatLog.GetLastEvent();
										lastEvent.weaponName = gameObject.name;
										lastEvent.victimName = mon.gameObject.name;
										lastEvent.damageDealt = adjustedAttackDamage;
									}

									hero.passives.GiveHealthOnHit();
									hero.stats.damageDealt += adjustedAttackDamage;

									if( coldEffect.activeSelf )
									{
										mon.ActivateIcicles();
									}
									if( fireEffect.activeSelf )
									{
										mon.ApplyFireDot(adjustedAttackDamage, hero);
									}
									mon.DealDamage( adjustedAttackDamage, DamageImpactType.Melee, gameObject, isDoubleDamage, hero );
									// Cutting the current velocity to a tenth first lets the
									// knockback force outweigh whatever motion the monster already
									// had.
									c.gameObject.GetComponent<Rigidbody2D>().velocity *= 0.1f;
									c.gameObject.GetComponent<Rigidbody2D>().AddForce( new Vector2( forceAmount, Random.Range(100f, 120f) ) );
									creaturesAttacked.Add (mon);
								}
								break;
							case "Block" :
								// Blockers are only recorded during the sweep; they are acted on
								// afterwards, once it is known whether any creature was hit.
								if( circle == smallCircle )
								{
									holdingMetalShield = true;
									shieldObj = c.gameObject;
								}
								break;
							case "Pinwheel":
								if( circle == smallCircle )
								{
									holdingMetalShield = true;
									shieldObj = c.gameObject;
								}
								break;
							case "Spikes" :
								if( circle == smallCircle )
								{
									string s = CombatLog.FormatStringWithColorTag( "Spike Trap" );
									combatLogString = "Your " + axeString + " deflected off a " + s + ".";
									MeleeWeaponHitSomethingSolid( hero );
								}
								break;
							case "BossBody" :

								BossBody boss = c.gameObject.GetComponent<BossBody>();
								// Dedupes on the boss rather than on the body part, so several
								// overlapping parts give one hit.
								if( !creaturesAttacked.Contains( boss.boss ) )
								{
									creaturesAttacked.Add( boss.boss );
									string s = CombatLog.FormatStringWithColorTag( boss.boss.gameObject.name );
									combatLog.AddEntryWithTextures( "Your " + axeString + " assaulted " + s + " for " + adjustedAttackDamage + " damage.", combatLog.axeTexture, combatLog.axeTexture, null );
									hero.passives.GiveHealthOnHit();
									hero.stats.damageDealt += adjustedAttackDamage;
									boss.DealDamageAndStuff( adjustedAttackDamage, impactPoint, true, isDoubleDamage );
								}
								
								break;
							}
							if( combatLogString.Length > 0 )
							{
								// Skips the line when it matches the latest entry, so repeated
								// spike deflections don't stack identical text.
								if( hero.ui.combatLog.GetLastEntry() != combatLogString )
								{
									combatLog.AddEntryWithTextures( combatLogString, 
									                               combatLog.axeTexture, 
									                               combatLog.axeTexture, 
									                               victimTexture );
								}
							}
						}
					}
					// A blocker counts as a deflection only when no creature has been hit. TheCage
					// is also pushed with three times the knockback at the impact point.
					if( holdingMetalShield && creaturesAttacked.Count == 0 )
					{
						MeleeWeaponHitSomethingSolid( hero );
						if( shieldObj.name == "TheCage" )
						{
							shieldObj.GetComponent<Rigidbody2D>().AddForceAtPosition( new Vector2( forceAmount * 3, Random.Range(200f,220f) ), impactPoint );
							combatLogString = "Your " + axeString + " deflected off the cage.";
						}
						else
						{
							combatLogString = "Your " + axeString + " deflected off a wall.";
							victimTexture = combatLog.wallTexture;
						}

					}
				}
				else if( axeIsDown && !HeroInput.GetAction(MimAction.Attack, hero) )
				{
					axeIsDown = false;
					creaturesAttacked.Clear();
					hasHitSomethingSolid = false;
					// Return arms to neutral position
					Vector3 rightArmAngles = hero.rightArm.transform.localEulerAngles;
					rightArmAngles.z = 123.6473f;
					hero.rightArm.transform.localEulerAngles = rightArmAngles;
				}
			}
		}
	}
	
	/// <summary>
	/// Puts both arms, the left arm's y scale, and the axe's own angle and scale back to the fixed
	/// held pose. It reads hero, so Init has to set the hero first.
	/// </summary>
	public override void ResetHeroArmPositions()
	{
		Vector3 rightArmAngles = hero.rightArm.transform.localEulerAngles;
		rightArmAngles.z = 123.6473f;
		hero.rightArm.transform.localEulerAngles = rightArmAngles;
		Vector3 leftArmAngles = hero.leftArm.transform.localEulerAngles;
		leftArmAngles.z = 8.91033f;
		hero.leftArm.transform.localEulerAngles = leftArmAngles;
		Vector3 axeAngles = transform.localEulerAngles;
		axeAngles.z = -90;
		transform.localEulerAngles = axeAngles;
		
		Vector3 leftArmScale = hero.leftArm.transform.localScale;
		leftArmScale.y = 1f;
		hero.leftArm.transform.localScale = leftArmScale;
		
		transform.localScale = new Vector3( 0.2073303f, 0.2073303f, 1f );
	}
	
	public override void Init( Hero newHero )
	{
		hero = newHero;
		
		ResetHeroArmPositions();
		
		if( !gameObject.activeSelf )
		{
			gameObject.SetActive( true );
		}
	}
}
