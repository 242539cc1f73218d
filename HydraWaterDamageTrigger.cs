/*
 * Damages heroes and monsters inside a hydra pool trigger, both on entry and on every physics step
 * they stay. Hits are limited per target by a 0.8 s cooldown stored on that target. Each hit deals
 * damage, shows floating text and spawns the explosion effect; for the hero it also starts
 * dripping and logs the hit.
 */
using UnityEngine;

public class HydraWaterDamageTrigger : MonoBehaviour
{
	public GameObject explosionPrefab;
	public int damage;
	public Hero hero;
	
	public void OnTriggerEnter2D (Collider2D coll)
	{
		ApplyDamage(coll);
	}

	public void OnTriggerStay2D (Collider2D coll)
	{
		ApplyDamage(coll);
	}

	public void ApplyDamage (Collider2D coll)
	{
		GameObject damagingVomit = null;
		switch (coll.gameObject.tag)
		{
			case "Hero":
				hero = coll.gameObject.GetComponent<Hero>();
				// The cooldown is stored on the hero, so every trigger using this script shares
				// it. Standing still for 2 s lands hits at about 0, 0.8 and 1.6 s.
				if (hero.isAlive && (Time.time - hero.timeLastHitByHydraWater) >= 0.8f)
				{
					int damageDealt = hero.DealDamage(damage, ElementType.Acid);
					FloatingText.CreateFloatingText(hero.transform.position, FloatingText.FormatDamageForText(damageDealt), Color.white, FloatingText.HeroTookDamageFontSize, hero);
					hero.drippingHydraVomit.StartDripping();
					hero.timeLastHitByHydraWater = Time.time;
					damagingVomit = (GameObject)Instantiate(explosionPrefab, coll.transform.position, Quaternion.identity);
					hero.levelCreator.AddToCurrentLevel(damagingVomit);
					damagingVomit.GetComponent<HydraVomitExplosion>().Init(hero);
					
					// COMBATLOG
					hero.ui.combatLog.AddEntry("The <color=" + Hydra.fontColor + ">Hydra's Cesspool</color> corroded you for " + damageDealt + " damage.");
				}
				break;
			case "Monster":
				Monster monster = coll.gameObject.GetComponent<Monster>();
				if (monster.isAlive && (Time.time - monster.timeLastHitByHydraWater) >= 0.8f)
				{
					monster.DealDamage(damage, DamageImpactType.Explosion, gameObject);
					// The hero field is set only once a hero has touched this trigger, so monster
					// hits fall back to Hero.GetHero for the text and the level.
					if (hero == null)
					{
						hero = Hero.GetHero();
					}
					FloatingText.CreateFloatingText(monster.transform.position, FloatingText.FormatDamageForText(damage), Color.white, FloatingText.DamageDealtFontSize, hero);
					monster.timeLastHitByHydraWater = Time.time;
					damagingVomit = (GameObject)Instantiate(explosionPrefab, coll.transform.position, Quaternion.identity);
					hero.levelCreator.AddToCurrentLevel(damagingVomit);
					damagingVomit.GetComponent<HydraVomitExplosion>().Init(hero);
				}
				break;
		}
	}
}
