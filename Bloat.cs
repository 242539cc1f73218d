/*
 * Runs a Bloat monster. It patrols until it sees a hero, exclaims and pauses, then hops toward the
 * hero in timed jumps. Within 2 units it plays a keyframed dagger animation that ends in its own
 * death. Update switches on BloatState, and SmoothStepHelper timers measure each phase. The neck
 * and arm idle motions loop on their own: each update method re-arms its timer when it finishes.
 * Active icicles double most durations. Going off-screen resets the bloat to patrolling unless it
 * is already suiciding.
 */
using UnityEngine;
using System.Collections.Generic;

public class Bloat : MonoBehaviour {
	public Monster monster;
	public BloatState state;
	public GameObject rightArm;
	public GameObject rightShoulder;
	public GameObject leftArm;
	public GameObject leftShoulder;
	public Hero hero;
	public Vector3 rightShoulderDefaultLocalEulers;
	public Vector3 leftShoulderDefaultLocalEulers;
	public float timeLastExclaimed;	// hack for monsters constantly exclaiming
	public bool canSeeHero;
	public float timeLastSawHero;
	public SpriteRenderer spriteRenderer;
	public bool allVisibilityPointsAreVisible;
	
	public float attackSpeed; // For the Apocalypse - EnemiesAttackTwiceAsFast
	
	public static string fontColor = "#b11cd1";
	
	public Bloat thisBloat;	// Set in the editor.
	
	public MonsterIsPatrolling monsterIsPatrolling;
	
	/// <summary>
	/// Times the pause while exclaiming and the wait between jumps.
	/// </summary>
	public SmoothStepHelper sshState;
	/// <summary>
	/// Flight time passed to the jump velocity calculation. The next jump waits airDuration plus
	/// 0.2 seconds.
	/// </summary>
	public float airDuration;
	
	[Header("Neck")]
	public GameObject neck;
	/// <summary>
	/// The neck's target z angle is drawn uniformly between these bounds, in degrees.
	/// </summary>
	public float neckZMin;
	public float neckZMax;
	public SmoothStepHelper sshNeck;
	public Quaternion neckQStart;
	public Quaternion neckQEnd;
	
	[Header("Arms")]
	public float armZ;
	public Quaternion armQA;
	public Quaternion armQB;
	/// <summary>
	/// Alternates between 0 and 1 to pick the direction of the next swing.
	/// </summary>
	public int armState;
	public SmoothStepHelper sshArms;

	[Header("Dagger")]
	public GameObject dagger;
	public Vector3 suicideDaggerOrigLocalPosition;
	public Vector3 suicideDaggerOrigLocalEulers;
	
	/// <summary>
	/// The dagger pose the Suiciding state uses. Keyframe 0 moves the dagger here from the original
	/// pose captured in Init.
	/// </summary>
	public Vector3 suicideDaggerLocalPosition;
	public Vector3 suicideDaggerLocalEulers;
	
	/// <summary>
	/// For each keyframe, x is the right arm's target z angle in degrees and y is its duration in
	/// seconds.
	/// </summary>
	public List<Vector2> animationKeyframes;
	public int currentKeyframe;
	public Quaternion daggerArmQA;
	public Quaternion daggerArmQB;
	
	public SmoothStepHelper sshSuicide;
	
	[Header("Audio Sources")]
	public AudioSource tapSound;
	public AudioSource fastClickingSound;
	public AudioSource jumpSound;

	[Header("Neck offset")]
	public Vector3 origNeckPosition;



	public void Init (Hero newHero) {
		this.hero = newHero;
		
		this.gameObject.name = "Bloat";
		
		this.timeLastExclaimed = -2f;
		this.canSeeHero = false;
		this.timeLastSawHero = 0.0f;
		
		MonsterStats stats = this.hero.levelCreator.bloatStats;
		this.monster.baseDamage = stats.damage;
		// Health scales with hero count: a stat of 10 with 2 heroes gives 20.
		this.monster.maxHealth = stats.health * this.hero.ui.gameInfo.heroes.Count;
		this.monster.health = this.monster.maxHealth;
	
		this.attackSpeed = this.hero.ui.punisher.finalPunishments.EnemiesAttackTwiceAsFast() ? 0.5f : 1.0f;
		
		// Defaults
		this.suicideDaggerOrigLocalPosition = this.dagger.transform.localPosition;
		this.suicideDaggerOrigLocalEulers = this.dagger.transform.localEulerAngles;
	
		// Both timers must exist before Update first calls UpdateNeckRotation and
		// UpdateArmRotations.
		this.SetNewNeckTargets();
		this.SetNewArmTargets();
	
		this.state = BloatState.Patrolling;
		
		this.origNeckPosition = this.neck.transform.localPosition;
	}
	
	public void ResetDaggerTransform () {
		this.dagger.transform.localPosition = this.suicideDaggerOrigLocalPosition;
		this.dagger.transform.localEulerAngles = this.suicideDaggerOrigLocalEulers;
	}
	
	public void Update () {
		// While the bloat is stunned, no state change or animation happens this frame.
		if (this.monster.monsterIsStunned.isStunned) { return; }
	
		bool enableNeckAndArms = true;

		switch (this.state) {
		case BloatState.Idle:
			// Stationary when idle
			if (this.IsVisible()) {
				if (this.CanSeeHero()) {
					this.Exclaim();
				}
			}
			break;
		case BloatState.Patrolling:
			if (this.IsVisible()) {
				// The exclaim fires only on the change from not seeing to seeing, then holds for
				// 0.5 seconds, or 1 second with icicles.
				if (this.CanSeeHero() && !this.canSeeHero) {
					this.Exclaim();
					this.sshState = SmoothStepHelper.CreateWithDuration(this.monster.iciclesAreActive ? 1.0f : 0.5f);
					this.state = BloatState.Exclaiming;
				}
			}
			break;
		case BloatState.Exclaiming:
			if (this.sshState.IsDone()) {
				// Notice hero
				this.state = BloatState.JumpingTowardsHero;
			}
			break;
		case BloatState.JumpingTowardsHero:
			// Called for its side effects: it may switch to a closer hero and it refreshes
			// timeLastSawHero.
			this.CanSeeHero();
			if (Vector2.Distance(this.transform.position, this.hero.transform.position) <= 2.0f) {
				this.state = BloatState.Suiciding;
				
				this.dagger.transform.localPosition = this.suicideDaggerLocalPosition;
				this.dagger.transform.localEulerAngles = this.suicideDaggerLocalEulers;
				// With the keyframe at -1, the first finished timer in Suiciding advances to
				// keyframe 0.
				this.currentKeyframe = -1;
				this.sshSuicide = SmoothStepHelper.CreateWithDuration(this.monster.iciclesAreActive ? 1.0f : 2.0f);
				this.sshSuicide.endTime = 0.0f;
				
				this.GetComponent<MonsterAlwaysFacesHero>().enabled = false;
				
				this.Update(); // Set dagger position.
			} else {
				// With airDuration 0.8, a jump comes every 1.0 seconds, or every 2.0 seconds with
				// icicles.
				if (this.sshState.IsDone()) {
					this.JumpTowardsHero();
					this.sshState = SmoothStepHelper.CreateWithDuration(this.monster.iciclesAreActive ? (this.airDuration + 0.2f) * 2.0f : this.airDuration + 0.2f);
				}
			}
			break;
		case BloatState.Suiciding:
			enableNeckAndArms = false;

			// Each finished timer advances one keyframe and plays a tap on keyframes 1 and 3.
			// After the last keyframe, the isAlive check means Slay runs only once, even though
			// the state stays Suiciding.
			if (this.sshSuicide.IsDone()) {
				this.currentKeyframe++;
				
				if (this.currentKeyframe < this.animationKeyframes.Count) {
					if (this.currentKeyframe == 1 || this.currentKeyframe == 3) {
						this.tapSound.pitch = Random.Range(0.9f, 1.1f);
						this.hero.ui.vm.PlaySoundEffect(this.tapSound);
					}

					// The start and end quaternions come from setting the euler z and reading
					// localRotation back. UpdateSuicideAnimation then overwrites the rotation in
					// the same frame.
					this.daggerArmQA = this.rightArm.transform.localRotation;
					Vector3 armsEulers = this.rightArm.transform.localEulerAngles;
					armsEulers.z = this.animationKeyframes[this.currentKeyframe].x;
					this.rightArm.transform.localEulerAngles = armsEulers;
					this.daggerArmQB = this.rightArm.transform.localRotation;
					
					this.sshSuicide = SmoothStepHelper.CreateWithDuration(this.monster.iciclesAreActive ? this.animationKeyframes[this.currentKeyframe].y * 2.0f : this.animationKeyframes[this.currentKeyframe].y);
				} else {
					if (this.monster.isAlive) {
						this.monster.Slay(DamageImpactType.Melee);
					}
				}
			}
			
			this.UpdateSuicideAnimation();
			break;
		}
		
		// Neck and arm motion runs only while on screen. The arms stay off during Suiciding
		// because the keyframes drive the right arm.
		if (this.spriteRenderer.isVisible) {
			this.UpdateNeckRotation();
			
			if (enableNeckAndArms) {
				this.UpdateArmRotations();
			}
		}
	}

	public static void StunHero(Hero heroToStun)
	{
		// Stuns for a random 2 to 3 seconds, but only when the hero can take damage and has no
		// anti-stun potion.
		if (heroToStun.CanTakeDamage() == true && heroToStun.buffs.antiStunPotionEnabled == false) {
			heroToStun.GetComponent<HeroIsStunned>().Stun(Random.Range(2.0f, 3.0f));
			FloatingText.CreateFloatingText(heroToStun.transform.position, "Stunned!", FloatingText.OgreBottleColor, FloatingText.StunnedFontSize, heroToStun);
			heroToStun.shield.LowerShield(true);
		}
	}
	
	public void UpdateSuicideAnimation () {
		float percentage = UnityEngine.Mathf.SmoothStep(0.0f, 1.0f, this.sshSuicide.GetPercentage());
		
		this.rightArm.transform.localRotation = UnityEngine.Quaternion.Slerp(this.daggerArmQA, this.daggerArmQB, percentage);
			
		// Only keyframe 0 also moves the dagger, from its original pose to the suicide pose.
		if (this.currentKeyframe == 0) {
			this.dagger.transform.localPosition = Vector3.Lerp(this.suicideDaggerOrigLocalPosition, this.suicideDaggerLocalPosition, percentage);
			this.dagger.transform.localEulerAngles = Vector3.Lerp(this.suicideDaggerOrigLocalEulers, this.suicideDaggerLocalEulers, percentage);
		}
		
		// From a quarter of the way through keyframe 4, the clicking sound starts if it isn't
		// already playing. While it plays, the neck jitters by up to 0.05 around its original
		// position, raised by 0.02.
		if (this.currentKeyframe == 4) {
			if (this.fastClickingSound.isPlaying == false && this.sshSuicide.GetPercentage() >= 0.25f) {
				this.fastClickingSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
				this.hero.ui.vm.PlaySoundEffect(this.fastClickingSound);
			}
		}
		
		if (this.currentKeyframe >= 4) {
			if (this.fastClickingSound.isPlaying) {
				// Random wiggle to neck.
				Vector3 newNeckPosition = this.origNeckPosition;
				
				float sh = 0.05f;
				
				newNeckPosition.x += UnityEngine.Random.Range(-sh, sh);
				newNeckPosition.y += 0.02f + UnityEngine.Random.Range(-sh, sh);
				
				this.neck.transform.localPosition = newNeckPosition;
			}
		}
	}

	public void JumpTowardsHero () {
		this.StopPatrolling();
		
		// MoveTowards caps the aim point at speedY units toward the hero. That is 2 units, or 4
		// when the hero is at least 1 unit higher, halved with icicles. A hero 6 units away on the
		// same level gives an aim point 2 units closer.
		float speedY = this.monster.iciclesAreActive ? 1.0f : 2.0f;
		
		if (this.hero.transform.position.y - this.transform.position.y >= 1.0f) {
			speedY = this.monster.iciclesAreActive ? 2.0f : 4.0f;
		}
		
		// Solution to Bloat dying when trying to attack on the same platform.
		this.transform.position = this.transform.position + new Vector3(0.0f, 0.1f, 0.0f);
		
		Vector3 newVelocity = BaseballGrenade.GetDesiredVelocity(this.transform.position, Vector2.MoveTowards(this.transform.position, this.hero.transform.position, speedY), this.airDuration);
		this.GetComponent<Rigidbody2D>().velocity = newVelocity;
		
		if (this.spriteRenderer.isVisible) {
			this.jumpSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
			this.hero.ui.vm.PlaySoundEffect(jumpSound);
		}
	}
	
	public float GetRandomNeckDuration () {
		return UnityEngine.Random.Range(0.3f, 1.0f);
	}

	public void SetNewNeckTargets () {
		// Duration is 0.3 to 1.0 seconds, doubled with icicles.
		this.sshNeck = SmoothStepHelper.CreateWithDuration(this.monster.iciclesAreActive ? this.GetRandomNeckDuration() * 2.0f : this.GetRandomNeckDuration());
		
		this.neckQStart = neck.transform.localRotation;
			
		// The target angle is written to the transform only to read back neckQEnd.
		// UpdateNeckRotation then puts the neck back at the start of the slerp.
		Vector3 neckEulers = this.neck.transform.localEulerAngles;
		neckEulers.z = UnityEngine.Random.Range(this.neckZMin, this.neckZMax);
		this.neck.transform.localEulerAngles = neckEulers;
		
		this.neckQEnd = neck.transform.localRotation;
		
		this.UpdateNeckRotation();
	}
	
	public void UpdateNeckRotation () {
		this.neck.transform.localRotation = UnityEngine.Quaternion.Slerp(this.neckQStart, this.neckQEnd, UnityEngine.Mathf.SmoothStep(0.0f, 1.0f, sshNeck.GetPercentage()));
		
		// Chaining to SetNewNeckTargets keeps the neck moving for as long as Update calls this.
		if (this.sshNeck.IsDone()) {
			this.SetNewNeckTargets();
		}
	}
	
	public void SetNewArmTargets () {
		Vector3 armsEulers;
	
		// With armZ 30, state 0 swings from 30 to -30 degrees and state 1 swings back. Each swing
		// takes 0.7 seconds, or 1.4 with icicles.
		if (this.armState == 0) {
			armsEulers = this.rightArm.transform.localEulerAngles;
			armsEulers.z = this.armZ;
			this.rightArm.transform.localEulerAngles = armsEulers;
			this.armQA = this.rightArm.transform.localRotation;
			
			armsEulers.z = -this.armZ;
			this.rightArm.transform.localEulerAngles = armsEulers;
			this.armQB = this.rightArm.transform.localRotation;
			
			this.armState = 1;
		} else {
			armsEulers = this.rightArm.transform.localEulerAngles;
			armsEulers.z = -this.armZ;
			this.rightArm.transform.localEulerAngles = armsEulers;
			this.armQA = this.rightArm.transform.localRotation;
			
			armsEulers.z = this.armZ;
			this.rightArm.transform.localEulerAngles = armsEulers;
			this.armQB = this.rightArm.transform.localRotation;
			
			this.armState = 0;
		}
		
		this.sshArms = SmoothStepHelper.CreateWithDuration(this.monster.iciclesAreActive ? 1.4f : 0.7f);
		this.UpdateArmRotations();
	}
	
	public void UpdateArmRotations () {
		float percentage = UnityEngine.Mathf.SmoothStep(0.0f, 1.0f, this.sshArms.GetPercentage());
		this.rightArm.transform.localRotation = UnityEngine.Quaternion.Slerp(this.armQA, this.armQB, percentage);
		// The left arm slerps in reverse, so it always mirrors the right.
		this.leftArm.transform.localRotation = UnityEngine.Quaternion.Slerp(this.armQB, this.armQA, percentage);

		if (this.sshArms.IsDone()) {
			this.SetNewArmTargets();
		}
	}
	
	public void Exclaim () {
		if (!this.canSeeHero) {
			this.monster.Exclaim();
			this.canSeeHero = true;
			this.StopPatrolling();
			this.GetComponent<MonsterAlwaysFacesHero>().enabled = true;
		}
	}
	
	public void StopPatrolling () {
		this.monsterIsPatrolling.enabled = false;
		this.monsterIsPatrolling.isTurning = false;
		this.monsterIsPatrolling.CancelInvoke();
	}
	
	public bool CanSeeHero () {
		
		// With several heroes, the bloat retargets to the nearest living hero in view. A closestX
		// of 0 means no candidate yet.
		if (this.hero.ui.gameInfo.heroes.Count > 1) {
			// Change to other heroes if closer.
			Hero otherHero = null;
			float closestX = 0;
			foreach (Hero currentHero in this.hero.ui.gameInfo.heroes) {
				if (currentHero.isAlive) {
					if (currentHero.IsInViewFromPosition(this.transform.position)) {
						float distance = Vector2.Distance(currentHero.transform.position, this.transform.position);
						if (closestX == 0.0f || distance < closestX) {
							otherHero = currentHero;
							closestX = distance;
						}
					}
				}
			}
			
			if (otherHero != null && this.hero != otherHero) {
				this.hero = otherHero;
				this.monster.hero = this.hero;
			}
		}
		
		bool isVisible = this.hero.IsInViewFromPosition(this.transform.position);
		if (isVisible) {
			this.timeLastSawHero = Time.time;
		} else {
			// Losing sight clears the flag, so the next sighting while Patrolling exclaims again.
			this.canSeeHero = false;
		}

		return isVisible;
	}
	
	public bool IsVisible () {
		return this.spriteRenderer.isVisible;
	}
	
	public void OnDisable () {
		this.CancelInvoke();
		this.canSeeHero = false;
	}
	
	public void OnBecameVisible () {
		// The bloat's death animation sucks if he isn't enabled when he's visible.
		if (!this.thisBloat.enabled) { this.thisBloat.enabled = true; }
		
		// Becoming visible clears the sighting and facing. Patrolling resumes only if the state is
		// still Patrolling.
		this.canSeeHero = false;
		this.GetComponent<MonsterAlwaysFacesHero>().enabled = false;
		
		if (!this.monsterIsPatrolling.enabled) {
			if (state == BloatState.Patrolling) {
				this.monsterIsPatrolling.enabled = true;
			}
		}
	}
	
	public void OnBecameInvisible () {
		if (state == BloatState.Suiciding) {
			// Once the bloat has started suiciding, he can't be reset.
			return;
		}

		this.Reset();
	}
	
	public void Reset () {
		// Returns to the start of the cycle, so a bloat that was interrupted mid-jump must see a
		// hero again before it acts.
		this.state = BloatState.Patrolling;
		this.fastClickingSound.Stop();
		this.canSeeHero = false;
		this.GetComponent<MonsterAlwaysFacesHero>().enabled = false;
		this.GetComponent<MonsterIsPatrolling>().enabled = true;
	}
	
	public void Slay () {
		this.monster.Slay(DamageImpactType.Explosion);
	}

}
