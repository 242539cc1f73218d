/*
 * The real arrow an Archer fires. Init sends it toward its carrot child at a constant speed of 16,
 * parents it under the current level and plays the launch sound. ProcessCollision branches on the
 * tag of what it hits: it passes through spikes, sticks into blocks, is stopped by shields, and
 * damages heroes or monsters. The hasHitSomething flag makes later collisions do nothing and
 * controls the impact sound; every handled case also puts the archer back on the room's
 * hidden-archers list.
 */
using UnityEngine;
using DarkTonic.MasterAudio;

public class ArcherArrow : MonoBehaviour
{
    public Transform carrot;
    /// <summary>
    /// Set on the first handled hit, except spikes; once true, ProcessCollision ignores further
    /// contacts and OnDisable leaves the object alive.
    /// </summary>
    public bool hasHitSomething;
    public AudioSource makingContactAudioSource;
    public int damage;

    public Hero hero;
    public GameObject tip;
    public float finalTipRadius;
    public Rigidbody2D thisRigidbody2D;
    public CircleCollider2D thisCircleCollider2D;
    public SpriteRenderer thisSpriteRenderer;
    public AudioSource launchSound;
    /// <summary>
    /// Launch velocity kept so the spikes case can restore it after the physics contact has changed
    /// it.
    /// </summary>
    public Vector2 thisVelocity;

    public Archer archer;

    public void Init(Hero newHero, Archer newArcher)
    {
        hero = newHero;
        archer = newArcher;

        this.hasHitSomething = false;

        // Direction is from the arrow to its carrot child, scaled to length 16: a carrot one unit
        // straight ahead gives a velocity of (16, 0).
        this.thisVelocity = ((carrot.transform.position - transform.position).normalized) * 16.0f;
        this.thisRigidbody2D.velocity = thisVelocity;

        // Archer arrows must be in the current level's parent game object. This is necessary for precise clean up when the hero dies.
        hero.levelCreator.AddToCurrentLevel(gameObject);

        hero.ui.vm.PlaySoundEffect(launchSound);
    }

    void OnCollisionEnter2D(Collision2D collision)
    {
        ProcessCollision(collision);
    }

    void ProcessCollision(Collision2D collision)
    {
        if (hasHitSomething == false)
        {
            Collider2D collideObject = collision.collider;

            // The collider's centre in world space, used as the spot for effects and text.
            Vector3 colliderCenterWorldPosition = transform.TransformPoint(thisCircleCollider2D.offset.x, thisCircleCollider2D.offset.y, 0);
            Vector3 floatingTextPosition = Vector3.zero;

            CombatLog combatLog = hero.ui.combatLog;

            string archerName = "<color=" + Archer.fontColor + ">Archer</color>";
            switch (collideObject.gameObject.tag)
            {
                case "Spikes":
                    Spikes spikes = collideObject.gameObject.GetComponent<Spikes>();

                    // Continue on the current path. Do not bounce off spikes.
                    Physics2D.IgnoreCollision(thisCircleCollider2D, collision.collider, true);
                    Physics2D.IgnoreCollision(thisCircleCollider2D, spikes.bigBoxCollider, true);
                    thisRigidbody2D.velocity = thisVelocity;
                    AddArcherToHiddenArchersListIfNeeded();

                    break;
                case "Block":
                    // The arrow sticks: it is drawn behind the ground, its physics parts, carrot
                    // and this script are removed, and it is parented to the block, leaving a
                    // static sprite.
                    this.hasHitSomething = true;
                    thisSpriteRenderer.sortingLayerName = "Ground";
                    thisSpriteRenderer.sortingOrder = -1;
                    AddArcherToHiddenArchersListIfNeeded();
                    Destroy(thisRigidbody2D);
                    Destroy(thisCircleCollider2D);
                    transform.parent = collideObject.gameObject.transform;
                    Destroy(this.carrot.gameObject);
                    Destroy(this); // Prevent the scenario where this becomes a child of the hero, which does not otherwise happen.
                    break;
                // HitShield sets hasHitSomething and queues the arrow's destruction; Destroy takes
                // effect at the end of the frame, so the rest of this case and the impact sound
                // still run.
                case "Shield":

                    HitShield(colliderCenterWorldPosition);

                    FloatingText.CreateFloatingText(colliderCenterWorldPosition, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
                    hero.stats.shieldBlocks++;
                    hero.shield.Vibrate();

                    combatLog.AddEntryWithTextures("Your <color=" + Shield.fontColor + ">Shield</color> blocked <color=" + Archer.fontColor + ">Archer's Arrow</color>.", combatLog.shieldTexture, combatLog.shieldTexture, combatLog.archerTextureLeft);
                    AddArcherToHiddenArchersListIfNeeded();
                    break;
                case "Hero":

                    hero = collideObject.gameObject.GetComponent<Hero>();
                    hasHitSomething = true;
                    AddArcherToHiddenArchersListIfNeeded();

                    // A hit on layer 20 between the arrow's position and its collider centre is
                    // handled as a shield block instead of a body hit.
                    RaycastHit2D canSeeHero = Physics2D.Linecast(transform.position, colliderCenterWorldPosition, (1 << 20));

                    if (canSeeHero)
                    {
                        HitShield((canSeeHero.point + (Vector2)colliderCenterWorldPosition) * 0.5f);

                        FloatingText.CreateFloatingText(colliderCenterWorldPosition, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
                        hero.stats.shieldBlocks++;
                        hero.shield.Vibrate();

                        combatLog.AddEntryWithTextures("Your <color=" + Shield.fontColor + ">Shield</color> blocked <color=" + Archer.fontColor + ">Archer's Arrow</color>.", combatLog.shieldTexture, combatLog.shieldTexture, combatLog.archerTextureLeft);
                    }
                    else
                    {
                        // If the hero can't take damage, the arrow is still destroyed but nothing
                        // is dealt or logged.
                        if (hero.CanTakeDamage())
                        {
                            int finalDamageDealt = hero.DealDamage(this.damage, ElementType.Physical);
                            hero.ui.prefabMaster.CreateBloodSplat(colliderCenterWorldPosition);
                            hero.ui.EmitBloodSplashAtPosition(colliderCenterWorldPosition);

                            floatingTextPosition = (hero.floatingTextSpawnPoint != null) ? hero.floatingTextSpawnPoint.transform.position : colliderCenterWorldPosition;
                            FloatingText.CreateFloatingText(floatingTextPosition, FloatingText.FormatDamageForText(finalDamageDealt), Color.white, FloatingText.HeroTookDamageFontSize, hero);

                            hero.ui.combatLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor((archerName + "<color=" + Archer.fontColor + ">'s Arrow</color> hit you for " + finalDamageDealt + " damage.")), combatLog.archerTexture, combatLog.archerArrowTexture, combatLog.heroTextureLeft);
                        }
                        Destroy(gameObject);
                    }

                    break;
                // Arrows also damage other monsters; the floating text shows the arrow's raw
                // damage, not what DealDamage returns.
                case "Monster":
                    AddArcherToHiddenArchersListIfNeeded();
                    hasHitSomething = true;
                    Monster monster = collideObject.gameObject.GetComponent<Monster>();

                    floatingTextPosition = (monster.floatingTextSpawnPoint != null) ? monster.floatingTextSpawnPoint.transform.position : colliderCenterWorldPosition;
                    monster.DealDamage(this.damage, DamageImpactType.Ranged, gameObject, false, null);
                    FloatingText.CreateFloatingText(floatingTextPosition, FloatingText.FormatDamageForText(damage), Color.white, FloatingText.DamageDealtFontSize, hero);
                    Destroy(gameObject);
                    break;
            }

            // True after the Block, Shield, Hero and Monster cases, not after spikes or any other
            // tag.
            if (this.hasHitSomething)
            {
                this.makingContactAudioSource.enabled = true;
                hero.ui.vm.PlaySoundEffect(this.makingContactAudioSource);
                launchSound.playOnAwake = false;
            }
        }
    }

    /// <summary>
    /// Plays the shield block sound, spawns sparks at the impact point, shakes the screen and
    /// destroys the arrow.
    /// </summary>
    public void HitShield(Vector3 impactPoint)
    {
        hasHitSomething = true;
        hero.shield.blockAudioSource.enabled = true;
        hero.ui.vm.PlaySoundEffect(hero.shield.blockAudioSource);
        Instantiate(hero.shieldBlockSparkPrefab, impactPoint, Quaternion.identity);

        hero.ShakeScreen();
        Destroy(gameObject);
    }

    // Add edge case clean up for the scenario when a hero jumps off a screen before reloading the archer.
    public void OnDisable()
    {
        // A stuck arrow has hasHitSomething set, so removing this script in the Block case does
        // not destroy the arrow left in the block.
        if (hasHitSomething == false)
        {
            Destroy(gameObject);
        }
    }

    private void AddArcherToHiddenArchersListIfNeeded()
    {
        // Unity's bool test on an object is false once it has been destroyed, so an arrow whose
        // archer is gone skips the list update.
        if ((archer) && (archer.gameObject))
        {
            LevelCreator.Global.CurrentRoom.AddArcherToHiddenArchersList(archer);
        }
    }
}
