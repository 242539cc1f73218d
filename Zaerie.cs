/*
 * Drives a flying buzzsaw monster. While the monster is on screen, Update pushes its rigidbody
 * toward the hero's last seen position, spins the saw and aims the arm at the hero. With several
 * heroes it retargets to the nearest living hero in view and passes that hero to the monster and
 * the saw. Going off screen makes the body kinematic and stops Update. After death, a collision or
 * the countdown triggers one explosion that pushes and damages nearby bodies, and then the monster
 * is slain.
 */
using UnityEngine;

public class Zaerie : MonoBehaviour
{
    public Monster monster;
    public ZaerieHandSaw handSaw;
    public float handSawSpinSpeed;
    public GameObject rightArm;
    public GameObject bodyContainer;
    public SpriteRenderer bodyContainerSpriteRenderer;
    public Hero hero;
    public float forceSpeed;
    public ObjectIsFlipping flip;
    public float lastTimeHitHero;
    public AudioSource bounceSound;
    public ParticleSystem flame;
    public AudioSource deathSound;
    public GameObject explosionPrefab;
    public ParticleSystem healthSmoke;
    public bool isDead;
    public bool hasMoved;
    public Vector3 heroLastKnownPosition;
    public bool canSeeHero;
    public static string fontColor = "#9198aa";
    public Rigidbody2D thisRigidbody2D;

    public void Init(Hero newHero)
    {
        // Starts two seconds in the past, so the saw's 0.85 second hit cooldown cannot block the
        // first hit.
        lastTimeHitHero = -2f;
        gameObject.name = "Zaerie";
        forceSpeed = Random.Range(125f, 175f);
        hero = newHero;
        handSaw.hero = hero;
        MonsterStats stats = hero.levelCreator.zaerieStats;
        monster.baseDamage = stats.damage;
        // Health scales with hero count; for example, 40 base health with two heroes gives 80.
        monster.maxHealth = stats.health * hero.ui.gameInfo.heroes.Count;
        monster.health = monster.maxHealth;
        thisRigidbody2D.inertia = 0.07f;
        gameObject.SetActive(true);
    }
    public void OnBecameVisible()
    {
        thisRigidbody2D.isKinematic = false;
        canSeeHero = false;
        // Turning off the facing component leaves the arm aiming to this script while it is
        // visible. ZaerieHandSaw turns both back on when the saw becomes visible while this script
        // is off.
        GetComponent<MonsterAlwaysFacesHero>().enabled = false;
        this.enabled = true;
    }

    public void OnBecameInvisible()
    {
        thisRigidbody2D.isKinematic = true;
        this.enabled = false;
    }

    public void Update()
    {
        if (monster.monsterIsStunned.isStunned)
        {
            return;
        }
        handSaw.transform.Rotate(new Vector3(0f, 0f, handSawSpinSpeed * Time.deltaTime));
        if (monster.isAlive)
        {
            // Rights the body back toward no rotation at up to 200 degrees a second.
            transform.rotation = Quaternion.RotateTowards(transform.rotation, Quaternion.identity, 200f * Time.deltaTime);

            // Super simple support for multiple heroes
            if (hero.ui.gameInfo.heroes.Count > 1)
            {
                Hero targetHero = null;
                // Zero means no candidate yet, so the first visible living hero is always taken.
                float closestDistance = 0f;
                foreach (Hero h in hero.ui.gameInfo.heroes)
                {
                    if (h.isAlive && h.IsInViewFromPosition(transform.position))
                    {
                        float distance = Vector2.Distance(h.transform.position, transform.position);
                        if (closestDistance == 0 || distance < closestDistance)
                        {
                            targetHero = h;
                            closestDistance = distance;
                        }
                    }
                }
                // Keeps the current hero when no other hero is visible.
                if (targetHero != null && hero != targetHero)
                {
                    hero = targetHero;
                    monster.hero = hero;
                    handSaw.hero = hero;
                }
            }

            bool heroIsInView = hero.IsInViewFromPosition(transform.position);

            if (heroIsInView)
            {
                // Aiming waits until any flip is at least half done.
                if (!flip.enabled || flip.ssh.GetPercentage() >= 0.5f)
                {
                    rightArm.transform.LookAt(hero.transform.position);

                    if (transform.localScale.x >= 0)
                    {
                        // Turns the 3D LookAt result into a single z rotation; the mirrored case
                        // adds 180 degrees.
                        rightArm.transform.localEulerAngles = new Vector3(0, 0, (rightArm.transform.localEulerAngles.x - rightArm.transform.localEulerAngles.y) * -1);
                    }
                    else
                    {
                        rightArm.transform.localEulerAngles = new Vector3(0f, 0f, rightArm.transform.localEulerAngles.y - rightArm.transform.localEulerAngles.x + 180f);
                    }
                }
            }
            float _f = forceSpeed;
            if (monster.iciclesAreActive)
            {
                // Icicles halve the push; for example, 150 becomes 75.
                _f = forceSpeed * 0.5f;
            }

            if (heroIsInView)
            {
                heroLastKnownPosition = hero.transform.position;
                hasMoved = true;
                if (!canSeeHero)
                {
                    canSeeHero = true;
                    // Exclaims only when the hero changes from unseen to seen.
                    monster.Exclaim();
                }
            }
            else if (!hasMoved)
            {
                hasMoved = true;
                // Before the hero is ever seen, a random point within one unit in x and y gives
                // the body a single drift target.
                heroLastKnownPosition = transform.position + new Vector3(Random.Range(-1f,1f), Random.Range(-1f, 1f), 0f);
            }
            if (!heroIsInView && canSeeHero)
            {
                canSeeHero = false;
            }

            // The force toward the target is scaled by frame time. While the hero is hidden, the
            // body keeps heading for where it last saw them.
            thisRigidbody2D.AddForce((heroLastKnownPosition - transform.position).normalized * _f * Time.deltaTime);

        }
    }
    public void OnCollisionEnter2D(Collision2D coll)
    {
        if (monster.isAlive)
        {
            if (bodyContainerSpriteRenderer.isVisible)
            {
                if (hero == null)
                {
                    hero = Hero.GetHero();
                }
                hero.ui.vm.PlaySoundEffect(bounceSound);
            }
        }
        else
        {
            // A dead body that hits anything explodes at once instead of waiting for the
            // countdown.
            Explode();
        }
    }
    public void BeginExplosionCountdown()
    {
        Invoke("Explode", Random.Range(3f, 4f));
    }
    public void Explode()
    {
        if (!isDead)
        {
            isDead = true;
            // The isDead guard and CancelInvoke together make sure collisions and the pending
            // countdown explode only once.
            CancelInvoke();
            Collider2D[] cols = Physics2D.OverlapCircleAll(transform.position, 1f, 5382912);
            // Burning monsters pass explodesOnContact as true.
            bool explodesOnContact = monster.onFire ? true : false;
            PrefabMaster.PushRigidbodiesFromExplosion(cols, gameObject, monster.baseDamage, hero, false, monster.iciclesAreActive, explodesOnContact);
            monster.Slay(DamageImpactType.Explosion);
        }
    }
}
