/*
 * Drives a press-hold-release club attack from LateUpdate. Pressing attack raises the club and
 * gives the hero an upward impulse, and holding keeps that raised pose. Releasing slams the club
 * down, forces the hero downward and sets clubIsInFront. While clubIsInFront is set, overlap
 * circles around the club deal damage, knockback and combat log entries until
 * ResetHeroArmPositions runs after resetDelay or on an interruption. creaturesAttacked is cleared
 * on each new press so nothing is hit twice in one swing, and hasHitSomethingSolid is cleared on
 * release so a wall bounce happens at most once per swing. Init must run first so that hero is
 * set.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

[System.Serializable]
public class SpikedClub : Weapon2
{
	//public component references
	public Hero hero;

	public GameObject point;
	/// <summary>
	/// Probe circles checked in list order each frame while clubIsInFront; on frames other than the
	/// release frame only the first two are used.
	/// </summary>
	public List <CircleCollider2D> circles = new List<CircleCollider2D>();
	/// <summary>
	/// Walls, pinwheels and spikes count as solid hits only when this circle touches them.
	/// </summary>
	public CircleCollider2D smallCircle;
	
	public AudioSource upSound;
	public AudioSource completeSound;
	
	/// <summary>
	/// Upward impulse on press; on release the hero's vertical velocity is set to -2.5 times this.
	/// </summary>
	public float heroJumpAmount;
	/// <summary>
	/// Knockback impulse for a nearly dead monster; a monster at full health gets a quarter of it.
	/// </summary>
	public float maxKnockbackAmount;
	/// <summary>
	/// Seconds between release and the pose reset, unless a new press or an interruption cancels
	/// the reset first.
	/// </summary>
	public float resetDelay;
	
	/// <summary>
	/// True from the press frame until release or reset.
	/// </summary>
	public bool clubIsUp;
	/// <summary>
	/// True from release until reset; it gates all hit detection.
	/// </summary>
	public bool clubIsInFront;


	/// <summary>
	/// Shared overlap buffer; any overlaps past its 20 slots in one circle query are dropped.
	/// </summary>
	private Collider2D[] colliders = new Collider2D[20];


	/// <summary>
	/// Indexed 0 to 9 by remaining health band, so at least ten entries are needed.
	/// </summary>
	public List<PhysicsMaterial2D> physicsMaterials;
	public AudioSource dealDamageSound;
	/// <summary>
	/// The club name wrapped in a rich-text color tag built from fontColor, used in combat log
	/// lines.
	/// </summary>
	private string axeString;

    public static string fontColor = "#dabcb4";

	/// <summary>
	/// Does not call base.Awake, so baseDamage and hasHitSomethingSolid keep their serialized
	/// values.
	/// </summary>
	public override void Awake ()
	{
		this.gameObject.name = "Spiked Club";
		this.axeString = "<color=" + fontColor + ">Spiked Club</color>";
	}

	public void LateUpdate ()
	{
		// Nothing runs while the game is paused (timeScale 0).
		if (Time.timeScale > 0) {
			
			// With the shield up, the arm draws in front (orders 8 and 7) and any raised club is
			// dropped; otherwise it draws behind (orders 5 and 4).
			if (hero.shield.IsRaised()) {
				hero.rightArm.GetComponent<SpriteRenderer> ().sortingOrder = 8;
				hero.rightSleeve.sortingOrder = 8;
				this.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 7;
	
				if (this.clubIsUp) {
					ResetHeroArmPositions ();
				}
			} else {
				hero.rightArm.GetComponent<SpriteRenderer> ().sortingOrder = 5;
				hero.rightSleeve.sortingOrder = 5;
				this.gameObject.GetComponent<SpriteRenderer>().sortingOrder = 4;
			}
			// A pending timed reset runs at once if the shield goes up, the weapon wheel opens, or
			// the hero can't act without flinching.
			if ((hero.shield.IsRaised () || ((!hero.CanDoStuff () && !hero.isFlinching) || hero.ui.weaponWheel.IsActive ())) && IsInvoking ("ResetHeroArmPositions")) {
				CancelInvoke ();
				ResetHeroArmPositions ();
			}
			// Flinching while the club is raised cancels the charge.
			if ((this.clubIsUp && hero.isFlinching)) {
				ResetHeroArmPositions ();
			}
			
			if (hero.isAlive && hero.CanDoStuff () && !hero.ui.weaponWheel.IsActive () && !hero.shield.IsRaised ()) {
				CombatLog combatLog = hero.ui.combatLog;
				// True only on the press frame; only this starts a new swing and clears the hit
				// list.
				bool actionDown = HeroInput.GetActionDown (MimAction.Attack, hero);
				if (HeroInput.GetAction(MimAction.Attack, hero))
				{
					// Holding cancels every pending Invoke on this component each frame, so a
					// reset from an earlier swing can't undo the raised pose.
					CancelInvoke();
					if (actionDown)
					{
						clubIsUp = true;
						clubIsInFront = false;
						upSound.pitch = Random.Range(0.9f, 1.1f);
						hero.ui.vm.PlaySoundEffect(upSound);
						Rigidbody2D rigidbody2D = hero.GetComponent<Rigidbody2D>() as Rigidbody2D;
						// Zeroing vertical velocity first makes the impulse give the same lift
						// whether the hero was rising or falling.
						Vector2 velocity = rigidbody2D.velocity;
						velocity.y = 0f;
						rigidbody2D.velocity = velocity;
						rigidbody2D.AddForce(new Vector2(0f, this.heroJumpAmount), ForceMode2D.Impulse);
						hero.DoJumpEffects (false);
                        this.creaturesAttacked.Clear();
					}
					// The raised pose is reapplied every frame while attack is held.
					Vector3 localEulerAngles = hero.rightArm.transform.localEulerAngles;
					localEulerAngles.z = 191.176f;
					hero.rightArm.transform.localEulerAngles = localEulerAngles;
					base.transform.localPosition = new Vector3(-0.114f, -0.5f, 0f);
					Vector3 localEulerAngles2 = base.transform.localEulerAngles;
					localEulerAngles2.z = 214.7316f;
					base.transform.localEulerAngles = localEulerAngles2;
					Vector3 localEulerAngles3 = hero.leftArm.transform.localEulerAngles;
					localEulerAngles3.z = 212.4921f;
					hero.leftArm.transform.localEulerAngles = localEulerAngles3;
					Vector3 localScale = hero.leftArm.transform.localScale;
					localScale.y = 1.311372f;
					hero.leftArm.transform.localScale = localScale;
				}
				else if (this.clubIsUp && !HeroInput.GetAction(MimAction.Attack, hero))
				{
					clubIsUp = false;
					// Allows this new swing to bounce off a wall once.
					hasHitSomethingSolid = false;
					if (upSound.isPlaying) 
					{
						upSound.Stop();
					}
					completeSound.pitch = Random.Range(0.9f, 1.1f);
					hero.ui.vm.PlaySoundEffect(completeSound);
					Rigidbody2D rigidbody2D2 = hero.GetComponent<Rigidbody2D>() as Rigidbody2D;
					Vector2 velocity2 = rigidbody2D2.velocity;
					// For example, a heroJumpAmount of 4 sets vertical velocity to -10, pulling
					// the hero down into the slam.
					velocity2.y = this.heroJumpAmount * -2.5f;
					rigidbody2D2.velocity = velocity2;
					Vector3 localEulerAngles4 = hero.rightArm.transform.localEulerAngles;
					localEulerAngles4.z = 79.28007f;
					hero.rightArm.transform.localEulerAngles = localEulerAngles4;
					base.transform.localPosition = new Vector3(-0.016f, -0.521f, 0f);
					Vector3 localEulerAngles5 = base.transform.localEulerAngles;
					localEulerAngles5.z = 199.6813f;
					base.transform.localEulerAngles = localEulerAngles5;
					Vector3 localEulerAngles6 = hero.leftArm.transform.localEulerAngles;
					localEulerAngles6.z = 88.27826f;
					hero.leftArm.transform.localEulerAngles = localEulerAngles6;
					Vector3 localScale2 = hero.leftArm.transform.localScale;
					localScale2.y = 0.6916515f;
					hero.leftArm.transform.localScale = localScale2;
                    // From here until the reset, the hit checks below run every frame.
                    this.clubIsInFront = true;
                    hero.stats.attacksPerformed += 1;
					// The scheduled reset; a new press before it fires cancels it.
					base.Invoke("ResetHeroArmPositions", this.resetDelay);
				}
				if (this.clubIsInFront)
				{
					bool bossHit = false;
					GameObject theOtherObject = null;

                    // Raw damage is the sum of the hero's, the weapon's and the gear bonuses;
                    // GetAdjustedDamage then adjusts it, and an active double-damage shrine
                    // doubles the result.
                    int damageAmount = hero.baseDamage + this.baseDamage + hero.passives.gear_baseDamage + hero.passives.gear_spikedClubDamage + hero.passives.gear_meleeDamage;
                    int damageAmountWithWeakness = hero.GetAdjustedDamage(damageAmount);
					if(ShrineEffectsManager.Global.doubleDamageEffectIsActive){
						damageAmountWithWeakness *= 2;
					}
    				// A crit is inferred from an exact doubling: raw 5 becoming 10 counts, while 5
    				// becoming 9 does not.
    				bool isCrit = (damageAmountWithWeakness == (damageAmount * 2)) ? true : false;

					// On the release frame hits are always checked; on later frames they are
					// checked only once the hero's vertical velocity is below zero.
					bool notMouseButtonUp = HeroInput.GetActionUp(MimAction.Attack, hero) ? false : true;
					if (notMouseButtonUp) {
						if (((Rigidbody2D)hero.GetComponent<Rigidbody2D>()).velocity.y >= 0) 
						{
							return;
						}	
					}
					int i = 0;
					float knockbackAmount = 0;
					Vector3 debugStart = Vector3.zero;
					
					string logText = null;
					Texture otherObjectsTexture = null;
					for (int j = 0; j < circles.Count; j++)
					{
						CircleCollider2D theCircle = circles[j];
						// The radius scales with the club's local x scale, and the layer mask
						// limits which colliders are found.
						int numCollide = Physics2D.OverlapCircleNonAlloc(new Vector2(theCircle.transform.position.x, theCircle.transform.position.y), theCircle.radius * base.transform.localScale.x, colliders, 1073742081);
						for (int k = 0; k < numCollide; k++)
						{
							Collider2D theOtherCollider = colliders[k];
							// Impact point halfway between the club's point and the target, used
							// for text, particles, boss hits and the cage push.
							debugStart = (this.point.transform.position + theOtherCollider.gameObject.transform.position) * 0.5f;
							// A random horizontal push of 100 to 120, negated when the hero faces
							// left (negative x scale).
							knockbackAmount = UnityEngine.Random.Range(100f, 120f);
							if (hero.transform.localScale.x < 0f)
							{
								knockbackAmount *= -1f;
							}

							logText = string.Empty;
							otherObjectsTexture = null;
							switch (theOtherCollider.gameObject.tag)
							{
							case "Monster":
								Monster currentMonod = theOtherCollider.gameObject.GetComponent<Monster>();
                                // Skips monsters already hit during this swing.
                                if (!creaturesAttacked.Contains(currentMonod))
								{
									Vector3 position = Vector3.zero;
									if (currentMonod.health > 0){
										// Damage text appears only for living monsters, at their
										// text spawn point or else at the impact point.
										position = currentMonod.floatingTextSpawnPoint != null ? currentMonod.floatingTextSpawnPoint.transform.position : debugStart;
										FloatingText.CreateFloatingText(position, FloatingText.FormatDamageForText(damageAmountWithWeakness), Color.white, (int)(isCrit ? FloatingText.DamageDealtFontSize * 1.25f : FloatingText.DamageDealtFontSize), hero);
									}

                                    string monodString = CombatLog.FormatStringWithColorTag(currentMonod.gameObject.name);
									CombatLogEvent lastEvent = hero.ui.combatLog.GetLastEvent();
									// Repeated hits by this weapon on a victim with the same name
									// add to the previous log entry instead of adding a new line.
									if (lastEvent.weaponName == this.gameObject.name && lastEvent.victimName == currentMonod.gameObject.name){
										lastEvent.damageDealt += damageAmountWithWeakness;
										combatLog.EditLastEntry("Your " + axeString + " assaulted " + monodString + " for " + lastEvent.damageDealt + " damage.");
									} else {
										combatLog.AddEntryWithTextures("Your " + axeString + " assaulted " + monodString + " for " + damageAmountWithWeakness + " damage.", combatLog.spikedClubTexture, combatLog.spikedClubTexture, combatLog.GetTextureFromString(currentMonod.gameObject.name, CombatLog.TextureType_Left));
										lastEvent = combatLog.GetLastEvent();
										lastEvent.weaponName = this.gameObject.name;
										lastEvent.victimName = currentMonod.gameObject.name;
										lastEvent.damageDealt = damageAmountWithWeakness;
									}

									hero.passives.GiveHealthOnHit();
									hero.stats.damageDealt += damageAmountWithWeakness;

                                    // Health fraction before this hit, e.g. 0.25 for 25 of 100
                                    // health; it drives pitch, knockback and bonus damage.
                                    float targetMonsterHealthPercentage = ((float)currentMonod.health / currentMonod.maxHealth);
                                    // Pitch rises from 0.8 at full health to 1.2 near death.
                                    dealDamageSound.pitch = Mathf.Lerp(1.2f, 0.8f, targetMonsterHealthPercentage);
                                    hero.ui.vm.PlaySoundEffect(dealDamageSound);
	
                                    Rigidbody2D monsterRigidbody = currentMonod.gameObject.GetComponent<Rigidbody2D>() as Rigidbody2D;
                                    // Slows the monster to a tenth of its speed before pushing, so
                                    // its earlier motion barely affects the knockback.
                                    monsterRigidbody.velocity *= 0.1f;
                                    monsterRigidbody.AddForce(new Vector2(knockbackAmount, UnityEngine.Random.Range(100f, 120f)));

                                    // For example, a maxKnockbackAmount of 8 at 50% health gives
                                    // 5, halfway from 8 toward 2.
                                    float adjustedMaxKnockback = Mathf.Lerp(maxKnockbackAmount, maxKnockbackAmount * 0.25f, targetMonsterHealthPercentage);
                                    float knockP = adjustedMaxKnockback;
									if(hero.transform.localScale.x < 0f){
										knockP = -adjustedMaxKnockback;
									}
                                    // Adds the hero's horizontal velocity, so swinging while
                                    // moving pushes harder in that direction.
                                    monsterRigidbody.AddForce(new Vector2(knockP + hero.GetComponent<Rigidbody2D>().velocity.x, adjustedMaxKnockback), ForceMode2D.Impulse);
									if (theOtherCollider.GetComponent(typeof(Zaerie)) != null){
										theOtherCollider.GetComponent<Rigidbody2D>().velocity = -theOtherCollider.GetComponent<Rigidbody2D>().velocity;
									}

									int finalDamageAmount = damageAmountWithWeakness;
									// Bonus damage grows as health falls: base 10 at 25% health
									// gives SmoothStep(5, 0, 0.25) of about 4.22, rounded to 4; at
									// full health it is 0.
									int secondDamage = Mathf.RoundToInt(Mathf.SmoothStep(finalDamageAmount * 0.5f, 0, targetMonsterHealthPercentage));
									if (secondDamage > 0){
										FloatingText.CreateFloatingText(position, FloatingText.FormatDamageForText(secondDamage), Color.white, (int)(isCrit ? FloatingText.DamageDealtFontSize * 1.25f - 2 : FloatingText.DamageDealtFontSize - 2), hero);
									}
									// Extra vibration when this combined hit should bring the
									// monster to zero health.
									if (currentMonod.health - (finalDamageAmount + secondDamage) <= 0){
										Vibrate(hero);
                                    }
                                    hero.vibrator.AddVibration(0.3f, 0.1f);
                                    // Both damage parts are dealt together as a single melee hit.
                                    currentMonod.DealDamage(finalDamageAmount + secondDamage, DamageImpactType.Melee, gameObject, isCrit, hero);

									if(this.coldEffect.activeSelf){
										currentMonod.ActivateIcicles();
									}
									if(this.fireEffect.activeSelf){
										currentMonod.ApplyFireDot(finalDamageAmount + secondDamage, hero);
									}
                                    if (SettingsManager.Global.savedSettings.allowBlood)
                                    {
                                        hero.ui.spikedClubExplosionParticles.transform.position = debugStart;
                                        hero.ui.spikedClubExplosionParticles.Emit(25);
                                    }
                                    // Re-reads health after the hit to pick a physics material by
                                    // band: 35 of 100 (0.35) falls in the 0.4 band and gets index
                                    // 6, while exactly full health leaves the material unchanged.
                                    if (currentMonod != null && currentMonod.health > 0){
                                        BoxCollider2D boxCol = (BoxCollider2D)currentMonod.GetComponent(typeof(BoxCollider2D));
                                        if (boxCol != null){
                                            targetMonsterHealthPercentage = ((float)currentMonod.health / currentMonod.maxHealth);
                                            if (targetMonsterHealthPercentage <= 0.1f){
                                                boxCol.sharedMaterial = physicsMaterials[9];
                                            } else if (targetMonsterHealthPercentage <= 0.2f){
                                                boxCol.sharedMaterial = physicsMaterials[8];
                                            } else if (targetMonsterHealthPercentage <= 0.3f){
                                                boxCol.sharedMaterial = physicsMaterials[7];
                                            } else if (targetMonsterHealthPercentage <= 0.4f){
                                                boxCol.sharedMaterial = physicsMaterials[6];
                                            } else if (targetMonsterHealthPercentage <= 0.5f){
                                                boxCol.sharedMaterial = physicsMaterials[5];
                                            } else if (targetMonsterHealthPercentage <= 0.6f){
                                                boxCol.sharedMaterial = physicsMaterials[4];
                                            } else if (targetMonsterHealthPercentage <= 0.7f){
                                                boxCol.sharedMaterial = physicsMaterials[3];
                                            } else if (targetMonsterHealthPercentage <= 0.8f){
                                                boxCol.sharedMaterial = physicsMaterials[2];
                                            } else if (targetMonsterHealthPercentage <= 0.9f){
                                                boxCol.sharedMaterial = physicsMaterials[1];
                                            } else if (targetMonsterHealthPercentage < 1f){
                                                boxCol.sharedMaterial = physicsMaterials[0];
                                            }
                                        }
                                    }

                                    // Recorded last so that every effect above applies once per
                                    // swing.
                                    creaturesAttacked.Add (currentMonod);
								}
								break;
							case "Block":
								// Only contact through the small circle counts; if several solid
								// objects are touched, the last one found is kept.
								if (theCircle == this.smallCircle){
									bossHit = true;
									theOtherObject = theOtherCollider.gameObject;
								}
								break;
							case "Pinwheel":
								if (theCircle == this.smallCircle){
									bossHit = true;
									theOtherObject = theOtherCollider.gameObject;
								}
								break;
							case "Spikes":
								if (theCircle == this.smallCircle){
									bossHit = true;
									theOtherObject = theOtherCollider.gameObject;
								}
								break;
							case "BossBody":
								BossBody currentBossBody = theOtherCollider.gameObject.GetComponent<BossBody>();
								// Keyed on the owning boss, so several bodies of one boss take
								// only one hit per swing.
								if (!creaturesAttacked.Contains(currentBossBody.boss)){
									
									creaturesAttacked.Add(currentBossBody.boss);
									string bossString = CombatLog.FormatStringWithColorTag(currentBossBody.boss.gameObject.name);
									combatLog.AddEntryWithTextures("Your " + axeString + " assaulted " + bossString + " for " + damageAmountWithWeakness + " damage.", combatLog.axeTexture, combatLog.axeTexture, null);

									hero.passives.GiveHealthOnHit();
									hero.stats.damageDealt += damageAmountWithWeakness;
									// Stronger vibration when this hit should bring the boss to
									// zero health.
									if (currentBossBody.boss.health - damageAmountWithWeakness <= 0){
										Vibrate(hero);
									}
                                    hero.vibrator.AddVibration(0.3f, 0.1f);
                                    currentBossBody.DealDamageAndStuff(damageAmountWithWeakness, debugStart, true, isCrit);
								}
								break;
							}
							if (logText.Length > 0){
								if (hero.ui.combatLog.GetLastEntry() != logText){
									combatLog.AddEntryWithTextures(logText, combatLog.axeTexture, combatLog.axeTexture, otherObjectsTexture);
								}
							}
						}
						i++;
						// i counts the circles checked; on frames other than the release frame,
						// the loop stops after two.
						if (notMouseButtonUp && i == 2){
							break;
						}
					}
					// A solid object causes a bounce only when no creature has been hit yet this
					// swing, and the base method then acts only once until the next release.
					if (bossHit && this.creaturesAttacked.Count == 0){
						MeleeWeaponHitSomethingSolid (hero);
						if (theOtherObject.name == "TheCage"){
							// The cage is shoved at the impact point with three times the
							// horizontal push.
							theOtherObject.GetComponent<Rigidbody2D>().AddForceAtPosition(new Vector2(knockbackAmount * 3, UnityEngine.Random.Range(200f, 220f)), debugStart);
							logText = "Your " + axeString + " deflected off the cage.";
						}
						else {
							logText = "Your " + axeString + " deflected off a wall.";
							otherObjectsTexture = combatLog.wallTexture;
						}
					}
				}
			} else if (!hero.isFlinching) {
				// When the hero can't act the club resets, except while flinching, which is
				// handled above.
				ResetHeroArmPositions();
			}
		}
	}

    /// <summary>
    /// Clears both swing flags and sets the resting pose for both arms and the club. It is called
    /// by Init, by the timed Invoke, and when the shield, weapon wheel, a flinch or inability to
    /// act interrupts a swing.
    /// </summary>
    public override void ResetHeroArmPositions()
    {
        this.clubIsUp = false;
        this.clubIsInFront = false;
        Vector3 rightArmEuler = hero.rightArm.transform.localEulerAngles;
        rightArmEuler.z = 349.4482f;
        hero.rightArm.transform.localEulerAngles = rightArmEuler;
        Vector3 leftArmEuler = hero.leftArm.transform.localEulerAngles;
        leftArmEuler.z = 8.91033f;
        hero.leftArm.transform.localEulerAngles = leftArmEuler;
        Vector3 localEulerAngles = base.transform.localEulerAngles;
        localEulerAngles.z = 271.0154f;
        base.transform.localEulerAngles = localEulerAngles;
        Vector3 leftArmScale = hero.leftArm.transform.localScale;
        leftArmScale.y = 1f;
        hero.leftArm.transform.localScale = leftArmScale;
        Vector3 rightArmScale = hero.rightArm.transform.localScale;
        rightArmScale.y = 1f;
        hero.rightArm.transform.localScale = rightArmScale;
        base.transform.localScale = new Vector3(0.25f, 0.25f, 1f);
        base.transform.localPosition = new Vector3(-0.141f, -0.592f, 0f);
    }

    /// <summary>
    /// Sets hero before the reset, because the reset and LateUpdate both read the hero's arms; it
    /// also reactivates the club's object if it is inactive.
    /// </summary>
    public override void Init (Hero newHero)
	{
		this.hero = newHero;
		ResetHeroArmPositions ();
		if (!base.gameObject.activeSelf) {
			base.gameObject.SetActive (true);
		}
	}
}
