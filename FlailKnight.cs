/*
 * Drives a flail-wielding monster. It picks which hero to track, raises its arm and starts the
 * flail spinner when that hero is in view, and hands control between patrolling and facing the
 * hero. Init must run before Update, because it sets the hero, scales the stats by player count
 * and works out the arm's raised rotation. The spinner component does the spin and lunge itself;
 * this class only calls StartSpinning and reads its state.
 */
using UnityEngine;

public class FlailKnight : MonoBehaviour 
{
	public Monster monster;
	public Hero hero;

	public float timeLastExclaimed;
	public bool canSeeHero;
	public float timeLastSawHero;

	public SpriteRenderer spriteRenderer;

	public float attackSpeed;
	public FlailKnightBallSpinner spinner;

	public GameObject leftArm;
	public Quaternion leftArmOrigQ;
	public Quaternion leftArmUpQ;

	public static string fontColor = "#c47b55";

	public GameObject stick;

	public float airDuration;
	public AudioSource jumpSound;

	public void Awake()
	{
		// The ball and every chain link start collapsed at local x 0, which is the spinner's
		// retracted IdleIn pose.
		Vector3 ballPos = spinner.ball.transform.localPosition;
		ballPos.x = 0;
		spinner.ball.transform.localPosition = ballPos;
		foreach(GameObject link in spinner.links)
		{
			Vector3 linkPos = link.transform.localPosition;
			linkPos.x = 0;
			link.transform.localPosition = linkPos;
		}
	}

	public void Start()
	{
		// A serialized zero would mean no attack speed, so it defaults to 1 until Init sets the
		// real value.
		if(attackSpeed == 0)
		{
			attackSpeed = 1;
		}
	}

	public void Init(Hero newHero)
	{
		gameObject.name = "Flail Knight";
		hero = newHero;
		MonsterStats monsterStats = hero.levelCreator.flailKnightStats;
		monster.baseDamage = monsterStats.damage;
		// Health scales with the number of heroes: for example, 40 base health with 2 heroes gives
		// 80.
		monster.maxHealth = monsterStats.health * hero.ui.gameInfo.heroes.Count;
		monster.health = monster.maxHealth;

		leftArmOrigQ = leftArm.transform.localRotation;
		// The raised arm rotation is captured by setting z to 153.6152 degrees, reading it back,
		// and then restoring the original pose.
		Vector3 euler = leftArm.transform.localEulerAngles;
		euler.z = 153.6152f;
		leftArm.transform.localEulerAngles = euler;
		leftArmUpQ = leftArm.transform.localRotation;
		leftArm.transform.localRotation = leftArmOrigQ;
		attackSpeed = hero.ui.punisher.finalPunishments.EnemiesAttackTwiceAsFast() ? 0.5f : 1;
	}

   
	public void Update()
	{
		// A stunned knight skips all targeting and state changes for the frame.
		if(monster.monsterIsStunned.isStunned)
		{
			return;
		}
		if(spriteRenderer.isVisible)
		{

		    if(hero.ui.gameInfo.heroes.Count > 1)
		    {
				Hero newTarget = null;
		        // A closest distance of 0 means no candidate has been found yet.
		        float closestDistance = 0;
		        for(int i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
				{
					Hero heroi = hero.ui.gameInfo.heroes[i]; 
		            if(heroi.isAlive && heroi.IsInViewFromPosition(transform.position))
		            {
		                float distance = Vector2.Distance(heroi.transform.position, transform.position);
		                if(closestDistance == 0 || distance < closestDistance)
		                {
		                    newTarget = heroi;
		                    closestDistance = distance;
		                }
		            }
				}
		        if(newTarget != null && hero != newTarget)
		        {
		            hero = newTarget;
		            monster.hero = hero;
		        }
		    }

			bool canSeeHeroNow = hero.IsInViewFromPosition(transform.position);
			
			if(canSeeHeroNow)
			{
				timeLastSawHero = Time.time;
				if(GetComponent<MonsterIsPatrolling>().enabled)
				{
					GetComponent<MonsterIsPatrolling>().enabled = false;
				}
				// The call is repeated every frame the hero is seen, but StartSpinning only acts
				// when the spinner is in IdleIn.
				spinner.StartSpinning();
				leftArm.transform.localRotation = leftArmUpQ;
			}
			else if(spinner.state == FlailKnightBallSpinnerState.IdleIn)
			{
				leftArm.transform.localRotation = leftArmOrigQ;
			}

			// The knight exclaims only on the frame it gains sight. That same frame it stops
			// patrolling, cancels any pending patrol turn and starts facing the hero.
			if(canSeeHeroNow && !canSeeHero)
			{
				canSeeHero = true;
				monster.Exclaim();
				GetComponent<MonsterIsPatrolling>().enabled = false;
				GetComponent<MonsterIsPatrolling>().isTurning = false;
                GetComponent<MonsterIsPatrolling>().CancelInvoke();
				GetComponent<MonsterAlwaysFacesHero>().enabled = true;

			}
			else if(!canSeeHeroNow && canSeeHero)
			{
				canSeeHero = false;
				GetComponent<MonsterAlwaysFacesHero>().enabled = false;

			}
			else if(!GetComponent<MonsterIsPatrolling>().enabled && !canSeeHeroNow && !canSeeHero && timeLastSawHero > 0 && Time.time >= timeLastSawHero + 2 && !GetComponent<MonsterIsPatrolling>().isTurning  && spinner.state == FlailKnightBallSpinnerState.IdleIn)
			{
				GetComponent<MonsterIsPatrolling>().enabled = true;
			}
		}
		else
		{
		}
	}
}
