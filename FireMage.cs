/*
 * Drives a fire mage that patrols until a hero is in view, then loops through raising its arms,
 * casting a flame ball and lowering them. Update picks the target, toggles patrolling and facing,
 * and starts the loop. The loop then runs through Invoke and the FireMageIsRaisingArms and
 * FireMageIsLoweringArms components, which call back into CastInAMoment and RaiseArmsInAMoment
 * when their animations finish. attackSpeed multiplies every delay, and canSeeHero and
 * timeLastSawHero carry the sight state between frames.
 */
using System;
using UnityEngine;

public class FireMage : MonoBehaviour
{
    [HeaderAttribute("Monster Is Patrolling")]
    public MonsterIsPatrolling monsterIsPatrolling;

    public Monster monster;

    public FireMageFlameBall flameBallPrefab;

    public FireMageIsRaisingArms isRaisingArms;

    public FireMageIsLoweringArms isLoweringArms;

    public GameObject leftShoulder;

    public GameObject rightShoulder;

    /// <summary>
    /// The default and raised shoulder angles are local euler poses. The arm components and
    /// SetArmsAsLowered read them.
    /// </summary>
    public Vector3 rightShoulderDefaultLocalEulers;

    public Vector3 leftShoulderDefaultLocalEulers;

    public Vector3 rightShoulderRaisedLocalEulers;

    public Vector3 leftShoulderRaisedLocalEulers;

    public float timeLastExclaimed;

    public bool canSeeHero;

    public float timeLastSawHero;

    public SpriteRenderer spriteRenderer;

    public Hero hero;

    /// <summary>
    /// Delay multiplier: 1 normally, and 0.5 under the EnemiesAttackTwiceAsFast punishment, which
    /// halves every wait.
    /// </summary>
    public float attackSpeed;

    public static string fontColor = "#f77e35";

    public void Init(Hero newHero)
    {
        this.hero = newHero;
        base.gameObject.name = "Fire Mage";
        MonsterStats fireMageStats = this.hero.levelCreator.fireMageStats;
        this.monster.baseDamage = fireMageStats.damage;
        // Health scales with the hero count. For example, a stats health of 10 with three heroes
        // gives 30.
        this.monster.maxHealth = fireMageStats.health * this.hero.ui.gameInfo.heroes.Count;
        this.monster.health = this.monster.maxHealth;
        this.attackSpeed = 1f;
        if (this.hero.ui.punisher.finalPunishments.EnemiesAttackTwiceAsFast())
        {
            this.attackSpeed = 0.5f;
        }
    }

    public void Update()
    {
        // A stunned mage skips all sight and state logic for the frame.
        if (this.monster.monsterIsStunned.isStunned)
        {
            return;
        }
        // Sight is evaluated only while the sprite is on screen.
        if (this.spriteRenderer.isVisible)
        {
            // With several heroes, the mage retargets to the nearest living hero in view and keeps
            // monster.hero in step with this.hero.
            if (this.hero.ui.gameInfo.heroes.Count > 1)
            {
                Hero closestHero = null;
                float closestDistance = 0f;
                for (int i = 0; i < this.hero.ui.gameInfo.heroes.Count; i++)
                {
                    Hero otherHero = this.hero.ui.gameInfo.heroes[i];
                    if (otherHero.isAlive && otherHero.IsInViewFromPosition(base.transform.position))
                    {
                        float distance = UnityEngine.Vector2.Distance(otherHero.transform.position, base.transform.position);
                        // A closestDistance of 0 means there is no candidate yet, so the first
                        // in-view hero is always taken.
                        if (closestDistance == 0f || distance < closestDistance)
                        {
                            closestHero = otherHero;
                            closestDistance = distance;
                        }
                    }
                }
                // If no hero is in view, the previous target is kept.
                if (closestHero != null && this.hero != closestHero)
                {
                    this.hero = closestHero;
                    this.monster.hero = this.hero;
                }
            }
            bool heroIsInView = this.hero.IsInViewFromPosition(base.transform.position);
            if (heroIsInView)
            {
                this.timeLastSawHero = Time.time;
                if (this.monsterIsPatrolling.enabled)
                {
                    this.monsterIsPatrolling.enabled = false;
                }
            }
            // On the first frame of sight, the mage cancels any pending loop step, exclaims,
            // schedules a raise, stops patrolling and starts facing the hero. The return skips the
            // patrol-resume check for this frame.
            if (heroIsInView && !this.canSeeHero)
            {
                this.canSeeHero = true;
                base.CancelInvoke();
                this.monster.Exclaim();
                this.RaiseArmsInAMoment();
                this.monsterIsPatrolling.enabled = false;
                this.monsterIsPatrolling.isTurning = false;
                this.monsterIsPatrolling.CancelInvoke();
                base.GetComponent<MonsterAlwaysFacesHero>().enabled = true;
                return;
            }
            // When sight is lost, the mage only stops facing the hero. An already scheduled raise
            // still fires, and BeginRaisingArms reschedules itself while the ray is blocked.
            if (!heroIsInView && this.canSeeHero)
            {
                this.canSeeHero = false;
                base.GetComponent<MonsterAlwaysFacesHero>().enabled = false;
                return;
            }
            // Patrol resumes only after sight has been lost for 2 × attackSpeed seconds (2 s
            // normally, 1 s when faster), and not mid-turn. The check timeLastSawHero > 0 excludes
            // a mage that has never seen a hero.
            if (!this.monsterIsPatrolling.enabled && !heroIsInView && !this.canSeeHero && this.timeLastSawHero > 0f && Time.time >= this.timeLastSawHero + 2f * attackSpeed && !this.monsterIsPatrolling.isTurning)
            {
                base.CancelInvoke();
                this.BeginLoweringArms();
                this.monsterIsPatrolling.enabled = true;
            }
        }
    }

    /// <summary>
    /// Raises the arms only if a ray reaches a hero that is not stealthed; otherwise it retries
    /// after another random delay.
    /// </summary>
    public void BeginRaisingArms()
    {
        if (base.gameObject.activeSelf && this.spriteRenderer.isVisible)
        {
            // Casts a ray from the mage toward the hero against a fixed layer mask. The first hit
            // must carry the "Hero" tag.
            RaycastHit2D raycastHit2D = Physics2D.Raycast(base.transform.position, (this.hero.transform.position - base.transform.position).normalized, float.PositiveInfinity, 8193);
            if (raycastHit2D && raycastHit2D.transform.gameObject.tag == "Hero" && !this.hero.isStealthed)
            {
                if (!this.isRaisingArms.enabled)
                {
                    this.isRaisingArms.RaiseArms();
                    this.isRaisingArms.enabled = true;
                    // Disabling this component pauses its Update during the raise, and Unity calls
                    // OnDisable below as a result.
                    base.enabled = false;
                    return;
                }
            }
            else
            {
                this.RaiseArmsInAMoment();
            }
        }
    }

    public void BeginLoweringArms()
    {
        if (base.gameObject.activeSelf)
        {
            this.isLoweringArms.LowerArms();
            this.isLoweringArms.enabled = true;
            base.enabled = true;
        }
    }

    /// <summary>
    /// Aims both shoulders at the hero, setting their y angle to 90 when the mage is mirrored. It
    /// then fires a flame ball whose carrot is placed at the hero's position at cast time, so the
    /// ball flies to that spot rather than tracking the hero.
    /// </summary>
    public void CastFlameBall()
    {
        this.monsterIsPatrolling.CancelInvoke();
        if (base.gameObject.activeSelf && base.gameObject.activeInHierarchy)
        {
            this.leftShoulder.transform.LookAt(this.hero.transform.position);
            this.rightShoulder.transform.LookAt(this.hero.transform.position);
            if (base.transform.localScale.x < 0f)
            {
                Vector3 leftShoulderEulers = this.leftShoulder.transform.localEulerAngles;
                leftShoulderEulers.y = 90f;
                this.leftShoulder.transform.localEulerAngles = leftShoulderEulers;
                Vector3 rightShoulderEulers = this.rightShoulder.transform.localEulerAngles;
                rightShoulderEulers.y = 90f;
                this.rightShoulder.transform.localEulerAngles = rightShoulderEulers;
            }
            FireMageFlameBall flameBall = ((GameObject)UnityEngine.Object.Instantiate(this.flameBallPrefab.gameObject, base.transform.position, Quaternion.identity)).GetComponent<FireMageFlameBall>();
            flameBall.damage = this.monster.baseDamage;
            flameBall.carrot.transform.position = this.hero.transform.position;
            flameBall.Init(this.hero);
        }
        // Lowering is scheduled whether or not a ball was cast: 0.35 s normally, 0.175 s when
        // faster.
        base.Invoke("BeginLoweringArms", 0.35f * attackSpeed);
    }

    public void CastInAMoment()
    {
        base.Invoke("CastFlameBall", 0.2f * attackSpeed);
    }

    public void RaiseArmsInAMoment()
    {
        // The delay is random between 0.35 and 0.8 s, scaled by attackSpeed.
        base.Invoke("BeginRaisingArms", UnityEngine.Random.Range(0.35f, 0.8f) * attackSpeed);
    }

    /// <summary>
    /// Clears pending invokes and resets the shoulders to their defaults, then sets enabled back to
    /// true.
    /// </summary>
    public void OnDisable()
    {
        base.CancelInvoke();
        this.SetArmsAsLowered();
        base.enabled = true;
    }

    public void SetArmsAsLowered()
    {
        this.rightShoulder.transform.localEulerAngles = this.rightShoulderDefaultLocalEulers;
        this.leftShoulder.transform.localEulerAngles = this.leftShoulderDefaultLocalEulers;
    }
}
