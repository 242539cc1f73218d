/*
 * Drives a spinning hazard that slides back and forth between two points and damages or deflects
 * whatever enters its trigger. Init randomizes size, starting angle and leg duration, and Update
 * spins the sprite and eases the position along the current leg. When a leg's timer runs out,
 * Update calls AboutFace to reverse. The collider is switched on only while this object's renderer
 * is visible, after a 0.1 s delay. Trigger enter and stay events both go to
 * ProcessTriggerCollision, where a timestamp kept on each hero or monster limits how often that
 * target is struck.
 */
using UnityEngine;

public class Pinwheel : MonoBehaviour
{
    /// <summary>
    /// Degrees per second added to the sprite's z angle each frame in Update.
    /// </summary>
    public float rotationSpeed;
    public Vector3 positionA;
    public Vector3 positionB;

    /// <summary>
    /// Direction of the current leg: true lerps from positionB to positionA, false the reverse.
    /// AboutFace flips it before each new leg.
    /// </summary>
    public bool movingToA;
    /// <summary>
    /// Timer for the current leg; Update reads both its percentage and its endTime.
    /// </summary>
    public SmoothStepHelper sshPosition;

    /// <summary>
    /// Seconds per leg, set once in Init; with attackSpeed fixed at 1 it lies between 2 and 4.
    /// </summary>
    public float timeBetweenPositions;

    public AudioSource hitSound;

    public MyUI ui;

    public int damage;
    public SpriteRenderer mainSprite;
    public AudioSource aboutFaceSound;

    /// <summary>
    /// Set in Init, then replaced by whichever hero touches the pinwheel, so later sounds and log
    /// entries go through that hero's UI.
    /// </summary>
    public Hero hero;

    public float attackSpeed;

    /// <summary>
    /// Hex colour put in the rich-text color tag around the word Pinwheel in combat log lines.
    /// </summary>
    public static string fontColor = "#bd9574";

    public void Init(Hero newHero)
    {
        this.hero = newHero;
        this.attackSpeed = 1.0f;

        this.ui = this.hero.ui;

        this.aboutFaceSound.pitch = Random.Range(0.9f, 1.1f);

        this.timeBetweenPositions = Random.Range(2.0f, 4.0f) * this.attackSpeed;
        // One random factor is used for both x and y, so the sprite keeps its proportions; z stays
        // 1.
        float s = Random.Range(0.2f, 0.37f);
        this.transform.localScale = new Vector3(s, s, 1.0f);

        Vector3 angles = this.mainSprite.transform.localEulerAngles;
        angles.z = Random.Range(0, 360.0f);
        this.mainSprite.transform.localEulerAngles = angles;

        // The short delay gives visibility time to settle before EnableCollider tests it.
        this.Invoke("EnableCollider", 0.1f);
    }

    public void EnableCollider()
    {
        // Checks the renderer on this object, not mainSprite. If it is hidden, the collider stays
        // off until OnBecameVisible schedules another try.
        if (this.GetComponent<SpriteRenderer>().isVisible)
        {
            this.GetComponent<PolygonCollider2D>().enabled = true;
        }
    }

    public void Update()
    {
        Vector3 angles = this.mainSprite.transform.localEulerAngles;
        angles.z += this.rotationSpeed * Time.deltaTime;
        this.mainSprite.transform.localEulerAngles = angles;

        // SmoothStep eases the leg's linear progress, so the pinwheel slows near both end points.
        float p = Mathf.SmoothStep(0.0f, 1.0f, this.sshPosition.GetPercentage());

        if (this.movingToA)
        {
            this.transform.position = Vector3.Lerp(this.positionB, this.positionA, p);
        }
        else
        {
            this.transform.position = Vector3.Lerp(this.positionA, this.positionB, p);
        }

        // Once the leg's time is up, AboutFace starts the reverse leg from the point just reached.
        if (Time.time >= this.sshPosition.endTime)
        {
            this.AboutFace();
        }
    }

    public void AboutFace()
    {
        this.movingToA = this.movingToA ? false : true;
        // A fresh helper times the new leg with the same duration every time.
        this.sshPosition = SmoothStepHelper.CreateWithDuration(this.timeBetweenPositions);

        // The turn sound plays only while the main sprite is on screen.
        if (this.mainSprite.isVisible)
        {
            this.hero.ui.vm.PlaySoundEffect(this.aboutFaceSound);
        }
    }

    public void OnEnable()
    {
        // Every enable begins a fresh leg, so the pinwheel never resumes on an expired timer; the
        // collider again waits 0.1 s.
        this.AboutFace();
        this.Invoke("EnableCollider", 0.1f);
    }

    public void OnBecameVisible()
    {
        this.Invoke("EnableCollider", 0.1f);
    }

    public void OnBecameInvisible()
    {
        // While the object is off-screen, no trigger events reach ProcessTriggerCollision.
        this.GetComponent<PolygonCollider2D>().enabled = false;
    }

    public void ProcessTriggerCollision(Collider2D coll)
    {
        // No hits register while the full-screen black overlay is active.
        if (this.hero.ui.bigBlackScreenOverlay.gameObject.activeSelf)
        {
            return;
        }

        if (this.GetComponent<SpriteRenderer>().isVisible)
        {
            Vector3 impactPosition = Vector3.zero;
            string pinwheelText = "<color=" + fontColor + ">Pinwheel</color>";

            switch (coll.gameObject.tag)
            {
                case "Hero":
                    this.hero = coll.gameObject.GetComponent<Hero>();

                    // A hero who is travelling by waypoint passes through unharmed.
                    if (this.hero.isWaypointing)
                    {
                        return;
                    }

                    // A timestamp of 0 means this hero was never hit; otherwise at least 1 s ×
                    // attackSpeed must have passed. The timestamp lives on the hero, so every
                    // pinwheel shares the same cooldown for that hero.
                    if (this.hero.timeLastHitByPinwheel == 0.0f
                        || Time.time - this.hero.timeLastHitByPinwheel >= 1.0f * this.attackSpeed)
                    {
                        this.hero.timeLastHitByPinwheel = Time.time;

                        int damageToShow = 0;
                        if (this.hero.isAlive)
                        {
                            // Blocking halves the damage, rounded up: damage 7 becomes ceil(3.5) =
                            // 4.
                            int damageToDeal = this.hero.CanBlockExplosion(this.transform.position) ? Mathf.CeilToInt(this.damage * 0.5f) : this.damage;
                            // The amount logged and shown is what DealDamage returns, not
                            // damageToDeal.
                            damageToShow = this.hero.DealDamage(damageToDeal, ElementType.Physical);

                            this.hero.ui.combatLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor(pinwheelText + " struck you for " + damageToShow + " damage."), this.hero.ui.combatLog.pinwheelTexture);
                        }

                        // Effects spawn halfway between the two centres. Blood, sparks and
                        // knockback happen even for a dead hero, but the log line and floating
                        // text need a living one.
                        impactPosition = (this.transform.position + this.hero.transform.position) * 0.5f;
                        this.hero.ui.prefabMaster.CreateBloodSplat(impactPosition);
                        this.hero.ui.EmitBloodSplashAtPosition(impactPosition);

                        this.PlayHitSound();
                        this.EmitSparks(impactPosition);
                        this.KnockbackObject(this.hero.gameObject);

                        if (this.hero.isAlive)
                        {
                            FloatingText.CreateFloatingText(impactPosition, FloatingText.FormatDamageForText(damageToShow), Color.white, FloatingText.HeroTookDamageFontSize, this.hero);
                        }
                    }
                    break;
                case "Monster":
                    Monster m = coll.gameObject.GetComponent<Monster>();
                    // Monsters keep their own timestamp under the same rule and take double
                    // damage: damage 5 deals 10.
                    if (m.timeLastHitByPinwheel == 0.0f || Time.time - m.timeLastHitByPinwheel >= 1.0f * this.attackSpeed)
                    {
                        m.timeLastHitByPinwheel = Time.time;

                        string monsterName = CombatLog.FormatStringWithColorTag(m.gameObject.name);
                        this.hero.ui.combatLog.AddEntryWithTextures(pinwheelText + " struck " + monsterName + " for " + (this.damage * 2) + " damage.", this.hero.ui.combatLog.pinwheelTexture);

                        m.DealDamage(this.damage * 2, DamageImpactType.Melee, this.gameObject);

                        this.PlayHitSound();

                        impactPosition = (this.transform.position + m.transform.position) * 0.5f;
                        this.EmitSparks(impactPosition);

                        this.KnockbackObject(m.gameObject);

                        FloatingText.CreateFloatingText(impactPosition, FloatingText.FormatDamageForText(this.damage * 2), Color.white, FloatingText.DamageDealtFontSize, this.hero);
                    }
                    break;
                // Grenades take no damage and have no cooldown; they only produce a log line,
                // sound, sparks and knockback.
                case "BaseballGrenade":
                    string grenadeName = CombatLog.FormatStringWithColorTag("Grenade");
                    this.hero.ui.combatLog.AddEntryWithTextures("Your " + grenadeName + " bounced off the " + pinwheelText + "!", this.hero.ui.combatLog.grenadeTexture);

                    this.PlayHitSound();

                    impactPosition = (this.transform.position + coll.transform.position) * 0.5f;
                    this.EmitSparks(impactPosition);

                    this.KnockbackObject(coll.gameObject);
                    break;
                // Rockets explode on contact instead of being knocked back.
                case "RocketLauncherRocket":
                    string rocketName = CombatLog.FormatStringWithColorTag("Rocket Launcher");
                    this.hero.ui.combatLog.AddEntryWithTextures("Your " + rocketName + " hit the " + pinwheelText + "!", this.hero.ui.combatLog.rocketLauncherTexture);

                    this.PlayHitSound();

                    impactPosition = (this.transform.position + coll.transform.position) * 0.5f;
                    this.EmitSparks(impactPosition);

                    coll.gameObject.GetComponent<RocketLauncherRocket>().Explode();
                    break;
            }
        }
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        this.ProcessTriggerCollision(coll);
    }

    /// <summary>
    /// Stay events call the same handler on every physics step. For heroes and monsters, the
    /// timestamp check is what spaces out repeated damage.
    /// </summary>
    public void OnTriggerStay2D(Collider2D coll)
    {
        this.ProcessTriggerCollision(coll);
    }

    public void PlayHitSound()
    {
        // Pitch between 1.0 and 1.2 varies repeated hits.
        this.hitSound.pitch = Random.Range(1.0f, 1.2f);
        this.hero.ui.vm.PlaySoundEffect(this.hitSound);
    }

    public void EmitSparks(Vector3 position)
    {
        // One shared particle system is moved to the impact point, then emits 35 to 45 particles,
        // because the upper bound of the int Random.Range is exclusive.
        this.ui.pinwheelSparks.transform.position = position;
        this.ui.pinwheelSparks.Emit(Random.Range(35, 46));
    }

    public void KnockbackObject(GameObject go)
    {
        // The horizontal push of 150 to 250 points away from the pinwheel. It is negated when the
        // pinwheel is at or right of the target, so a pinwheel at x 3 pushes a target at x 1 to
        // the left. The upward push is 100 to 200, and the target must have a Rigidbody2D.
        float force = Random.Range(150.0f, 250.0f);
        if (this.transform.position.x >= go.transform.position.x)
        {
            force = force * -1.0f;
        }
        float upForce = Random.Range(100.0f, 200.0f);
        go.GetComponent<Rigidbody2D>().AddForce(new Vector2(force, upForce));
    }
}
