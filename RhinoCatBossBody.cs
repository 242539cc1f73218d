/*
 * Passes hits on the boss body to its boss. While the boss is alive, each hit shows blood or
 * sparks, flashes the sprites, subtracts health, shows damage text, refreshes the blood tier and
 * plays a squeal at a random pitch.
 */
using UnityEngine;

[System.Serializable]
public class RhinoCatBossBody : BossBody {

	public void DealDamage (int amount, bool flinch)
	{
		boss.health -= amount;
		
		// Health is clamped at 0 and Slay is called. Because isAlive is then false, the guard in
		// DealDamageAndStuff ignores later hits, so Slay runs once.
		if (boss.health <= 0)
		{
			boss.health = 0;
			boss.isAlive = false;
			boss.Slay();
		}
	}

	public override void DealDamageAndStuff (int amount, Vector3 positionHit, bool flinch, bool isCrit)
	{
		if (boss.isAlive)
		{
			boss.hero.ui.prefabMaster.CreateBloodSplat(positionHit);

			RhinoCatBoss rhinoCatBoss = boss.GetComponent(typeof(RhinoCatBoss)) as RhinoCatBoss;
			if (SettingsManager.Global.savedSettings.allowBlood)
			{
				rhinoCatBoss.bloodSplash.transform.position = positionHit;
				// Critical hits emit twice the particles, 14 against 7.
				rhinoCatBoss.bloodSplash.Emit(isCrit ? 14 : 7);
			}else
			{
				ParticleManager.Global.familyFriendlyHitSparks.transform.position = positionHit;
				ParticleManager.Global.familyFriendlyHitSparks.Emit(45);
			}
			
			boss.GetComponent<SpriteHitFlasher>().FlashSprites();
			// Damage is applied before UpdateSpritesForBlood, so a killing hit reaches Slay first.
			DealDamage(amount, flinch);
			FloatingText.CreateFloatingText(boss.floatingTextSpawnPoint.transform.position, FloatingText.FormatDamageForText(amount), Color.white, FloatingText.DamageDealtFontSize, boss.hero);
			boss.DropHalfwayHealthGlobeIfNeeded();
			
			rhinoCatBoss.UpdateSpritesForBlood();
			rhinoCatBoss.squealSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
			boss.hero.ui.vm.PlaySoundEffect(rhinoCatBoss.squealSound);
		}
	}
}
