/*
 * Runs a melee dagger from LateUpdate. On a fresh attack press it swings the hero's right arm,
 * lunges if the hero is not stealthed, and scans a circle around `point` for colliders, handling
 * each one by its tag. A hit on a monster depends on stealth and on facing: a stealthed hero
 * facing the same way as the monster deals damage equal to its max health. `creaturesAttacked`
 * limits each target to one hit per press and is cleared when the button is released. Between
 * attacks the right arm sways between two rotations computed in Start. ResetHeroArmPositions,
 * called from OnEnable and Init, sets the held pose.
 */
using UnityEngine;

[System.Serializable]
public class EmeraldDagger : Weapon2 {	
	public Hero hero;
	public GameObject point;
	public SmoothStepHelper sshArmIdle;
	public float armZ1;
	public float armZ2;
	public Quaternion armQ1;
	public Quaternion armQ2;
	public float armDuration;
	public bool armMovingTo2;
	public bool justBackstabbed;
	public AudioSource backstabSound;
	public bool daggerIsExtended;
	private string daggerString;
	/// <summary>
	/// Inserted into the rich-text color tag that wraps the weapon name in combat log lines.
	/// </summary>
	public static string fontColor = "#97d586";
		
	/// <summary>
	/// Reused hit buffers, so a query can report at most 40 colliders; any beyond that are not
	/// seen.
	/// </summary>
	private Collider2D[] colliders = new Collider2D[40];
	private Collider2D[] monsterColliders = new Collider2D[40];

	public override void Awake ()
	{
		name = "Emerald Dagger";
		daggerString = "<color="+fontColor+">Emerald Dagger</color>";
	}

	// Use this for initialization	
	public void Start () {
		Vector3 tv = hero.rightArm.transform.localEulerAngles;		
		tv.z = armZ1;
		hero.rightArm.transform.localEulerAngles = tv;
		armQ1 = hero.rightArm.transform.localRotation;
		
		tv = hero.rightArm.transform.localEulerAngles;		
		tv.z = armZ2;
		hero.rightArm.transform.localEulerAngles = tv;
		armQ2 = hero.rightArm.transform.localRotation;
		
		sshArmIdle = SmoothStepHelper.CreateWithDuration(armDuration);
		armMovingTo2 = true;
	}
	
	/// <summary>
	/// ResetHeroArmPositions only takes the hero from the root when the root is tagged Hero, so
	/// `hero` must already be set for the Unstealth call.
	/// </summary>
	public void OnEnable () {
		ResetHeroArmPositions();
		hero.stealthComponent.Unstealth();
	}

	public void OnDisable () {
		hero.stealthComponent.Unstealth();
	}
	
	// Update is called once per frame
	public void LateUpdate () {
		// Cleared at the start of each frame, so it is true only during the frame a stealth
		// backstab lands.
		justBackstabbed = false;
		Monster monster = null;
		// Nothing runs while time is stopped, including the idle arm sway.
		if(Time.timeScale > 0.0f){
			transform.localPosition = localPosition; // this keeps it where it should be
			if(hero.isAlive){
				// hitting something
				CombatLog cl = hero.ui.combatLog;					

				bool inputForAttack = HeroInput.GetActionDown(MimAction.Attack, hero);
				bool buttonB = HeroInput.GetAction(MimAction.ShieldBlock, hero);
				
				// Because && binds tighter than ||, this reads (cannot act and the massive GUI is
				// hidden) or the shield is raised. Either case ends stealth.
				if(!hero.CanDoStuff() && !hero.ui.massiveGui.gameObject.activeSelf || hero.shield.IsRaised()){
					hero.stealthComponent.Unstealth();
				}
				
				// GetActionDown fires only on the frame of the press, so holding the button does
				// not repeat the attack. Holding ShieldBlock or having the weapon wheel open
				// cancels the attack.
				if(inputForAttack && buttonB == false && hero.CanDoStuff() && !hero.ui.weaponWheel.IsActive() ){					
					// active
					daggerIsExtended = true;
					hero.stats.attacksPerformed++;
					
					// move the hand
					Vector3 tv = hero.rightArm.transform.localEulerAngles;		
					// Snaps the right arm to its extended angle. The idle lerp further down only
					// runs while attack is not held, so this pose stays for the whole hold.
					tv.z = -2096.024f;
					hero.rightArm.transform.localEulerAngles = tv;					
					
					AudioSource aSound = (AudioSource) GetComponent(typeof(AudioSource));					
					aSound.pitch = Random.Range(0.8f, 1.0f);		
					hero.ui.vm.PlaySoundEffect(aSound);
					
					if(!hero.isStealthed){
						// WHOOSH
						Rigidbody2D heroRigid = hero.GetComponent<Rigidbody2D>();						

						// add a small initial lunge forward
						Vector3 forward = hero.transform.position;
						// A 0.25-unit step in the facing direction, which is taken from the sign
						// of localScale.x.
						forward.x += hero.transform.localScale.x >= 0.0f ? 0.25f : -0.25f;
						hero.transform.position = forward;
						
						float hforce = Random.Range(200f, 220f);
						if(hero.transform.localScale.x < 0){
							hforce *= -1;
						}
						float 	vforce = Random.Range(80f, 105f);						
						Vector2 hv = heroRigid.velocity;
						// Halving the existing horizontal velocity before adding the impulse keeps
						// repeated attacks from stacking the full speed.
						hv.x *= 0.5f;
						heroRigid.velocity = hv;
						heroRigid.AddForce(new Vector2(hforce, vforce) );
					}
					
					bool deflectCheck = false;
					GameObject blockCollider = null;
					
					// Uses the radius stored on point's CircleCollider2D with a fixed layer mask.
					// retVal1 is the number of entries filled in `colliders`.
					int retVal1 = Physics2D.OverlapCircleNonAlloc((Vector2)point.transform.position, point.GetComponent<CircleCollider2D>().radius, colliders, 1073742081);
					// Sums the hero's base, the weapon's base and three gear bonuses. Branches
					// below scale this one value.
					int adjustedDamage = hero.baseDamage + baseDamage + hero.passives.gear_emeraldDaggerDamage + hero.passives.gear_baseDamage + hero.passives.gear_meleeDamage;
					float appliedForce = 0.0f;
					Vector3 hitCenter = Vector3.zero;
					string combatLogString = null;
					for(int i = 0; i < retVal1; ++i){
						Collider2D retVal2 = colliders[i];						
						// Unity's bool conversion skips colliders that have been destroyed.
						if(retVal2) {
							// Midpoint between the dagger point and the target, used for floating
							// text and for the cage and boss hits.
							hitCenter = (point.transform.position + retVal2.gameObject.transform.position) * 0.5f;
							appliedForce = Random.Range(80f, 100f);
							if( hero.transform.localScale.x < 0){
								appliedForce *= -1;							
							}
						
							// Reset for each collider, so only the Spikes case produces a log line
							// in the check after the switch.
							combatLogString = string.Empty;		
							switch (retVal2.gameObject.tag) {
							case "Monster":
								monster = retVal2.gameObject.GetComponent<Monster>();							
								if (creaturesAttacked.Contains(monster) == false) {									
									string formattedCreatureName = CombatLog.FormatStringWithColorTag(monster.gameObject.name);
									// Both scales having the same sign means hero and monster face
									// the same way.
									bool backstabByFacingDirection = ((hero.transform.localScale.x >= 0.0f && monster.transform.localScale.x >= 0.0f)
										|| (hero.transform.localScale.x < 0.0f && monster.transform.localScale.x < 0.0f));
									
									bool criticalHit = false;
									int dmgDealt = 0;
									// Example: a monster with maxHealth 100 takes 100, or 50 if
									// elite. An elite with maxHealth 101 takes CeilToInt(50.5) =
									// 51.
									if (hero.isStealthed == true && backstabByFacingDirection == true) {									
										justBackstabbed = true;
										hero.ui.vm.PlaySoundEffect(backstabSound);
										dmgDealt = monster.maxHealth;
										if (monster.isElite) {
											dmgDealt = Mathf.CeilToInt(dmgDealt * 0.5f);
										}		
										criticalHit = true;
										hero.vibrator.AddVibration(0.5f, 0.15f);
										
										// The achievement is sent only when one of these platform
										// services is present and the cheat console is hidden. An
										// elite also needs health at or below half its max,
										// checked before this hit's damage is dealt.
										if (hero.ui.steamManager != null ||
											(hero.mobileButtonArea != null && GameObject.FindWithTag("GameCenterAuthenticated") != null) ||
											LocalAchievementManager.Get() != null ||
											ThisPlatform.IsXboxOne ) {									
											if (!hero.ui.devConsole.cheatLines.gameObject.activeSelf) {										
												if ((monster.isElite == true && monster.health <= monster.maxHealth * 0.5f) || monster.isElite == false) {											
													hero.ui.achievementHelper.SendMessage("EmeraldDaggerBackstab");										
												}
											}
										}
									} else if (backstabByFacingDirection == true) {										
										// Facing the monster's back without stealth doubles the
										// damage, e.g. adjustedDamage 10 deals 20, shown as a
										// critical hit.
										dmgDealt = adjustedDamage * 2;									
										criticalHit = true;
									} else {										
										dmgDealt = hero.GetAdjustedDamage(adjustedDamage);										
									}
									
									// Text is shown only for a monster still alive before this
									// hit. Critical hits use a font 1.25 times larger.
									if(monster.health > 0){
										Vector3 simpleOrVerbose = monster.floatingTextSpawnPoint != null ? monster.floatingTextSpawnPoint.transform.position : hitCenter;
										FloatingText.CreateFloatingText(simpleOrVerbose, FloatingText.FormatDamageForText(dmgDealt), Color.white, (criticalHit ? (int) (FloatingText.DamageDealtFontSize * 1.25f) : FloatingText.DamageDealtFontSize), hero);
									}
									
									CombatLogEvent lastLogEvent = hero.ui.combatLog.GetLastEvent();																
									// Repeated hits by this weapon on the same victim merge into
									// one entry, e.g. a logged 12 plus a new 8 is rewritten as 20.
									if (lastLogEvent.weaponName == gameObject.name && 
										lastLogEvent.victimName == monster.gameObject.name) {
										lastLogEvent.damageDealt += dmgDealt;
										cl.EditLastEntry("Your " + daggerString + " shanked " + formattedCreatureName + " for " + lastLogEvent.damageDealt + " damage.");
									} else {
										cl.AddEntryWithTextures("Your " + daggerString + " shanked " + formattedCreatureName + " for " + dmgDealt + " damage.", cl.emeraldDaggerTexture, null, null);
										lastLogEvent = cl.GetLastEvent();
										lastLogEvent.weaponName = gameObject.name;
										lastLogEvent.victimName = monster.gameObject.name;
										lastLogEvent.damageDealt = dmgDealt;
									}
									hero.stats.damageDealt += dmgDealt;
		
									monster.DealDamage(dmgDealt, DamageImpactType.Melee, gameObject, criticalHit, hero);
									if (coldEffect.activeSelf) {
										monster.ActivateIcicles();
									}									
									if (fireEffect.activeSelf) {												
										monster.ApplyFireDot(dmgDealt, hero);
									}
									hero.passives.GiveHealthOnHit();
									
									// Cuts the monster's current velocity to a tenth before the
									// knockback, so the impulse decides its motion.
									monster.gameObject.GetComponent<Rigidbody2D>().velocity *= 0.1f;
									monster.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(appliedForce, Random.Range(125f, 145f)));
									// Recorded after the hit, so later colliders of the same
									// monster in this scan, and later presses before release, skip
									// it.
									creaturesAttacked.Add(monster);	
								}				
								break;
							case "Block":
								// Deflection is only acted on after the loop, once it is known
								// whether anything was attacked.
								deflectCheck = true;
								blockCollider = retVal2.gameObject;
								break;
							case "Spikes":
								string stName = CombatLog.FormatStringWithColorTag("Spike Trap");
								combatLogString = "Your " + daggerString + " deflected off a " + stName + ".";
								MeleeWeaponHitSomethingSolid(this.hero);
								break;
							case "BossBody":
								BossBody bb = retVal2.gameObject.GetComponent<BossBody>();
								// Keyed by the boss rather than the body part, so a boss with
								// several BossBody colliders is hit once per press.
								if (creaturesAttacked.Contains(bb.boss) == false) {
									creaturesAttacked.Add(bb.boss);
									string formattedCreatureName = CombatLog.FormatStringWithColorTag(bb.boss.gameObject.name);
									int storeDMG = adjustedDamage;
									adjustedDamage = hero.GetAdjustedDamage(adjustedDamage);
									// True when GetAdjustedDamage exactly doubled the value, e.g.
									// 10 became 20.
									bool dubFlag = ( adjustedDamage == storeDMG * 2 ) ? true : false;
									
									cl.AddEntryWithTextures("Your " + daggerString + " shanked " + formattedCreatureName + " for " + adjustedDamage + " damage.", cl.emeraldDaggerTexture, null, null);
									hero.stats.damageDealt += adjustedDamage;
									bb.DealDamageAndStuff(adjustedDamage, hitCenter, true, dubFlag);
									// Restores the unadjusted value so colliders later in this
									// loop start from the same base.
									adjustedDamage = storeDMG;
									hero.passives.GiveHealthOnHit();
								}
								break;
							default:
								break;
							} // end switch									
							
							// Skips adding a line identical to the last log entry, so repeated
							// spike deflections do not flood the log.
							if (combatLogString.Length > 0 && hero.ui.combatLog.GetLastEntry() != combatLogString) {
								cl.AddEntryWithTextures(combatLogString, cl.emeraldDaggerTexture, null, null);
							}
						}
					} // end for i
					
					// Why is this down here instead of when deflectCheck is set to true? Because otherwise "creatureAttacked" would contain objects that do exist
					if (deflectCheck == true && creaturesAttacked.Count == 0) {
						MeleeWeaponHitSomethingSolid(this.hero);
						if (blockCollider.name == "TheCage") {
							// appliedForce and hitCenter hold whatever the last collider in the
							// loop set them to.
							blockCollider.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(appliedForce*3f, Random.Range(200f, 220f)), hitCenter);
							combatLogString = "Your " + daggerString + " deflected off the cage.";
						} else {
							combatLogString = "Your " + daggerString + " deflected off a wall.";
						}
					}
					
					// Stealth ends after the hit has been resolved, so the backstab check above
					// still sees the hero as stealthed.
					hero.stealthComponent.Unstealth();
				} else {					
					// Releasing attack retracts the dagger and clears the per-press hit list and
					// solid-hit flag, which allows the next press to hit the same targets again.
					if (daggerIsExtended == true && HeroInput.GetAction(MimAction.Attack, hero) == false) {
						daggerIsExtended = false;
						creaturesAttacked.Clear();
						hasHitSomethingSolid = false;
					} else if (hero.CanDoStuff() && hero.isStealthed == true && hero.ui.gameInfo.heroes.Count == 1) {						
						int n = Physics2D.OverlapCircleNonAlloc(hero.transform.position, 6.0f, monsterColliders, 256);
						if (n > 0) {
							if (hero.ui.cameraContainer.stealthKillZoom.zoomingIn == false) {
								hero.ui.cameraContainer.stealthKillZoom.Zoom(true);
							}
						} else {
							if (hero.ui.cameraContainer.stealthKillZoom.zoomingIn == true) {
								hero.ui.cameraContainer.stealthKillZoom.Zoom(false);
							}
						}					
					}
				}					
				
				// While attack is held, the left arm takes a raised pose with a shortened y scale.
				// Otherwise it returns to rest and the right arm runs the idle sway.
				if (hero.CanDoStuff()) {
					if (buttonB == false && HeroInput.GetAction(MimAction.Attack, hero) ) {					
						Vector3 tv = hero.leftArm.transform.localEulerAngles;		
						tv.z = 19.59555f;
						hero.leftArm.transform.localEulerAngles = tv;
						
						Vector3 v = hero.leftArm.transform.localScale;
						v.y = 0.6572524f;
						hero.leftArm.transform.localScale = v;
					} else {					
						Vector3 tv = hero.leftArm.transform.localEulerAngles;		
						tv.z = 11.17754f;
						hero.leftArm.transform.localEulerAngles = tv;
						
						Vector3 v = hero.leftArm.transform.localScale;
						v.y = 1.0f;
						hero.leftArm.transform.localScale = v;	
						
						if (armMovingTo2 == true) {
							// Swapping SmoothStep's endpoints runs the same lerp backwards, so the
							// sway goes Q1 to Q2 and then back.
							hero.rightArm.transform.localRotation = Quaternion.Lerp(armQ1, armQ2, Mathf.SmoothStep(0.0f, 1.0f, sshArmIdle.GetPercentage()));
						} else {
							hero.rightArm.transform.localRotation = Quaternion.Lerp(armQ1, armQ2, Mathf.SmoothStep(1.0f, 0.0f, sshArmIdle.GetPercentage()));
						}
					}
					
					// Calls FadeOut once the hero has been unstealthed for at least 2 seconds,
					// measured from timeCheck, and the stealth component is disabled.
					if (hero.isStealthed == false && 
						Time.time - hero.stealthComponent.timeCheck >= 2.0f &&
						hero.stealthComponent.enabled == false) {
						hero.stealthComponent.FadeOut();
					}
				}
				
				// Each time the timer finishes, a new one starts and the sway direction flips,
				// giving an endless back-and-forth.
				if(sshArmIdle.IsDone()){
					sshArmIdle = SmoothStepHelper.CreateWithDuration(armDuration);
					armMovingTo2 = (armMovingTo2) ? false : true;
				}
			} // if(alive)
		} // if(timescale)
	}
	
	/// <summary>
	/// Changes nothing unless the weapon's root object is tagged Hero. When it is, `hero` is
	/// re-read from that root before the fixed pose is applied.
	/// </summary>
	public override void ResetHeroArmPositions(){
		if (transform.root.gameObject.tag == "Hero") {
			hero = transform.root.gameObject.GetComponent<Hero>();
			
			Vector3 tv = hero.rightArm.transform.localEulerAngles;		
			tv.z = 123.6473f;
			hero.rightArm.transform.localEulerAngles = tv;
			
			tv = hero.leftArm.transform.localEulerAngles;		
			tv.z = 8.91033f;
			hero.leftArm.transform.localEulerAngles = tv;
			
			tv = transform.localEulerAngles;
			tv.z = 233.788f;
			transform.localEulerAngles = tv;
			
			Vector3 v = hero.leftArm.transform.localScale;
			v.y = 1.0f;
			hero.leftArm.transform.localScale = v;
			
			transform.localScale = new Vector2(0.15f, 0.15f);
		}
	}
	
	public override void Init(Hero newHero){
		hero = newHero;
		if(!gameObject.activeSelf){
			gameObject.SetActive(true);
		}
		ResetHeroArmPositions();
	}
}
