/*
 * An archer enemy that patrols until a hero comes into view, then aims at that hero and fires
 * arrows on a self-repeating timer chain. Update watches for changes in sight; when the hero is
 * first seen it schedules PullBackArrow and LaunchArrow with Invoke, and each LaunchArrow call
 * schedules both again, so the chain keeps running until CancelInvoke. Before each pull-back or
 * launch, KnockBackHeroIfNeeded pushes away a hero pressed against the archer and delays that
 * step. Aiming and drawing the bow are handled by separate components that this class switches on
 * and off, and LateUpdate re-poses the arms after animation.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using DarkTonic.MasterAudio;

public class Archer : MonoBehaviour
{
    public GameObject bow;
    public Hero hero;
    public GameObject leftShoulder;
    public GameObject arrowPrefab;
    public GameObject fakeArrow;
    public GameObject rightShoulder;
    public GameObject rightArm;
    public GameObject rightArmCarrot;
    public AudioSource takingDamageAudioSource;
    public GameObject arrowTip;

    /// <summary>
    /// Sight state as of the last Update, so Update acts only when the hero enters or leaves view,
    /// not on every frame of sight.
    /// </summary>
    public bool canSeeHero;
    /// <summary>
    /// Time.time of the last frame the target hero was in view; zero means never seen, which stops
    /// the resume-patrol branch in Update from firing.
    /// </summary>
    public float timeLastSawHero;

    public CircleCollider2D heroBodyCheck;
    public AudioSource smackSound;
    /// <summary>
    /// Multiplier on every Invoke delay below: 0.5 halves each wait, so a smaller value means
    /// faster attacks.
    /// </summary>
    public float attackSpeed;

    public Monster monster;
    public MonsterAlwaysFacesHero monsterAlwaysFacesHero;

    [Header("Other Components")]
    public MonsterIsPatrolling monsterIsPatrolling;

    /// <summary>
    /// Rich-text colour for the word Archer in combat log lines; ArcherArrow uses it too.
    /// </summary>
    public static string fontColor = "#c6dea2";

    /// <summary>
    /// ArcherArrow puts the archer back on this list when its arrow resolves a hit; becoming
    /// visible takes it off again.
    /// </summary>
    public void RemoveFromCurrentRoomHiddenArchersList()
    {
        LevelCreator.Global.CurrentRoom.hiddenArchers.Remove(this);
    }

    /// <summary>
    /// Returns the archer to its patrol state whenever it comes on screen: it clears the sight flag
    /// so the next sighting is treated as new, and stops facing the hero.
    /// </summary>
    public void OnBecameVisible()
    {
        RemoveFromCurrentRoomHiddenArchersList();

        ResetArmPositions();

        if (!enabled)
        {
            enabled = true;
        }

        this.canSeeHero = false;

        GetComponent<MonsterAlwaysFacesHero>().enabled = false;

        // Begin Patrolling if not patrolling already.
        if (!monsterIsPatrolling.enabled)
        {
            monsterIsPatrolling.enabled = true;
        }
    }

    /// <summary>
    /// CancelInvoke drops any pending PullBackArrow, LaunchArrow or ReloadFakeArrow, so the firing
    /// chain stops while disabled; it restarts only when Update next sees the hero while canSeeHero
    /// is false.
    /// </summary>
    public void OnDisable()
    {
        canSeeHero = false;
        ResetArmPositions();
        CancelInvoke();
    }

    public void Start()
    {
        // A zero multiplier would make every scheduled attack step fire at once.
        if (this.attackSpeed == 0)
        {
            this.attackSpeed = 1.0f;
        }
    }

    public void Init(Hero newHero)
    {
        hero = newHero;
        this.canSeeHero = false;
        ResetArmPositions();
        this.name = "Archer";

        MonsterStats stats = hero.levelCreator.archerStats;
        monster.baseDamage = stats.damage;
        // Health scales with player count: 10 base health and 2 heroes give 20 max health.
        monster.maxHealth = stats.health * hero.ui.gameInfo.heroes.Count;
        monster.health = monster.maxHealth;

        attackSpeed = hero.ui.punisher.finalPunishments.EnemiesAttackTwiceAsFast() ? 0.5f : 1.0f;
    }

    // Call this after an animation might have messed with it.
    public void ResetArmPositions()
    {
        // Resting pose: left shoulder at -45 degrees on z and right shoulder at 0.
        Vector3 currentRotation = leftShoulder.transform.localEulerAngles;
        currentRotation.z = -45;
        leftShoulder.transform.localEulerAngles = currentRotation;

        Vector3 currentRotationB = rightShoulder.transform.localEulerAngles;
        currentRotationB.z = 0;
        rightShoulder.transform.localEulerAngles = currentRotationB;
    }

    // Update is called once per frame
    public void Update()
    {
        if (monster.monsterIsStunned.isStunned)
        {
            return;
        }

        // IF MULTIPLAYER, THEN TARGET THE HERO CLOSEST TO THE ARCHER.
        if (hero.ui.gameInfo.heroes.Count > 1)
        {
            // A distance of 0 means no candidate yet; each living hero in view replaces the
            // current pick if it is closer.
            Hero heroClosestToArcher = null;
            float distanceBetween = 0;

            for (int i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
            {
                Hero playerCharacter = hero.ui.gameInfo.heroes[i];

                if (playerCharacter.isAlive == false)
                {
                    continue;
                }

                if (playerCharacter.IsInViewFromPosition(transform.position))
                {
                    float distanceToHero = Vector2.Distance(playerCharacter.transform.position, transform.position);

                    if ((distanceBetween == 0) || distanceToHero < distanceBetween)
                    {
                        heroClosestToArcher = playerCharacter;
                        distanceBetween = distanceToHero;
                    }
                }
            }

            // The target changes only when some living hero is in view; otherwise the previous
            // target is kept. monster.hero is updated as well so both scripts target the same
            // hero.
            if ((heroClosestToArcher != null) && (hero != heroClosestToArcher))
            {
                this.hero = heroClosestToArcher;
                monster.hero = hero;
            }
        }

        bool heroIsInViewFromPosition = hero.IsInViewFromPosition(transform.position);

        if (heroIsInViewFromPosition)
        {
            timeLastSawHero = Time.time;
            if (monsterIsPatrolling.enabled)
            {
                monsterIsPatrolling.enabled = false;
            }
        }

        // Hero just came into view. CancelInvoke clears any leftover chain so two chains never run
        // at once. With attackSpeed 1 the bow is drawn at 1.0 s and the shot comes between 1.25
        // and 1.75 s.
        if (heroIsInViewFromPosition && !canSeeHero)
        {
            this.canSeeHero = true;

            CancelInvoke();
            monster.Exclaim();
            fakeArrow.GetComponent<ArcherArrowFake>().BeginReloading();
            Invoke("PullBackArrow", 1.0f * attackSpeed);
            Invoke("LaunchArrow", Random.Range(1.25f, 1.75f) * attackSpeed);

            // Stop Patrolling, Start Aiming
            monsterIsPatrolling.enabled = false;
            monsterIsPatrolling.isTurning = false;
            monsterIsPatrolling.CancelInvoke();

            GetComponent<MonsterAlwaysFacesHero>().enabled = true;
            GetComponent<ArcherIsAimingAtHero>().enabled = true;
        }
        else if (!heroIsInViewFromPosition && canSeeHero)
        {
            this.canSeeHero = false;

            GetComponent<MonsterAlwaysFacesHero>().enabled = false;
            GetComponent<ArcherIsAimingAtHero>().enabled = false;
        }
        else if ((!monsterIsPatrolling.enabled) && (!heroIsInViewFromPosition) && (!canSeeHero) && (timeLastSawHero > 0) && (Time.time >= (timeLastSawHero + 2)) && (!GetComponent<MonsterAlwaysFacesHero>().enabled) && (!monsterIsPatrolling.isTurning))
        {
            monsterIsPatrolling.enabled = true;
            ResetArmPositions();
        }
    }

    /// <summary>
    /// Runs after animation has been applied each frame, so this pose overrides the animator: the
    /// right shoulder points at rightArmCarrot and the arm's y rotation is pinned at 270.
    /// </summary>
    public void LateUpdate()
    {
        if (monster.monsterIsStunned.isStunned)
        {
            return;
        }

        // Position Body
        rightShoulder.transform.LookAt(rightArmCarrot.transform);

        Vector3 newRightArmRotation = rightArm.transform.localEulerAngles;

        newRightArmRotation.y = 270f;

        rightArm.transform.localEulerAngles = newRightArmRotation;

        // Negative x scale means the archer is mirrored, so the y rotation from LookAt is flipped
        // to match.
        if (transform.localScale.x < 0)
        {
            Vector3 currentRotation = rightShoulder.transform.localEulerAngles;
            currentRotation.y *= -1;
            rightShoulder.transform.localEulerAngles = currentRotation;
        }

        // While patrolling, the resting pose replaces the LookAt result above.
        if (monsterIsPatrolling.enabled)
        {
            ResetArmPositions();
        }
    }

    /// <summary>
    /// Scheduled 1 × attackSpeed after each shot; it regrows the hidden fake arrow on the bow.
    /// </summary>
    public void ReloadFakeArrow()
    {
        KnockBackHeroIfNeeded();
        fakeArrow.GetComponent<ArcherArrowFake>().BeginReloading();
    }

    public void LaunchArrow()
    {
        // If a hero is pressed against the archer, the hero is pushed away and the shot is retried
        // in 0.4–0.6 × attackSpeed without firing. If the archer is disabled or inactive, nothing
        // is rescheduled and the chain ends.
        bool knockedBackHero = KnockBackHeroIfNeeded();
        if (knockedBackHero)
        {
            Invoke("LaunchArrow", Random.Range(0.4f, 0.6f) * attackSpeed);
        }
        else if (enabled && gameObject.activeSelf)
        {
            if (canSeeHero)
            {
                // See if anything blocks the shot first.
                Vector2 pointA = new Vector2(arrowTip.transform.position.x, arrowTip.transform.position.y);
                Vector2 pointB = new Vector2(hero.transform.position.x, hero.transform.position.y);

                // Linecast from the arrow tip to the hero against the Default layer and layer 8;
                // any hit counts as a blocked line, so no arrow is fired and both steps are
                // rescheduled.
                RaycastHit2D canSeeHeroCheck = Physics2D.Linecast(pointA, pointB, (1 << LayerMask.NameToLayer("Default") | 1 << 8));

                if (canSeeHeroCheck)
                {
                    Invoke("PullBackArrow", 1.0f * attackSpeed);
                    Invoke("LaunchArrow", Random.Range(1.75f, 2.25f) * attackSpeed);
                }
                else
                {
                    // The fake arrow hides while the real one flies; the real arrow spawns at the
                    // bow with the fake arrow's rotation.
                    fakeArrow.SetActive(false);
                    Invoke("ReloadFakeArrow", 1.0f * attackSpeed);

                    GameObject newArrow = Instantiate(arrowPrefab, bow.transform.position, fakeArrow.transform.rotation);

                    ArcherArrow archerArrow = newArrow.GetComponent<ArcherArrow>();

                    // The y rotation is zeroed, and z is negated when the archer is mirrored, so
                    // the arrow's carrot, and with it the launch direction in Init, points the way
                    // the archer faces.
                    Vector3 currentRotation = archerArrow.transform.localEulerAngles;
                    currentRotation.y = 0;
                    archerArrow.transform.localEulerAngles = currentRotation;

                    if (transform.localScale.x < 0)
                    {
                        Vector3 currentRotation2 = archerArrow.transform.localEulerAngles;
                        currentRotation2.z *= -1;
                        archerArrow.transform.localEulerAngles = currentRotation2;
                    }

                    // Damage is set before Init, which launches the arrow.
                    archerArrow.damage = this.monster.baseDamage;
                    archerArrow.Init(this.hero, this);
                    Invoke("PullBackArrow", 1.0f * attackSpeed);
                    Invoke("LaunchArrow", Random.Range(1.75f, 2.25f) * attackSpeed);
                }
            }
            else
            {
                Invoke("PullBackArrow", 1.0f * attackSpeed);
                Invoke("LaunchArrow", Random.Range(1.75f, 2.25f) * attackSpeed);
            }
        }
    }

    /// <summary>
    /// Draws the bow only while ArcherIsAimingAtHero is enabled, which Update keeps true only while
    /// the hero is in sight.
    /// </summary>
    public void PullBackArrow()
    {
        bool knockedBackHero = KnockBackHeroIfNeeded();
        if (knockedBackHero)
        {
            Invoke("PullBackArrow", Random.Range(0.4f, 0.6f) * attackSpeed);
        }
        else if (GetComponent<ArcherIsAimingAtHero>().enabled && gameObject.activeSelf)
        {
            GetComponent<ArcherIsPullingBack>().enabled = true;
        }
    }

    public bool KnockBackHeroIfNeeded()
    {
        // Checks for any collider on layer 13 inside heroBodyCheck's circle, and reads a Hero
        // component from the first one found.
        Collider2D isHero = Physics2D.OverlapCircle(heroBodyCheck.transform.position, heroBodyCheck.radius, 1 << 13);

        if (isHero != null)
        {
            // This local shadows the hero field: the push and effects go to the overlapped hero,
            // while the combat log below comes from the field.
            var hero = isHero.gameObject.GetComponent<Hero>();

            // Sideways push of 300–350, negated when the archer is mirrored, plus an upward push
            // of 225–275.
            float moveThrust = Random.Range(300f, 350f);

            if (transform.localScale.x < 0)
            {
                moveThrust *= -1;
            }

            // Sparks appear at the midpoint between the hero and the archer.
            hero.ui.archerKnockbackSparks.transform.position = (hero.transform.position + transform.position) * 0.5f;
            hero.ui.archerKnockbackSparks.Emit(60);
            hero.GetComponent<Rigidbody2D>().AddForce(new Vector2(moveThrust, Random.Range(225f, 275f)));
            hero.ui.vm.PlaySoundEffect(smackSound);

            CombatLog combatLog = this.hero.ui.combatLog;

            hero.ShakeScreen();

            hero.vibrator.AddVibration(0.5f, 0.15f);

            // Log what happened.
            string textForCombatLog = "<color=" + fontColor + ">Archer</color> knocked you away!";

            // Do not add archer knockback messages to the combat log too many times in a row.
            if (combatLog.GetLastEntry() != textForCombatLog)
            {
                combatLog.AddEntryWithTextures(textForCombatLog, combatLog.archerTexture, combatLog.rightArrowTexture, combatLog.heroTextureLeft);
            }

            return true;
        }

        return false;
    }
}
