/*
 * Heals on contact with a collider tagged Hero. The trigger forwards to ProcessTrigger. While the
 * linked globe has not been picked up, ProcessTrigger gives every living hero in
 * GameInfo.global.heroes between a quarter and a third of that hero's own maxHealth, capped at
 * maxHealth. It then logs the heal, plays effects and destroys the globe object.
 */
using System;
using UnityEngine;

public class HealthGlobeTrigger : MonoBehaviour
{
    public HealthGlobe globe;

    public HealthGlobeTrigger()
    {
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        this.ProcessTrigger(coll);
    }

    private void ProcessTrigger(Collider2D coll)
    {
        if (!globe.hasBeenPickedUp && coll.gameObject.CompareTag("Hero"))
        {
            for (int i = 0; i < GameInfo.global.heroes.Count; i++)
            {
                Hero hero = GameInfo.global.heroes[i];
                if (hero.isAlive)
                {
                    // The flag is set only once a living hero is found, so a touch while no hero
                    // is alive leaves the globe available.
                    globe.hasBeenPickedUp = true;
                    // Example: maxHealth 12 gives 3.0 to about 4.0 before rounding, so 3 or 4.
                    int healthGiven = Mathf.RoundToInt(hero.maxHealth * UnityEngine.Random.Range(0.25f, 0.333f));
                    hero.ui.combatLog.AddEntryWithTextures("You picked up a <color=" + HealthGlobe.fontColor + ">Health Globe</color> and recovered <color=" + Heart.healingFontColor + ">" + healthGiven + " health</color>.", hero.ui.combatLog.healthGlobeTexture, null, null);
                    hero.health += healthGiven;
                    // The stat records the full amount given, before the cap below trims health.
                    hero.stats.healthRecovered += healthGiven;
                    if (hero.health > hero.maxHealth)
                    {
                        hero.health = hero.maxHealth;
                    }
                    hero.ui.vm.PlaySoundEffect(hero.healthGlobePickupSound);
                    hero.healthGlobeHealingParticles.Emit(50);
                    hero.heartSparkles.Emit(20);
                    hero.heartGradient.gameObject.SetActive(false);
                    hero.heartGradient.gameObject.SetActive(true);
                    FloatingText.CreateFloatingText(hero.floatingTextSpawnPoint.transform.position, "+" + healthGiven + " Health", FloatingText.HeartColor, FloatingText.HealthReceivedFontSize, hero);
                    UnityEngine.Object.Destroy(this.globe.gameObject);
                }
            }
        }
    }
}
