/*
 * Drives the ogre: it chooses a target hero, switches between patrolling and facing that hero, and
 * times bottle throws. Init sets stats, attackSpeed and the first held bottle. OgreIsHoldingBottle
 * and OgreIsThrowingBottle animate the arm, and OgreIsThrowingBottle releases the bottle. The
 * component disables itself while off-screen or between scheduled invokes. OnBecameVisible and
 * EnableOgre turn it back on.
 */
using UnityEngine;

public class Ogre : MonoBehaviour {

	/// <summary>
	/// This is the cooldown between throws in seconds. It is always multiplied by attackSpeed.
	/// </summary>
	public static float throwDelay = 3f;
	public static string fontColor = "#a061da";

	public Monster monster;
	public GameObject bottlePrefab;
	public OgreBottle bottle;
	public GameObject bottleSpawnPoint;

	public GameObject rightShoulder;
	public GameObject leftShoulder;
	public GameObject leftArm;
	public GameObject rightArm;

	public Vector3 rightShoulderDefaultLocalEulerAngles;
	public Vector3 leftShoulderDefaultLocalEulerAngles;
	public float leftArmDefaultLocalYScale;

	public Hero hero;
	public float timeLastExclaimed;

	public bool canSeeHero;
	public float timeLastSawHero;

	public SpriteRenderer spriteRenderer;

	public OgreBottle lastBottleThrown;
	public float timeLastBottleThrown;

	public AudioSource bottleThrowSound;

	public float attackSpeed;

	public void Init(Hero newHero) {
		name = "Ogre";
		hero = newHero;
		leftArmDefaultLocalYScale = 0.85f;

		// Set initial arm defaults.
		var leftArmScale = leftArm.transform.localScale;
		leftArmScale.y = leftArmDefaultLocalYScale;
		leftArm.transform.localScale = leftArmScale;

		// Starting at minus the delay lets a throw pass the cooldown check from time zero.
		timeLastBottleThrown = -throwDelay;

		// Set initial stats.
		var ogreStats = hero.levelCreator.ogreStats;
		monster.baseDamage = ogreStats.damage;
		// Health scales with the hero count. For example, 100 base health with 2 heroes gives 200.
		monster.maxHealth = ogreStats.health * hero.ui.gameInfo.heroes.Count;
		monster.health = monster.maxHealth;

		// attackSpeed multiplies every throw timing. At 0.5 the 3-second cooldown becomes 1.5
		// seconds, and the arm animations run twice as fast.
		attackSpeed = hero.ui.punisher.finalPunishments.EnemiesAttackTwiceAsFast() ? 0.5f : 1.0f;

		SpawnBottle();
	}

	public void SpawnBottle() {
		// A new pooled bottle is fetched only when none is held. LetGo clears this field, so each
		// throw is followed by a fresh bottle.
		if (bottle == null) {
			bottle = PoolManager.Global.GetOgreBottle();
			bottle.Init(hero);
			bottle.ogre = this;
			bottle.damage = monster.baseDamage;
			bottle.transform.parent = rightArm.transform;
			bottle.transform.rotation = Quaternion.identity;
			bottle.transform.position = bottleSpawnPoint.transform.position;
		}
	}

	public void Update()
	{
		// While stunned, nothing is updated, including the target and patrol state.
		if (monster.monsterIsStunned.isStunned == true)
			return;

		if (spriteRenderer.isVisible) {
			if (hero.ui.gameInfo.heroes.Count > 1)
			{
				Hero nearestVisibleHero = null;
				var sqrDist = 0.0f;

				for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
				{
					var h = hero.ui.gameInfo.heroes[i];
					if (h.isAlive && h.IsInViewFromPosition(transform.position))
					{

						var sd = Vector2.Distance(h.transform.position, transform.position);

						if (sqrDist == 0.0f || sd < sqrDist)
						{
							nearestVisibleHero = h;
							sqrDist = sd;
						}
					}
				}

				if (nearestVisibleHero != null && hero != nearestVisibleHero)
				{
					hero = nearestVisibleHero;
					// The Monster component is retargeted too, so its behaviour follows the same
					// hero.
					monster.hero = hero;
				}
			}

			var heroIsVisible = hero.IsInViewFromPosition(transform.position);

			if (heroIsVisible)
			{
				timeLastSawHero = Time.time;
				if (GetComponent<MonsterIsPatrolling>().enabled)
				{
					GetComponent<MonsterIsPatrolling>().enabled = false;
				}
			}

			if (heroIsVisible && !canSeeHero) {
				// First sight counts only while the held bottle is itself on screen.
				if (bottle != null && bottle.mainSpriteRenderer.isVisible) {
					canSeeHero = true;

					// Stop patrolling.
					CancelInvoke();
					monster.Exclaim();
					GetComponent<MonsterIsPatrolling>().enabled = false;
					GetComponent<MonsterIsPatrolling>().isTurning = false;
					GetComponent<MonsterIsPatrolling>().CancelInvoke();

					GetComponent<MonsterAlwaysFacesHero>().enabled = true;

					// Throw a bottle!
					if (lastBottleThrown == null && Time.time >= timeLastBottleThrown + (throwDelay*attackSpeed)) {
						CancelInvoke();
						Invoke("BeginThrowing", Random.Range(0.5f, 0.7f)*attackSpeed);
						Invoke("EnableOgre", 0.6f*attackSpeed);
						GetComponent<Ogre>().enabled = false;
					}
				}
			} else if (!heroIsVisible && canSeeHero) {
				canSeeHero = false;
				GetComponent<MonsterAlwaysFacesHero>().enabled = false;
			} else if (!GetComponent<MonsterIsPatrolling>().enabled && !heroIsVisible && !canSeeHero &&
				timeLastSawHero > 0.0f && Time.time >= timeLastSawHero + 2.0f &&
				!GetComponent<MonsterIsPatrolling>().isTurning) {
				CancelInvoke();
				GetComponent<MonsterIsPatrolling>().enabled = true;
			} else if (heroIsVisible && canSeeHero && GetComponent<OgreIsHoldingBottle>().enabled &&
				lastBottleThrown == null && Time.time >= timeLastBottleThrown + (throwDelay*attackSpeed)) {
				BeginThrowing();
			}

		} else {
			// When off-screen the ogre disables itself. OnBecameVisible enables it again.
			GetComponent<Ogre>().enabled = false;
		}
	}

	public void BeginThrowing()
	{
		GetComponent<OgreIsHoldingBottle>().enabled = false;
		GetComponent<OgreIsThrowingBottle>().enabled = true;
	}

	/// <summary>
	/// On becoming visible the ogre resets to patrolling with the bottle held, so seeing the hero
	/// must be detected again.
	/// </summary>
	public void OnBecameVisible() {
		if (!enabled) {
			enabled = true;
		}

		canSeeHero = false;
		GetComponent<MonsterAlwaysFacesHero>().enabled = false;

		if (!GetComponent<MonsterIsPatrolling>().enabled) {
			GetComponent<MonsterIsPatrolling>().enabled = true;
		}

		if (!GetComponent<OgreIsHoldingBottle>().enabled) {
			GetComponent<OgreIsHoldingBottle>().enabled = true;
		}
	}

	public void EnableOgre()
	{
		// The scheduled re-enable is skipped if the ogre left the screen meanwhile.
		if (spriteRenderer.isVisible) {
			enabled = true;
		}
	}
}
