/*
 * Drives a monster that waits until provoked and then leaps at the nearest living hero again and
 * again. Init scales health by hero count and sets attackSpeed, which multiplies every scheduled
 * delay, so 0.5 halves the waits. Update retargets to the closest hero and, on damage, a grenade
 * hit or an unstealthed hero inside heroCheckPoint's circle, calls BecomeAngry, which arms the
 * blades and schedules LeapTowardsHero. LeapTowardsHero reschedules itself, so the attack loops.
 * LeaperArm and LeaperBlade read monster, hero and attackSpeed from this component.
 */
using UnityEngine;

public class Leaper : MonoBehaviour
{
	public Monster monster;
	public Hero hero;
	public bool isAngry = false;

	public AudioSource jumpSound;
	public ParticleSystem jumpSparks;
	public AudioSource catchingBreathSound;

	public LeaperArm leftArm;
	public LeaperArm rightArm;

	public LeaperBlade leftBlade;
	public LeaperBlade rightBlade;

	public CircleCollider2D heroCheckPoint;

	public static string fontColor = "#cddde5";
	public float attackSpeed;

	public MonsterIsWalkingToTarget monsterIsWalkingToTarget;
	public CutsceneController cutsceneController;

	public bool justGotHitByGrenade = false;

	public void Start()
	{
		// attackSpeed multiplies every Invoke delay, so a zero value would make all waits zero.
		if (attackSpeed == 0f) {
			attackSpeed = 1f;
		}
	}

	public void Init(Hero newHero)
	{
		gameObject.name = "Leaper";
		hero = newHero;

		MonsterStats stats = hero.levelCreator.leaperStats;

		monster.baseDamage = stats.damage;
		// Health grows with player count, for example 100 health with 2 heroes gives 200.
		monster.maxHealth = stats.health * hero.ui.gameInfo.heroes.Count;
		monster.health = monster.maxHealth;

		attackSpeed = hero.ui.punisher.finalPunishments.EnemiesAttackTwiceAsFast () ? 0.5f : 1f;
	}

	public void BecomeAngry()
	{
		isAngry = true;

		leftArm.BecomeAngry ();
		rightArm.BecomeAngry ();

		leftBlade.enabled = true;
		rightBlade.enabled = true;

		GetComponent<MonsterAlwaysFacesHero>().enabled = true;

		// Clearing pending invokes keeps only one LeapTowardsHero scheduled at a time.
		CancelInvoke ();
		Invoke ("LeapTowardsHero", Random.Range (0.25f, 0.5f) * attackSpeed);
	}

	public void Update()
	{
		if (monster.monsterIsStunned.isStunned) {
			return;
		}
			
		if (monster.spriteRenderer.isVisible) 
		{
			// Retargeting runs only with several heroes; dead heroes are skipped, and if all are
			// dead the current target is kept.
			if (hero.ui.gameInfo.heroes.Count > 1) {
				Hero closestHero = null;
				float distance = 0f;
				for (int i = 0; i < hero.ui.gameInfo.heroes.Count; i++) {
					Hero thisHero = hero.ui.gameInfo.heroes[i];
					if (!thisHero.isAlive) {
						continue;
					}
					float thisDistance = Vector2.Distance (thisHero.transform.position, transform.position);
					if (closestHero == null || thisDistance < distance) {
						closestHero = thisHero;
						distance = thisDistance;
					}
				}
				if (closestHero != null && hero != closestHero) {
					hero = closestHero;
					monster.hero = hero;
				}
			}

			// The overlap test only checks physics layer 13.
			if (justGotHitByGrenade || 
				monster.health < monster.maxHealth || 
				(!hero.isStealthed && Physics2D.OverlapCircle (heroCheckPoint.transform.position, heroCheckPoint.radius, 1 << 13) != null)) {

				justGotHitByGrenade = false;

				if (!isAngry) {
					BecomeAngry ();
				}
				monster.Exclaim ();
				if (!GetComponent<MonsterAlwaysFacesHero> ().enabled) {
					GetComponent<MonsterAlwaysFacesHero> ().enabled = true;
				}
				if (GetComponent<MonsterIsPatrolling> ().enabled) {
					GetComponent<MonsterIsPatrolling> ().enabled = false;
				}
				// Stops any patrol calls the patrolling component had already scheduled.
				GetComponent<MonsterIsPatrolling> ().CancelInvoke ();
			
				bool input0 = HeroInput.GetActionUp (MimAction.Attack, hero) && !HeroInput.GetAction (MimAction.ShieldBlock, hero);
				bool input1 = HeroInput.GetActionDown (MimAction.ShieldBlock, hero);
				bool input2 = HeroInput.GetActionDown (MimAction.Jump, hero);
			
				// && binds tighter than ||, so the coin flip applies only to a jump; an attack
				// release or a block press always triggers a quick leap.
				if (input0 || input1 || input2 && Random.Range (0, 2) == 0) {
					if (hero.CanDoStuff ()) {
						CancelInvoke ();
						Invoke ("LeapTowardsHero", Random.Range (0f, 0.25f) * attackSpeed);
					}
				}
			}
		}
	}

	/// <summary>
	/// Leaving view resets the monster to full health and patrol, except inside a cutscene or for a
	/// finale monster.
	/// </summary>
	public void OnBecameInvisible()
	{
		if (cutsceneController == null) {
			if (!monster.isForFinale) 
			{
				monster.health = monster.maxHealth;
				monster.UpdateSpriteForBlood ();
			
				GetComponent<MonsterIsPatrolling> ().enabled = true;
				GetComponent<MonsterAlwaysFacesHero> ().enabled = false;
			
				CancelInvoke ();
				isAngry = false;

				leftArm.InitIdle ();
				rightArm.InitIdle ();
			}
		}
	}

	public void LeapTowardsHero()
	{
		leftBlade.enabled = true;
		rightBlade.enabled = true;

		float time = Random.Range(0.55f, 0.8f) * attackSpeed;
		// With icicles active it aims at the midpoint, e.g. leaper at x=0 and hero at x=10 gives a
		// target at x=5.
		Vector3 target = monster.iciclesAreActive ? (transform.position + hero.transform.position) / 2 : hero.transform.position;
		// Velocity chosen to reach the target after time seconds.
		Vector3 desiredVelocity = BaseballGrenade.GetDesiredVelocity (transform.position, target, time);

		CancelInvoke ();
		GetComponent<Rigidbody2D>().velocity = desiredVelocity;
		jumpSound.pitch = Random.Range (0.9f, 1.1f);
		hero.ui.vm.PlaySoundEffect (jumpSound);

		jumpSparks.Emit (35);
		
		// time is already scaled, so the sum is scaled again; with attackSpeed 1 the next leap
		// comes 1.05 to 1.55 s later.
		Invoke("LeapTowardsHero", (time + Random.Range(0.5f, 0.75f)) * attackSpeed);
	}

	public void PlayCatchingBreathSound()
	{
		catchingBreathSound.pitch = Random.Range (0.9f, 1.1f);
		catchingBreathSound.enabled = true;
		hero.ui.vm.PlaySoundEffect (catchingBreathSound);
	}

	/// <summary>
	/// Any collision while angry, such as landing, plays the breath sound.
	/// </summary>
	public void OnCollisionEnter2D(Collision2D coll)
	{
		if (isAngry) {
			PlayCatchingBreathSound ();
		}
	}
}
