/*
 * A bouncing heart pickup. Init sets it to heal one point, registers it with the current level and
 * schedules a repeating Jump. Touching a collider tagged Hero heals every living hero listed in
 * the touching hero's game info. A super heart restores full health; otherwise amountToHeal is
 * added. Each heal comes with log entries, sound, sparkles, a pickup particle burst and floating
 * text, and then the heart is destroyed. The static colour strings are also used in other pickups'
 * log text.
 */
using System;
using UnityEngine;

public class Heart : MonoBehaviour
{
    public SpriteRenderer spriteRenderer;

    public AudioClip pickupSound;

    public float jumpSpeed;

    public GameObject pickupPrefab;

    public bool isSuperHeart;

    public CircleCollider2D physicalCircleCollider;

    public int amountToHeal;

    public static string fontColor = "#ff0000";

    public static string healingFontColor = "#24ec2e";

    public void Init(Hero newHero)
    {
        this.amountToHeal = 1;
        newHero.levelCreator.AddToCurrentLevel(base.gameObject);
        // The interval between jumps is chosen once per heart, from 1 to 1.2 seconds.
        this.jumpSpeed = UnityEngine.Random.Range(1f, 1.2f);
        base.Invoke("Jump", this.jumpSpeed);
        base.gameObject.SetActive(true);
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        this.ProcessTrigger(coll);
    }

    private void ProcessTrigger(Collider2D coll)
    {
        if (coll.gameObject.CompareTag("Hero"))
        {
            Hero touchingHero = coll.gameObject.GetComponent<Hero>();
            CombatLog combatLog = touchingHero.ui.combatLog;
            // Each living hero gets its own sound, effects, pickup instance and floating text,
            // while all log entries go to the touching hero's combat log.
            for (int i = 0; i < touchingHero.ui.gameInfo.heroes.Count; i++)
            {
                Hero hero = touchingHero.ui.gameInfo.heroes[i];
                if (hero.isAlive)
                {
                    OneShotAudioPlayer.Global.PlayAudioClip(this.pickupSound, hero.ui.vm.sfxLevel * 0.1f, hero);
                    if (this.isSuperHeart)
                    {
                        // The difference is recorded before health is set, so it counts only the
                        // amount actually restored.
                        hero.stats.healthRecovered += hero.maxHealth - hero.health;
                        hero.health = hero.maxHealth;
                        combatLog.AddEntryWithTextures(string.Concat(new string[]
                        {
                            "<color=",
                            QuestGiver.fontColor,
                            ">Lady Tallowmere</color> restored you to full health."
                        }), combatLog.questGiverTexture, null, null);
                    }
                    else
                    {
                        combatLog.AddEntryWithTextures(string.Concat(new string[]
                        {
                            "You picked up a <color=",
                            Heart.fontColor,
                            ">Heart</color> and recovered <color=",
                            Heart.healingFontColor,
                            ">",
                            this.amountToHeal.ToString(),
                            " health</color>."
                        }), combatLog.heartTexture, combatLog.plusTexture, combatLog.heartTexture);
                        hero.stats.healthRecovered += this.amountToHeal;
                        hero.health += this.amountToHeal;
                    }
                    hero.heartSparkles.Emit(this.isSuperHeart ? 60 : 20);
                    hero.heartGradient.gameObject.SetActive(false);
                    hero.heartGradient.gameObject.SetActive(true);
                    GameObject pickup = (GameObject)UnityEngine.Object.Instantiate(this.pickupPrefab, base.transform.position, Quaternion.identity);
                    if (this.isSuperHeart)
                    {
                        pickup.GetComponent<ParticleSystem>().Emit(35);
                        // The super heart text shows maxHealth rather than the amount restored.
                        FloatingText.CreateFloatingText(hero.floatingTextSpawnPoint.transform.position, "+" + hero.maxHealth.ToString() + " Health", FloatingText.HeartColor, FloatingText.HealthReceivedFontSize, hero);
                    }
                    else
                    {
                        FloatingText.CreateFloatingText(hero.floatingTextSpawnPoint.transform.position, "+" + this.amountToHeal.ToString() + " Health", FloatingText.HeartColor, FloatingText.HealthReceivedFontSize, hero);
                        pickup.GetComponent<ParticleSystem>().Emit(10);
                    }
                    // Destroy takes effect after the frame, so later heroes in the loop are still
                    // processed.
                    UnityEngine.Object.Destroy(base.gameObject);
                }
            }
        }
    }

    public void Jump()
    {
        // Force is applied only while the sprite is visible to some camera, but the next Jump is
        // scheduled either way, so the cycle continues off screen.
        if (this.spriteRenderer.isVisible)
        {
            base.GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 40f));
        }
        base.Invoke("Jump", this.jumpSpeed);
    }

    public void OnDisable()
    {
        base.GetComponent<Rigidbody2D>().Sleep();
    }
}
