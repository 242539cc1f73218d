/*
 * Handles the saw's collisions. Touching a hero deals the monster's base damage with blood and a
 * combat log line; touching a shield counts a block. Either case knocks the body back. Any contact
 * while the saw is visible also throws sparks and a throttled sound, and nothing happens while the
 * monster is stunned.
 */
using UnityEngine;

public class ZaerieHandSaw : MonoBehaviour
{
    public Zaerie zaerie;
    public ParticleSystem sparks;
    public Hero hero;
    public float timeSoundLastPlayed;
    public void Start()
    {
        GetComponent<AudioSource>().pitch = Random.Range(0.9f, 1.1f);
    }
    public void OnBecameVisible()
    {
        if (!zaerie.enabled)
        {
            zaerie.enabled = true;
            zaerie.GetComponent<MonsterAlwaysFacesHero>().enabled = true;
        }
    }
    public void OnCollisionEnter2D(Collision2D coll)
    {
        ProcessCollision(coll);
    }
    void ProcessCollision(Collision2D coll)
    {
        if (zaerie.monster.monsterIsStunned.isStunned)
        {
            return;
        }
        Vector2 p = coll.contacts[0].point;
        switch (coll.gameObject.tag)
        {
            case "Hero":
                // The 0.85 second cooldown uses Zaerie's lastTimeHitHero, so repeated contacts
                // within that time deal no damage.
                if (hero.CanTakeDamage() && Time.time >= zaerie.lastTimeHitHero + 0.85f && !hero.CanBlockExplosion(transform.position))
                {
                    int damage = zaerie.GetComponent<Monster>().baseDamage;
                    int d = hero.DealDamage(damage, ElementType.Physical);
                    hero.ui.prefabMaster.CreateBloodSplat(p);
                    hero.ui.EmitBloodSplashAtPosition(p);
                    FloatingText.CreateFloatingText(p, FloatingText.FormatDamageForText(d), Color.white, FloatingText.HeroTookDamageFontSize, hero);
                    zaerie.lastTimeHitHero = Time.time;
                    BounceBackFromCollision(coll);
                    hero.ui.combatLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color=" + Zaerie.fontColor + ">Zaerie's Buzzsaw</color> cut you for " + d + " damage."), hero.ui.combatLog.zaerieTexture);
                }
                break;
            case "Shield":
                hero.ShakeScreen();
                hero.stats.shieldBlocks++;
                hero.shield.Vibrate();
                FloatingText.CreateFloatingText(p, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
                BounceBackFromCollision(coll);
                string t = "Your <color=" + Shield.fontColor + ">Shield</color> blocked <color=" + Zaerie.fontColor + ">Zaerie's Buzzsaw</color>.";
                // Repeated blocks against the saw add only one log line until a different entry
                // comes between them.
                if (hero.ui.combatLog.GetLastEntry() != t)
                {
                    hero.ui.combatLog.AddEntryWithTextures(t, hero.ui.combatLog.shieldTexture);
                }
                break;
        }
        if (GetComponent<SpriteRenderer>().isVisible)
        {
            // The spark count scales with frame time; for example, 150 times 0.02 seconds gives 3.
            sparks.Emit(Mathf.RoundToInt(150f * Time.deltaTime));
            // The saw sound plays at most once every 0.1 seconds.
            if (Time.time >= timeSoundLastPlayed + 0.1f)
            {
                hero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
                timeSoundLastPlayed = Time.time;
            }
        }
    }
    public void BounceBackFromCollision(Collision2D coll)
    {
        float f = 0f;
        // Cuts the body's speed to at most 2 percent. It then pushes the body 125 to 145 units
        // horizontally away from what it hit and 20 to 25 units upward.
        zaerie.GetComponent<Rigidbody2D>().velocity *= Random.Range(0f, 0.02f);
        float y = Random.Range(125f, 145f);
        f = transform.position.x >= coll.gameObject.transform.position.x ? y : -y;
        zaerie.GetComponent<Rigidbody2D>().AddForce(new Vector2(f, Random.Range(20f, 25f)));
    }
}
