/*
 * Runs one shrine buff for a single stone type. Init sets the manager's flag for that type, turns
 * on the matching visual and shows a floating label for every hero in gameInfo, then starts a
 * timer. FixedUpdate polls that timer and, once it is done, clears the flag and turns the visuals
 * off. It then removes itself from the manager's list and destroys its GameObject. The manager
 * keeps one instance per type by extending the running timer instead of creating a second one, and
 * ssh must be set by Init before the first FixedUpdate.
 */
using UnityEngine;
using System;

public class ShrineEffect : MonoBehaviour
{
	public ShrineStoneType stoneType;
	public SmoothStepHelper ssh;

	public void Init(ShrineStoneType newStoneType)
	{
		stoneType = newStoneType;

		// This can be moved to the spawned ShrineHealthRegenEffectsPrefab, but for now I'm doing it all here.
		float totalTime;
		// Each of the six handled types lasts 60 seconds. An unhandled type logs an error and gets
		// a 1-second timer, after which FixedUpdate's default branch logs again and destroys the
		// object.
		switch(newStoneType) {
			case ShrineStoneType.Regen:
				ShrineEffectsManager.Global.healthRegenEffectIsActive = true;
				totalTime = 60f;
				
				// The hero list is read through the manager's hero reference.
				for(int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
					Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
					// The particle object is activated first, because emission on an inactive
					// GameObject would show nothing.
					if (h.shrineHealthRegenParticles.gameObject.activeSelf == false) {
						h.shrineHealthRegenParticles.gameObject.SetActive(true);
					}
					h.shrineHealthRegenParticles.enableEmission = true;

					FloatingText.CreateFloatingText(h.floatingTextSpawnPoint.transform.position, "Health Regeneration!", FloatingText.ShrineColor, FloatingText.ShrineSize, h);
				}

				break;
			case ShrineStoneType.DoubleDamage:
				ShrineEffectsManager.Global.doubleDamageEffectIsActive = true;
				totalTime = 60f;
				
				for(int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
					Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
					// Only a Weapon2 equipped at this moment that has a doubleDamageEffect gets
					// the visual; other heroes still get the floating label.
					Weapon2 w = h.inventory.equippedItem.GetComponent<Weapon2>();
					if (w  &&  w.doubleDamageEffect) {
						w.doubleDamageEffect.SetActive(true);
					}

					FloatingText.CreateFloatingText(h.floatingTextSpawnPoint.transform.position, "Double Damage!", FloatingText.ShrineColor, FloatingText.ShrineSize, h);
				}

				break;
			case ShrineStoneType.Haste:
				ShrineEffectsManager.Global.hasteEffectIsActive = true;
				totalTime = 60f;
				
				for(int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
					Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
					// The haste visual hangs on the hero, not the weapon, so no weapon check is
					// needed.
					h.hasteEffect.SetActive(true);

					FloatingText.CreateFloatingText(h.floatingTextSpawnPoint.transform.position, "Swiftness!", FloatingText.ShrineColor, FloatingText.ShrineSize, h);
				}
				
				break;
			case ShrineStoneType.Wealth:
				ShrineEffectsManager.Global.wealthEffectIsActive = true;
				totalTime = 60f;

				for(int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
					Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
					// Like haste, the wealth visual hangs on the hero itself.
					h.wealthEffect.SetActive(true);

					FloatingText.CreateFloatingText(h.floatingTextSpawnPoint.transform.position, "Wealth!", FloatingText.ShrineColor, FloatingText.ShrineSize, h);
				}

				break;
            case ShrineStoneType.Cold:
                ShrineEffectsManager.Global.coldEffectIsActive = true;
                totalTime = 60f;

                for (int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
                    Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
                    // Same equipped-weapon lookup as for double damage.
                    Weapon2 w = h.inventory.equippedItem.GetComponent <Weapon2>();
                    if (w  &&  w.coldEffect) {
                        w.coldEffect.SetActive(true);
                    }

					FloatingText.CreateFloatingText(h.floatingTextSpawnPoint.transform.position, "Chilling!", FloatingText.ShrineColor, FloatingText.ShrineSize, h);
                }

                break;
            case ShrineStoneType.Fire:
                ShrineEffectsManager.Global.fireEffectIsActive = true;
                totalTime = 60f;

                for (int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
                    Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
                    // Same equipped-weapon lookup as for double damage.
                    Weapon2 w = h.inventory.equippedItem.GetComponent<Weapon2>();
                    if (w  &&  w.fireEffect) {
                        w.fireEffect.SetActive(true);
                    }

					FloatingText.CreateFloatingText(h.floatingTextSpawnPoint.transform.position, "Fire!", FloatingText.ShrineColor, FloatingText.ShrineSize, h);
                }

                break;
			default:
				totalTime = 1f;
				Debug.LogError("ShrineEffect does not have case to init for ShrineStoneType " + stoneType, gameObject);
				break;
		}

		// The timer is created after the switch so that every branch has set totalTime. The
		// manager later extends this same helper on repeat activations.
		ssh = SmoothStepHelper.CreateWithDuration(totalTime);
	}

	void FixedUpdate()
	{
		// Because expiry is checked in FixedUpdate, the effect ends on a physics step.
		if ( ssh.IsDone() ) {
			switch(stoneType) {
				case ShrineStoneType.Regen:
					ShrineEffectsManager.Global.healthRegenEffectIsActive = false;

					for(int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
						Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
						// Only emission is stopped; the particle object stays active, which is why
						// Init checks activeSelf.
						h.shrineHealthRegenParticles.enableEmission = false;
					}
					break;
				case ShrineStoneType.DoubleDamage:
					ShrineEffectsManager.Global.doubleDamageEffectIsActive = false;

					for(int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
						Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
						// Looks up the weapon equipped at expiry, which is not necessarily the
						// weapon that was lit in Init.
						Weapon2 w = h.inventory.equippedItem.GetComponent<Weapon2>();
						if (w  &&  w.doubleDamageEffect) {
							w.doubleDamageEffect.SetActive(false);
						}
					}

					break;
				case ShrineStoneType.Haste:
					ShrineEffectsManager.Global.hasteEffectIsActive = false;

					for(int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
						Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
						// Both haste and wealth are switched off directly on each hero.
						h.hasteEffect.SetActive(false);
					}
					
					break;
				case ShrineStoneType.Wealth:
					ShrineEffectsManager.Global.wealthEffectIsActive = false;

					for(int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
						Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
						h.wealthEffect.SetActive(false);
					}
					
					break;
                case ShrineStoneType.Cold:
                    ShrineEffectsManager.Global.coldEffectIsActive = false;

                    for (int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
                        Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
                        Weapon2 w = h.inventory.equippedItem.GetComponent <Weapon2>();
                        // Same lookup of the weapon equipped at expiry as for double damage.
                        if (w  &&  w.coldEffect) {
                            w.coldEffect.SetActive(false);
                        }
                    }

                    break;
                case ShrineStoneType.Fire:
                    ShrineEffectsManager.Global.fireEffectIsActive = false;

                    for (int i = 0; i < ShrineEffectsManager.Global.hero.ui.gameInfo.heroes.Count; i++) {
                        Hero h = ShrineEffectsManager.Global.hero.ui.gameInfo.heroes[i];
                        Weapon2 w = h.inventory.equippedItem.GetComponent <Weapon2>();
                        if (w  &&  w.fireEffect) {
                            w.fireEffect.SetActive(false);
                        }
                    }

                    break;
				default:
					// Cleanup still runs below for an unhandled type.
					Debug.LogError("ShrineEffect does not have case for ShrineStoneType " + stoneType, gameObject);
					break;
			}

			// Removal comes before destruction, so the next activation of this type creates a
			// fresh effect instead of extending a destroyed one.
			ShrineEffectsManager.Global.effects.Remove(this);
			Destroy(gameObject);
		}
	}
}
