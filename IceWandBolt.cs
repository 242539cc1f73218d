/*
 * Homing projectile that chases one creature or boss body each frame, and on arrival deals its
 * damage, writes a combat log line and explodes. Update drives both the movement and the hit.
 * Every ending goes through Explode, including a target that has vanished. Explode leaves the
 * trail particles behind briefly and destroys the bolt.
 */
using UnityEngine;
using UnityEngine.UI;

public class IceWandBolt : MonoBehaviour
{
    public Creature targetCreature;
    public BossBody targetBossBody;
    public float movementSpeed;
    public Hero hero;
    public float distanceThreshold;
    public AudioClip explosionClip;
    public int damage;
    public bool damageIsCrit;
    public ParticleSystem particleTrail;

    [Header("Double Damage")]
    public GameObject doubleDamageEffect;
    public GameObject fireEffect;

    // Update is called once per frame
    public void Update()
    {
        // Unity treats destroyed objects as null, so a target killed by something else before
        // arrival makes the bolt burst in place.
        if (targetCreature == null && targetBossBody == null)
        {
            Explode();
            return;
        }

        Vector3 targetPosition;

        // A creature target wins when both are set; the boss body is used only when no creature is
        // assigned.
        if (targetCreature == null)
        {
            targetPosition = targetBossBody.transform.position;
        } else
        {
            targetPosition = targetCreature.transform.position;
        }

        // MoveTowards never overshoots: at speed 10 and a 0.02 s frame the bolt moves at most 0.2
        // units.
        transform.position = Vector3.MoveTowards(transform.position, targetPosition, movementSpeed * Time.deltaTime);

        if (Vector3.Distance(transform.position, targetPosition) <= distanceThreshold)
        {
            string enemyName = null;

            if (targetCreature != null)
            {
                Monster monster = targetCreature.GetComponent<Monster>();

                // Health is read before DealDamage, so the number appears whenever the monster was
                // still alive as the bolt landed.
                if (monster.health > 0)
                {
                    Vector3 floatingTextPoint = monster.floatingTextSpawnPoint != null ? monster.floatingTextSpawnPoint.transform.position : monster.transform.position;
                    // Crits are drawn 1.25 times larger, cast to int: a base size of 40 gives 50.
                    FloatingText.CreateFloatingText(floatingTextPoint, FloatingText.FormatDamageForText(damage), Color.white, damageIsCrit ? (int)(FloatingText.DamageDealtFontSize * 1.25f) : (int)FloatingText.DamageDealtFontSize, hero);
                }

                targetCreature.GetComponent<Rigidbody2D>().mass = 1.5f;

                if (targetCreature.GetComponent<Zaerie>() != null)
                {
                    targetCreature.GetComponent<Rigidbody2D>().gravityScale = 0.02f;
                }

                hero.stats.damageDealt += damage;

                monster.DealDamage(damage, DamageImpactType.Melee, gameObject, damageIsCrit, hero);

                // While the fire effect object on the bolt is active, the hit also adds a fire
                // damage-over-time using the same damage value.
                if (fireEffect.activeSelf)
                {
                    monster.ApplyFireDot(damage, hero);
                }

                hero.passives.GiveHealthOnHit();
                // Both range bounds are 115, so the upward push is the same on every hit, applied
                // after the mass was set to 1.5 above.
                targetCreature.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, UnityEngine.Random.Range(115f, 115f)));
                monster.ActivateIcicles();
                enemyName = CombatLog.FormatStringWithColorTag(targetCreature.gameObject.name);
                hero.ui.combatLog.AddEntryWithTextures("Your <color=" + IceWand.fontColor + ">Ice Wand</color> chilled " + enemyName + " for " + damage + " damage.", hero.ui.combatLog.iceWandTexture, null, null);

                Explode();
            } else if (targetBossBody != null)
            {
                hero.stats.damageDealt += damage;

                // Boss hits pass the bolt's current position as the impact point.
                targetBossBody.DealDamageAndStuff(damage, transform.position, true, damageIsCrit);

                hero.passives.GiveHealthOnHit();
                enemyName = CombatLog.FormatStringWithColorTag(targetBossBody.boss.gameObject.name);
                hero.ui.combatLog.AddEntryWithTextures("Your <color=" + IceWand.fontColor + ">Ice Wand</color> chilled " + enemyName + " for " + damage + " damage.", hero.ui.combatLog.iceWandTexture, null, null);

                Explode();
            }
        }
    }

    public void Explode()
    {
        // One shared particle system on the hero's UI is moved here and emitted for every bolt, so
        // bolts do not own their explosion.
        hero.ui.iceWandBoltExplosion.transform.position = transform.position;
        hero.ui.iceWandBoltExplosion.Emit(45);
        // Volume is the hero's sfx level scaled by 0.1, so a level of 10 plays at 1.0.
        OneShotAudioPlayer.Global.PlayAudioClip(explosionClip, hero.ui.vm.sfxLevel * 0.1f, hero);
        // The trail is handed to the level and stops emitting, so particles already released fade
        // for 0.75 s before its own SelfDestruct removes it, outliving the bolt destroyed below.
        hero.levelCreator.AddToCurrentLevel(particleTrail.gameObject);

        particleTrail.enableEmission = false;

        SelfDestruct sd = particleTrail.gameObject.AddComponent<SelfDestruct>();
        sd.Invoke("SelfDestructThis", 0.75f);

        Destroy(gameObject);
    }
}
