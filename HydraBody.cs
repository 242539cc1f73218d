/*
 * Ties one body segment of a Hydra to its boss and turns hits on it into damage. Each frame the
 * segment rotates to face the segment above it. A hit shows blood or sparks and flashes the
 * sprites. DealDamage then lowers the boss health, refreshes the damage sprites, and either slays
 * the Hydra at zero or plays a hit sound.
 */
using UnityEngine;
using System;

[System.Serializable]
public class HydraBody : BossBody {

	public HydraBody bodyAbove;
	public HydraBodyPart part;

	public void Update() {
		this.transform.LookAt(this.bodyAbove.transform.position);
		// Only the x angle from LookAt is kept, applied as a z rotation so the segment turns in
		// the 2D plane alone.
		this.transform.localRotation = Quaternion.Euler(0, 0, this.transform.localEulerAngles.x); 
	}

	public void DealDamage(int amount, bool flinch) {

		this.boss.health -= amount;

		Hydra head = (Hydra)this.boss.GetComponent(typeof(Hydra));
		head.UpdateSpritesForBlood();

		this.boss.DropHalfwayHealthGlobeIfNeeded();

		if (this.boss.health <= 0) {
			this.boss.health = 0;
			this.boss.isAlive = false;
			this.boss.Slay();
		} else {
			HydraHead realHead = head.head;

			switch(this.part) {
				case HydraBodyPart.Head:
					realHead.hitSound.pitch = UnityEngine.Random.Range(0.9f, 1.2f);
					boss.hero.ui.vm.PlaySoundEffect(realHead.hitSound);

					HydraManager manager = GameObject.FindWithTag("HydraManager").GetComponent<HydraManager>();
					
					bool shouldDoHeadFlinch = false;
					Hydra thisHydra = head;
					// Number 1 always flinches, number 2 once hydras[0] is dead, and number 3 once
					// hydras[0] and hydras[1] are dead. Any other head hit flinches at most once
					// every 2 seconds, and only those rate-limited flinches update the timestamp.
					if (thisHydra.number == 1) {
						shouldDoHeadFlinch = true;
					} else if (thisHydra.number == 2 && manager.hydras[0].isAlive == false) {
						shouldDoHeadFlinch = true;
					} else if (thisHydra.number == 3 && manager.hydras[0].isAlive == false && manager.hydras[1].isAlive == false) {
						shouldDoHeadFlinch = true;
					}

					if (shouldDoHeadFlinch || Time.time >= (realHead.hydra.timeLastFlinched + 2f)) {
						if (shouldDoHeadFlinch == false) {
							realHead.hydra.timeLastFlinched = Time.time;
						}
						HydraHeadFlinch hhf = realHead.GetComponent<HydraHeadFlinch>();
						hhf.Flinch();
					}
					break;
				case HydraBodyPart.Body:
					realHead.hitSound.pitch = UnityEngine.Random.Range(0.8f, 0.9f);
					boss.hero.ui.vm.PlaySoundEffect(realHead.hitSound);
					break;
			}
		}
	}

	public override void DealDamageAndStuff(int amount, Vector3 positionHit, bool flinch, bool isCrit) {
		if (this.boss.isAlive) {
			if (SettingsManager.Global.savedSettings.allowBlood) {
				GameObject bloodSplat = boss.hero.ui.prefabMaster.CreateBloodSplat(positionHit);
				SpriteRenderer sr = bloodSplat.GetComponent<SpriteRenderer>();
							   sr.color = this.boss.bloodColor;

				Hydra hydra = (Hydra)this.boss.GetComponent(typeof(Hydra));
				ParticleSystem ps = hydra.bloodSplash;
							   ps.transform.position = positionHit;
							   // A critical hit emits 20 blood particles instead of 10.
							   ps.Emit(isCrit ? 20 : 10);
			} else {
				ParticleManager.Global.familyFriendlyHitSparks.transform.position = positionHit;
				ParticleManager.Global.familyFriendlyHitSparks.Emit(30);
			}
			SpriteHitFlasher shf = (SpriteHitFlasher)this.boss.GetComponent(typeof(SpriteHitFlasher));
							 shf.FlashSprites();
			
			this.DealDamage(amount, flinch);
			FloatingText.CreateFloatingText(positionHit, FloatingText.FormatDamageForText(amount), Color.white, FloatingText.DamageDealtFontSize, this.boss.hero);
		}
	}

}
