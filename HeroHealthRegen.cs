/*
 * Heals the hero in ticks from FixedUpdate: every second, or every .666 seconds while the shrine
 * health regen effect is active, it adds passive plus gear regen, and with the shrine effect also
 * 5% of max health rounded up. Healing waits 3 seconds after the last hit unless the shrine effect
 * is active, and the component turns itself off during the hundred-health challenge.
 */
using UnityEngine;

public class HeroHealthRegen : MonoBehaviour {
	
	
	public Hero hero;
	public float lastTick;
	public ChallengeManager challengeManager;
	
	public void Start () {
		challengeManager = ChallengeManager.Get();
	}
	
	public void FixedUpdate () {
		if (challengeManager.currentChallenge.type == ChallengeType.OneHundredHealthChallenge) {
			// Disabling the component stops further FixedUpdate calls, so the challenge check is
			// not repeated.
			GetComponent<HeroHealthRegen>().enabled = false;
			return;
		}
		
		if (hero.ui != null && hero.ui.punisher != null && !hero.ui.punisher.finalPunishments.HealthRegenIsNulled()) {
			float divisor = ShrineEffectsManager.Global.healthRegenEffectIsActive ? .666f : 1;
			
			if (hero.isAlive && lastTick + divisor <= Time.time) {
				int healthRegenAmount = hero.passives.healthRegen + hero.passives.gear_healthRegen;
				
				if (ShrineEffectsManager.Global.healthRegenEffectIsActive) {
					// For example, 150 max health gives 7.5, which rounds up to 8.
					healthRegenAmount += Mathf.CeilToInt(hero.maxHealth * .05f);
				}
				
				if (healthRegenAmount > 0 && hero.health < hero.maxHealth) {
					if (ShrineEffectsManager.Global.healthRegenEffectIsActive || Time.time >= hero.timeLastHit + 3) {
						hero.stats.healthRecovered += healthRegenAmount;
						
						hero.health += healthRegenAmount;
						
						hero.heartSparkles.Emit(20);
						
						// restart heart gradient timer
						hero.heartGradient.gameObject.SetActive(false);
						hero.heartGradient.gameObject.SetActive(true);
						
						FloatingText.CreateFloatingText(hero.floatingTextSpawnPoint.transform.position, "+" + healthRegenAmount + " Health", FloatingText.HeartColor, FloatingText.HealthReceivedFontSize - 2, hero);
						
						hero.ui.combatLog.AddEntryWithTextures("You regenerated <color=" + Heart.healingFontColor + ">" + healthRegenAmount + " health</color>.", hero.ui.combatLog.heartTexture, null, null);
						
						hero.ui.vm.PlaySoundEffect(hero.healthRegenSound);
					}
				}
				
				// The tick time advances even when nothing was healed, so the interval is counted
				// from the last check rather than the last heal.
				lastTick = Time.time;
			}
		}
	}
}
