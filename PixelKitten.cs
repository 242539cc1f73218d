/*
 * Animates one kitten through a small state machine held in phase: -1 idles with a gentle vertical
 * bob, 0 rises after Sacrifice, and 1 shakes in place before the kitten bursts. The burst gives
 * every hero +10 maximum health. It spawns blood and gibs, or smoke and sparks when blood is off,
 * then logs the sacrifice and destroys the kitten. Squeal reschedules itself, so the mewing keeps
 * climbing in pitch until that destroy.
 */
using UnityEngine;

public class PixelKitten : MonoBehaviour
{
    /// <summary>
    /// -1 idle bob, 0 rising, 1 shaking; Update switches on this value.
    /// </summary>
    public int phase;

    public Hero hero;

    public float startY;
    public float endY;
    public Vector3 floatingPosition;
    public SmoothStepHelper ssh;

    public SpriteRenderer bodySprite;
    public SpriteRenderer headSprite;
    public SpriteRenderer tailSprite;
    public SpriteRenderer bodyShadowSprite;
    public SpriteRenderer headShadowSprite;
    public SpriteRenderer tailShadowSprite;

    public GameObject gibsPrefab;

    public AudioSource mewSound;
    public AudioSource mewShakeSound;

    public AudioClip deathClip;

    /// <summary>
    /// Resting height recorded in Init. Every bob target is measured from it, so the idle drift
    /// cannot build up over time.
    /// </summary>
    public float origY;

    public void Init(Hero newHero)
    {
        this.hero = newHero;

        this.phase = -1;
        this.origY = this.transform.position.y;

        // Random.Range(0, 2) returns 0 or 1, so about half the kittens are mirrored horizontally.
        if (Random.Range(0, 2) == 0)
        {
            Vector3 scale = this.transform.localScale;
            scale.x *= -1.0f;
            this.transform.localScale = scale;
        }

        this.Bob();
        // Enables this component so that Update starts driving the bob.
        this.GetComponent<PixelKitten>().enabled = true;
    }

    public void Sacrifice()
    {
        this.phase = 0;
        this.startY = this.transform.position.y;
        // The kitten rises 0.8 to 1.2 units over one second.
        this.endY = this.startY + Random.Range(0.8f, 1.2f);
        this.ssh = SmoothStepHelper.CreateWithDuration(1.0f);

        this.GetComponent<PixelKitten>().enabled = true;
        this.mewSound.pitch = Random.Range(0.9f, 1.1f);
        this.hero.ui.vm.PlaySoundEffect(this.mewSound);
    }

    public void DecreaseSortingOrders(int amount)
    {
        // The absolute value means the sorting orders always go down, whatever sign is passed.
        amount = Mathf.Abs(amount);
        this.bodySprite.sortingOrder -= amount;
        this.headSprite.sortingOrder -= amount;
        this.tailSprite.sortingOrder -= amount;
        this.bodyShadowSprite.sortingOrder -= amount;
        this.headShadowSprite.sortingOrder -= amount;
        this.tailShadowSprite.sortingOrder -= amount;
    }

    public void Bob()
    {
        this.startY = this.transform.position.y;
        // Starts from the current height and aims at origY plus up to 0.1, over 0.7 to 1.0 s.
        this.endY = this.origY + Random.Range(0.0f, 0.1f);
        this.ssh = SmoothStepHelper.CreateWithDuration(Random.Range(0.7f, 1.0f));
    }

    public void Update()
    {
        switch (this.phase)
        {
            case -1:
                Vector3 newPos = this.transform.position;
                newPos.y = Mathf.SmoothStep(this.startY, this.endY, this.ssh.GetPercentage());
                this.transform.position = newPos;

                if (this.ssh.IsDone())
                {
                    this.Bob();
                }
                break;
            case 0:
                Vector3 pos = this.transform.position;
                pos.y = Mathf.SmoothStep(this.startY, this.endY, this.ssh.GetPercentage());
                this.transform.position = pos;

                if (this.ssh.IsDone())
                {
                    this.phase = 1;
                    // The position is frozen here as the centre of the shake.
                    this.floatingPosition = this.transform.position;
                    this.ssh = SmoothStepHelper.CreateWithDuration(0.75f);

                    // Pitch starts between 1.0 and 1.1, and each Squeal call then adds 0.03.
                    this.mewShakeSound.pitch = Random.Range(1.0f, 1.1f);
                    this.Squeal();
                }
                break;
            case 1:
                // Jitters by up to 0.1 units in x and y around the frozen point, once per frame.
                this.transform.position = this.floatingPosition + (Vector3)(new Vector2(Random.Range(-0.1f, 0.1f), Random.Range(-0.1f, 0.1f)));

                if (this.ssh.IsDone())
                {
                    // Every hero gains, not only the one who made the sacrifice.
                    foreach (Hero h in this.hero.ui.gameInfo.heroes)
                    {
                        h.vibrator.AddVibration(0.5f, 0.15f);

                        h.maxHealth += 10;
                        h.health += 10;
                        // DealDamage is called with the sacrificial element for 1 point, and
                        // health gets that point added back on the next line.
                        h.DealDamage(1, ElementType.SacrificialKittens);
                        h.health += 1;
                        h.kittensSacrificed += 1;

                        if (SettingsManager.Global.savedSettings.allowBlood)
                        {
                            h.ui.bloodSplashEffect.transform.position = this.transform.position;
                            h.ui.bloodSplashEffect.Emit(20);
                        }

                        // && binds tighter than ||, so this reads as (mobile buttons and the Game
                        // Center tag) or a Steam manager or a local achievement manager.
                        if (h.mobileButtonArea != null 
                            && GameObject.FindWithTag("GameCenterAuthenticated") != null
                            || h.ui.steamManager != null
                            || LocalAchievementManager.Get() != null)
                        {
                            // Exactly 9 matches the nine kittens the basket creates, so this fires
                            // on the last one.
                            if (h.kittensSacrificed == 9)
                            {
                                h.ui.achievementHelper.SendMessage("MmmTasty");
                            }
                        }
                    }

                    GameObject tempGibs = null;
                    if (SettingsManager.Global.savedSettings.allowBlood)
                    {
                        GameObject bs = this.hero.ui.prefabMaster.CreateBloodSplat(this.transform.position);
                        bs.transform.position = this.transform.position - (Vector3)(new Vector2(0.0f, 0.25f));

                        tempGibs = (GameObject)Instantiate(this.gibsPrefab, this.transform.position, Quaternion.identity);
                        this.hero.levelCreator.AddToCurrentLevel(tempGibs);
                    } else
                    {
                        ParticleManager.Global.smokePuffs.transform.position = this.transform.position;
                        ParticleManager.Global.smokePuffs.Emit(12);

                        ParticleManager.Global.familyFriendlyHitSparks.transform.position = this.transform.position;
                        ParticleManager.Global.familyFriendlyHitSparks.Emit(30);
                    }

                    // Volume scales with sfxLevel: at sfxLevel 10 it is 0.25 × 1 = 0.25.
                    OneShotAudioPlayer.Global.PlayAudioClip(this.deathClip, 0.25f * (this.hero.ui.vm.sfxLevel * 0.1f), this.hero);

                    for (int i = 1; i <= 5; i++)
                    {
                        this.hero.ui.EmitMaxHealthIncreasedSparkles();
                    }

                    FloatingText.CreateFloatingText(this.hero.floatingTextSpawnPoint.transform.position, "+10 Max Health", Color.white, FloatingText.HealthReceivedFontSize, this.hero);
                    this.hero.ui.vm.PlaySoundEffect(this.hero.maxHealthIncreaseSound);

                    if (tempGibs != null)
                    {
                        // Each gib piece gets an upward impulse of 50 to 100 and a sideways one of
                        // up to ±50.
                        Rigidbody2D[] rigidbodies = tempGibs.GetComponentsInChildren<Rigidbody2D>();
                        foreach (Rigidbody2D rb2D in rigidbodies)
                        {
                            Vector2 force = new Vector2(Random.Range(-50.0f, 50.0f), Random.Range(50.0f, 100.0f));

                            rb2D.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(force, rb2D.transform.position);
                        }
                    }

                    this.hero.ui.combatLog.AddEntry("You sacrificed a kitten and gained +10 maximum health.");
                    // Destroying the object also cancels the pending Squeal invoke.
                    Destroy(this.gameObject);
                }
                break;
        }
    }

    public void Squeal()
    {
        // The pitch rises by 0.03 every 0.11 s, about 0.2 over the 0.75 s shake.
        this.mewShakeSound.pitch += 0.03f;
        this.hero.ui.vm.PlaySoundEffect(this.mewShakeSound);
        this.Invoke("Squeal", 0.11f);
    }
}
