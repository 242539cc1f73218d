/*
 * Warn repeats every second while the hero is alive and low on health, playing the warning sound
 * and showing the blood overlay. HeroBloodRadiusOverlay reads this component's enabled flag as the
 * hero's low-health state.
 */
using UnityEngine;

public class HeroHealthWarning : MonoBehaviour {

	
	public Hero hero;
	
	public void Awake () {
		hero = GetComponent<Hero>();
	}
	
	public void Warn () {
		if (hero.HealthIsLow() && hero.isAlive) {
			GetComponent<HeroHealthWarning>().enabled = true;
			hero.ui.vm.PlaySoundEffect(hero.healthWarningSound);
			Invoke("Warn", 1);
			
			if (!hero.ui.heroBloodRadiusOverlay.gameObject.activeSelf) {
				hero.ui.heroBloodRadiusOverlay.gameObject.SetActive(true);
			}
		}
		else {
			GetComponent<HeroHealthWarning>().enabled = false;
		}
	}
}
