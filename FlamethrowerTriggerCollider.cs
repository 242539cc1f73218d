/*
 * Applies flamethrower damage to colliders tagged Monster or BossBody that enter or stay in the
 * trigger. Damage is the sum of the hero, weapon and gear bonuses, passed through
 * hero.GetAdjustedDamage and doubled again while the shrine double-damage effect is active.
 */
using UnityEngine;

public class FlamethrowerTriggerCollider : MonoBehaviour {
	public Hero hero;
	public Flamethrower flamethrower;
	
	//apply fire
    public void OnTriggerEnter2D (Collider2D coll) {
    	// Damage is applied on entering the trigger and while staying in it, gated by the fire cooldown.
    	ApplyFire (coll);
    }

    public void OnTriggerStay2D (Collider2D coll) {
    	ApplyFire (coll);
    }
		
	void ApplyFire (Collider2D coll) {
		// Falls back to the flamethrower's hero when none was assigned. If that is also null,
		// nothing happens.
		if (hero == null) {
			hero = flamethrower.hero;
		}
		if (hero != null) {
			int adjustedDamage = hero.baseDamage + flamethrower.baseDamage + hero.passives.gear_flamethrowerDamage + hero.passives.gear_baseDamage;			
			int storeDamage = hero.GetAdjustedDamage (adjustedDamage);
			if (ShrineEffectsManager.Global.doubleDamageEffectIsActive){
				storeDamage*=2;
			}
			// True only when the final damage is exactly twice the base. For example, base 10
			// doubled once by either source gives 20 and true, but doubled by both gives 40 and
			// false.
			bool bColor = (storeDamage == adjustedDamage * 2) ? true : false;
			
			switch(coll.gameObject.tag){
			case "Monster":
				Monster monster = coll.gameObject.GetComponent<Monster>();
				if (monster.CanTakeFireDamage()){
					// Stamps the time of this hit for CanTakeFireDamage to check on later calls.
					monster.timeLastHitByFire = Time.time;
					hero.stats.damageDealt += storeDamage;
					monster.DealDamage(storeDamage, DamageImpactType.Ranged, gameObject, bColor, hero);
					
					if (flamethrower.coldEffect.activeSelf) {
						monster.ActivateIcicles();
					}
					hero.passives.GiveHealthOnHit();
					
					Vector3 simpleOrVerboseMonster = monster.floatingTextSpawnPoint != null ? monster.floatingTextSpawnPoint.transform.position : monster.transform.position;						
					FloatingText.CreateFloatingText(simpleOrVerboseMonster, FloatingText.FormatDamageForText(storeDamage), Color.white, (bColor ? (int) (FloatingText.DamageDealtFontSize * 1.25f) : FloatingText.DamageDealtFontSize), hero);					
					// Each accepted hit also applies a damage-over-time effect scaled to the same
					// damage.
					monster.ApplyFireDot(storeDamage, hero);
				}
				break;
			case "BossBody":
				BossBody boss = coll.gameObject.GetComponent<BossBody>();
				// Boss parts without an onFire component ignore the flame entirely.
				if (boss.onFire != null) {
					if (boss.boss.CanTakeFireDamage()){
						boss.boss.timeLastHitByFire = Time.time;
						Vector3 hitPoint = (transform.position + coll.gameObject.transform.position) / 2.0f;
						hero.stats.damageDealt += storeDamage;
						boss.DealDamageAndStuff(storeDamage, hitPoint, true, bColor); 
						hero.passives.GiveHealthOnHit();
					}
					boss.onFire.damage = storeDamage; // you should never not have an onFire when you flameOn
					// Runs on every enter or stay call for such a part, even when
					// CanTakeFireDamage refused the direct hit, so the burn damage is refreshed
					// continuously.
					boss.onFire.FlameOn(hero);
				}
				break;
			default:
				break;
			} // end switch
		} // end if (hero != null)
	}
}
