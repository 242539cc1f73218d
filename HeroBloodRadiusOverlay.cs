/*
 * Shows a blood overlay whose opacity follows the hero closest to death among those whose
 * HeroHealthWarning is enabled. Update recomputes it every frame, and the overlay deactivates
 * itself when no hero is in that state until HeroHealthWarning.Warn activates it again.
 */
using UnityEngine;

public class HeroBloodRadiusOverlay : MonoBehaviour {
	
	
	public SpriteRenderer spriteRenderer;
	public Hero hero;
	
	public void UpdateColor () {
		// update the radius of the blood overlay based on the most critical hp hero
		Hero mostCriticalHpHero = null;
		// Zero doubles as the "none found yet" marker, so the first low-health hero found always
		// takes the slot.
		float mostCriticalHpHeroCurrentPercentageHp = 0f;
		
		for (int heroIndex = 0; heroIndex < hero.ui.gameInfo.heroes.Count; heroIndex++) {
			Hero heroInGameInfo = hero.ui.gameInfo.heroes[heroIndex];
			
			bool heroInGameInfoIsInLowHpState = heroInGameInfo.GetComponent<HeroHealthWarning>().enabled;
			
			if (heroInGameInfoIsInLowHpState) {
				float currentPercentageHp = (heroInGameInfo.health * 1f) / heroInGameInfo.maxHealth;
				
				if (mostCriticalHpHeroCurrentPercentageHp == 0f || currentPercentageHp < mostCriticalHpHeroCurrentPercentageHp) {
					mostCriticalHpHero = heroInGameInfo;
					mostCriticalHpHeroCurrentPercentageHp = currentPercentageHp;
				}
			}
		}
		
		if (mostCriticalHpHero != null) {
			float healthWarningHealthPoint = mostCriticalHpHero.maxHealth * mostCriticalHpHero.healthWarningThreshold;
			
			Color modulatedAlphaColor = spriteRenderer.color;
			// Alpha rises as health falls below the warning point: with maxHealth 100 and a
			// threshold of .25 the point is 25, so 10 health gives 1 - .4 = .6.
			modulatedAlphaColor.a = 1 - (mostCriticalHpHero.health / healthWarningHealthPoint);
			
			spriteRenderer.color = modulatedAlphaColor;
		}
		else {
			gameObject.SetActive(false);
		}
	}
	
	public void Update () {
		UpdateColor();
	}
	
}
