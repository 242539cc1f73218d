/*
 * Holds the hero's passive bonuses in two layers: base values raised by mystery-vial upgrades, and
 * gear_ values recomputed from equipped items. UpgradeRandomPassive picks one allowed passive,
 * raises its base value and returns the text to show. UpdateGearAmounts rebuilds every gear_ total
 * and folds the max-health total into the hero. The getters and GiveHealthOnHit add both layers
 * together, and hero must be set before any of these methods run.
 */
using System;
using System.Collections.Generic;
using UnityEngine;


[Serializable]
public class Passives
{
	public Hero hero;

	/// <summary>
	/// Integer stats; crit chance, health drop chance and stun reduction are whole percents, so 15
	/// means 15%. purpleSoulsToSpawn holds the size of the last upgrade.
	/// </summary>
	public int
	purpleSoulsToSpawn,
	critChance,
	extraCoins,
	extraHealthDropChance,
	extraSouls,
	reducedStunDuration,
	acidResistance,
	fireResistance,
	lightningResistance,
	physicalResistance,
	resistAll,
	healthOnHit,
	healthRegen,
	healthOnKill,
	gear_baseDamage,
	gear_maxHealth,
	gear_movementSpeed,
	gear_explosionDamage,
	gear_meleeDamage,
	gear_axeDamage,
	gear_emeraldDaggerDamage,
	gear_flamethrowerDamage,
	gear_grenadeDamage,
	gear_iceWandDamage,
	gear_katanaDamage,
	gear_rocketLauncherDamage,
	gear_spikedClubDamage,
	gear_bowDamage,
	gear_critChance,
	gear_extraCoins,
	gear_extraHealthDropChance,
	gear_extraSouls,
	gear_reducedStunDuration,
	gear_acidResistance,
	gear_fireResistance,
	gear_lightningResistance,
	gear_physicalResistance,
	gear_resistAll,
	gear_healthOnHit,
	gear_healthRegen,
	gear_healthOnKill;

	/// <summary>
	/// The pool UpgradeRandomPassive draws from; it must not be empty, and listing a type twice
	/// doubles its odds.
	/// </summary>
	public List<PassiveType> passiveTypes = new List<PassiveType>();
	/// <summary>
	/// The chance of climbing each rarity level after the first, compared against a roll between 0
	/// and 1.
	/// </summary>
	public float rarityChance;


	/// <summary>
	/// Returns 1 to 7: the first level always counts, each further level needs another successful
	/// roll, and counting stops at the first miss. With rarityChance 0.5 the result is 1 about half
	/// the time, 2 about a quarter of the time, and so on; a chance of 1 or more always gives 7.
	/// </summary>
	public int GetRandomRarityNumber()
	{
		int value = 0;
		for(int rarity = 0; rarity < 7; rarity++)
		{
			if(rarity == 0 || UnityEngine.Random.Range(0f, 1f) <= rarityChance)
			{
				value++;
			}
			else
			{
				break;
			}
		}


		return value;
	}


	/// <summary>
	/// Removes the old gear max-health bonus from the hero before the totals are zeroed, then adds
	/// the new total at the end, so gear counts exactly once: with 10 from old gear and 15 from new
	/// gear, 110 becomes 100 and then 115. Moving the subtraction after the reset would stack the
	/// bonuses on every call.
	/// </summary>
	public void UpdateGearAmounts()
 	{
 		// Update base stats
 		hero.maxHealth -= gear_maxHealth;


 		// Every total restarts at zero, so the tally below reflects only what is worn now.
 		gear_baseDamage = 0;
 		gear_maxHealth = 0;
 		gear_movementSpeed = 0;
 		gear_explosionDamage = 0;
 		gear_meleeDamage = 0;
 		gear_axeDamage = 0;
 		gear_emeraldDaggerDamage = 0;
 		gear_flamethrowerDamage = 0;
 		gear_grenadeDamage = 0;
 		gear_iceWandDamage = 0;
 		gear_katanaDamage = 0;
 		gear_rocketLauncherDamage = 0;
 		gear_spikedClubDamage = 0;
 		gear_bowDamage = 0;
 		gear_critChance = 0;
 		gear_extraCoins = 0;
 		gear_extraHealthDropChance = 0;
 		gear_extraSouls = 0;
 		gear_reducedStunDuration = 0;
 		gear_acidResistance = 0;
 		gear_fireResistance = 0;
 		gear_lightningResistance = 0;
 		gear_physicalResistance = 0;
 		gear_resistAll = 0;
 		gear_healthOnHit = 0;
 		gear_healthRegen = 0;
 		gear_healthOnKill = 0;

		// Find equipment attributes on hero's gear
		List<EquipmentAttributes> allGear = new List<EquipmentAttributes>();
		// The shield, equipped item, outfit and hat are collected when present and carrying
		// EquipmentAttributes; any missing piece contributes nothing.
		EquipmentAttributes shieldAttributes = null;

		if (hero.shield != null)
		{
			shieldAttributes = hero.shield.GetComponent<EquipmentAttributes>();
 			if (shieldAttributes != null)
			{
				allGear.Add(shieldAttributes);
			}
		}

 		if (hero.inventory.equippedItem != null)
 		{
 			EquipmentAttributes itemAttributes = hero.inventory.equippedItem.GetComponent<EquipmentAttributes>();
 			if (itemAttributes != null)
			{
				allGear.Add(itemAttributes);
			}
 		}

		EquipmentAttributes outfitAttributes = null;
 		if (hero.outfit != null)
 		{
			outfitAttributes = (EquipmentAttributes)hero.outfit.GetComponent(typeof(EquipmentAttributes));
 			if (outfitAttributes != null)
			{
				allGear.Add(outfitAttributes);
			}
 		}

		EquipmentAttributes hatAttributes = null;
 		if (hero.hat != null)
 		{
			hatAttributes = (EquipmentAttributes)hero.hat.GetComponent(typeof(EquipmentAttributes));
 			if (hatAttributes != null)
			{
				allGear.Add(hatAttributes);
			}
 		}

		// Tally all of the attributes
 		foreach (EquipmentAttributes attributes in allGear)
 		{
 			// Each attribute adds its amount to the matching total, so matching types across
 			// pieces stack; types with no branch here are ignored.
 			foreach (EquipmentAttribute attribute in attributes.attributes)
 			{
 				if (attribute.attributeType == EquipmentAttributeType.BaseDamage)
 				{
 					gear_baseDamage += attribute.amount;
				}
 				else if (attribute.attributeType == EquipmentAttributeType.CritChance)
 				{
 					gear_critChance += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.MaxHealth)
 				{
 					gear_maxHealth += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.MovementSpeed)
 				{
 					gear_movementSpeed += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.AllResistances)
 				{
 					gear_resistAll += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.AcidResistance)
 				{
 					gear_acidResistance += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.FireResistance)
 				{
 					gear_fireResistance += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.LightningResistance)
 				{
 					gear_lightningResistance += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.PhysicalResistance)
 				{
 					gear_physicalResistance += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.ExplosionDamage)
 				{
 					gear_explosionDamage += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.MeleeDamage)
 				{
 					gear_meleeDamage += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.HealthRegen)
 				{
 					gear_healthRegen += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.ExtraCoins)
 				{
 					gear_extraCoins += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.ExtraHealthDropChance)
 				{
 					gear_extraHealthDropChance += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.ExtraSouls)
 				{
 					gear_extraSouls += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.ReducedStunDuration)
 				{
 					gear_reducedStunDuration += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.HealthOnHit)
 				{
 					gear_healthOnHit += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.HealthOnKill)
 				{
 					gear_healthOnKill += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.AxeDamage)
 				{
 					gear_axeDamage += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.EmeraldDaggerDamage)
 				{
 					gear_emeraldDaggerDamage += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.FlamethrowerDamage)
 				{
 					gear_flamethrowerDamage += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.GrenadeDamage)
 				{
 					gear_grenadeDamage += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.IceWandDamage)
 				{
 					gear_iceWandDamage += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.KatanaDamage)
 				{
 					gear_katanaDamage += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.RocketLauncherDamage)
 				{
 					gear_rocketLauncherDamage += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.SpikedClubDamage)
 				{
 					gear_spikedClubDamage += attribute.amount;
 				}
 				else if (attribute.attributeType == EquipmentAttributeType.BowDamage)
 				{
 					gear_bowDamage += attribute.amount;
 				}
 			}
 		}

		// Update hero stats
		hero.maxHealth += gear_maxHealth;
 	}


	/// <summary>
	/// Shortens a duration by the combined percent: 20 base plus 10 gear makes 30, so 2.0 seconds
	/// becomes 1.4.
	/// </summary>
	public float GetReducedStunDuration(float duration)
	{
		return duration * (1 - ((reducedStunDuration + gear_reducedStunDuration) * 0.01f));
	}


	/// <summary>
	/// Converts the combined percent to a fraction; for example, 10 base plus 5 gear gives 0.15.
	/// </summary>
	public float GetExtraHealthDropChance()
	{
		return (extraHealthDropChance + gear_extraHealthDropChance) * 1f / 100f;
	}


	/// <summary>
	/// Heals by base plus gear health on hit, and does nothing when that sum is zero or below. The
	/// amount goes into both health and the recovery stat, shown with particles, floating text and
	/// a combat log line.
	/// </summary>
	public void GiveHealthOnHit()
	{
		int amount = healthOnHit + gear_healthOnHit;


		if(amount > 0)
		{
			hero.stats.healthRecovered += amount;
			hero.health += amount;
			hero.heartSparkles.Emit(20);
			// Switching the heart gradient off and on re-enables it, so its effect starts over
			// even if it is already showing.
			hero.heartGradient.gameObject.SetActive(false);
			hero.heartGradient.gameObject.SetActive(true);
			FloatingText.CreateFloatingText(hero.floatingTextSpawnPoint.transform.position, "+" + amount + " Health", FloatingText.HeartColor, FloatingText.HealthReceivedFontSize - 2, hero);
			hero.ui.combatLog.AddEntryWithTextures("You recovered <color=" + Heart.healingFontColor + ">" + amount + " health</color> for hitting an enemy.", hero.ui.combatLog.heartTexture);
		}
	}


	/// <summary>
	/// Raises one passive drawn at random from passiveTypes and returns text for it: [0] a short
	/// gain label, [1] a full sentence with the new total, [2] a one-unit label, while [3] is never
	/// filled. A type with no case here returns all nulls and leaves purpleSoulsToSpawn unchanged.
	/// </summary>
	public string[] UpgradeRandomPassive()
	{
		string[] values = new string[4];


		switch(passiveTypes[UnityEngine.Random.Range(0, passiveTypes.Count)])
		{
			case PassiveType.CritChance:
				int previousCritChance = critChance;
				// Random.Range with ints excludes the upper bound, so the roll is 1 to 5 before
				// the vial multiplier; a multiplier of 2 gives 2 to 10.
				int increase = UnityEngine.Random.Range(1, 6) * hero.mysteryVialMultiplier;
				critChance += increase;

				// The cap trims only the stored value: from 98, an increase of 5 stores 100, but
				// the label and purpleSoulsToSpawn still use 5.
				if(critChance > 100)
				{
					critChance = 100;
				}

				values[0] = "+" + increase + "% Crit Chance";
				values[1] = "Your critical strike chance increased from " + previousCritChance + "% to " + critChance + "%!";
				values[2] = "+1% Crit Chance";

				// Every case sets purpleSoulsToSpawn to the size of its gain.
				purpleSoulsToSpawn = increase;
			break;

			case PassiveType.ExtraCoins:
				extraCoins += hero.mysteryVialMultiplier;

				values[0] = "+" + hero.mysteryVialMultiplier + " Coin Find";
				// Singular wording is used only when the total is exactly 1.
				if(extraCoins == 1)
				{
					values[1] = "Enemies will now drop an extra coin!";
				}
				else
				{
					values[1] = "Enemies now drop " + extraCoins + " extra coins!";
				}
				values[2] = "+1 Coin Find";

				purpleSoulsToSpawn = hero.mysteryVialMultiplier;
			break;

			case PassiveType.ExtraHealthDropChance:
				// Health find and stun reduction rise by a fixed 5 per multiplier step and are
				// capped at 100, like crit chance.
				int extra = 5 * hero.mysteryVialMultiplier;
				extraHealthDropChance += extra;

				if(extraHealthDropChance > 100)
				{
					extraHealthDropChance = 100;
				}

				values[0] = "+" + extra + "% Health Find";
				values[1] = "Enemies now have an extra " + extraHealthDropChance + "% chance to drop a heart or health globe!";
				values[2] = "+1% Health Find";

				purpleSoulsToSpawn = extra;
			break;

			case PassiveType.ExtraSouls:
				extraSouls += hero.mysteryVialMultiplier;

				values[0] = "+" + hero.mysteryVialMultiplier + " Soul Find";
				if(extraSouls == 1)
				{
					values[1] = "Enemies now possess an extra soul!";
				}
				else
				{
					values[1] = "Enemies now possess " + extraSouls + " extra souls!";
				}
				values[2] = "+1 Soul Find";

				purpleSoulsToSpawn = hero.mysteryVialMultiplier;
			break;

			case PassiveType.ReducedStunDuration:
				int more = 5 * hero.mysteryVialMultiplier;
				reducedStunDuration += more;

				if(reducedStunDuration > 100)
				{
					reducedStunDuration = 100;
				}

				values[0] = "-" + more + "% Stun Duration";
				values[1] = "Stun and flinch durations against you are now " + reducedStunDuration + "% shorter!";
				values[2] = "+1% Reduced Stun Duration";

				purpleSoulsToSpawn = more;
			break;

			case PassiveType.FireResistance:
				// Resistances use the same 1 to 5 roll as crit chance but have no cap.
				int fireResistanceIncrease = UnityEngine.Random.Range(1, 6) * hero.mysteryVialMultiplier;
				fireResistance += fireResistanceIncrease;

				values[0] = "+" + fireResistanceIncrease + " Fire Resistance";
				values[1] = "Your fire resistance increased by " + fireResistanceIncrease + "!";
				values[2] = "+1 Fire Resistance";

				purpleSoulsToSpawn = fireResistanceIncrease;
			break;

			case PassiveType.LightningResistance:
				int lightningResistanceIncrease = UnityEngine.Random.Range(1, 6) * hero.mysteryVialMultiplier;
				lightningResistance += lightningResistanceIncrease;

				values[0] = "+" + lightningResistanceIncrease + " Lightning Resistance";
				values[1] = "Your lightning resistance increased by " + lightningResistanceIncrease + "!";
				values[2] = "+1 Lightning Resistance";

				purpleSoulsToSpawn = lightningResistanceIncrease;
			break;

			case PassiveType.PhysicalResistance:
				int physicalResistanceIncrease = UnityEngine.Random.Range(1, 6) * hero.mysteryVialMultiplier;
				physicalResistance += physicalResistanceIncrease;

				values[0] = "+" + physicalResistanceIncrease + " Physical Resistance";
				values[1] = "Your physical resistance increased by " + physicalResistanceIncrease + "!";
				values[2] = "+1 Physical Resistance";

				purpleSoulsToSpawn = physicalResistanceIncrease;
			break;

			case PassiveType.HealthOnHit:
				// The health passives rise by exactly the multiplier, with no cap.
				healthOnHit += hero.mysteryVialMultiplier;

				values[0] = "+" + hero.mysteryVialMultiplier + " Health Steal";
				values[1] = "Hitting an enemy now gives you +" + healthOnHit + " health!";
				values[2] = "+1 Health Steal";

				purpleSoulsToSpawn = hero.mysteryVialMultiplier;
			break;

			case PassiveType.HealthRegen:
				healthRegen += hero.mysteryVialMultiplier;

				values[0] = "+" + hero.mysteryVialMultiplier + " Health Regen";
				values[1] = "Your health rengeneration is now " + healthRegen + "!";
				values[2] = "+1 Health Regen";

				purpleSoulsToSpawn = hero.mysteryVialMultiplier;
			break;

			case PassiveType.HealthOnKill:
				healthOnKill += hero.mysteryVialMultiplier;

				values[0] = "+" + hero.mysteryVialMultiplier + " Health on Kill";
				values[1] = "Your health on kill is now " + healthOnKill + "!";
				values[2] = "+1 Health on Kill";

				purpleSoulsToSpawn = hero.mysteryVialMultiplier;
			break;

			case PassiveType.ResistAll:
				int resistAllIncrease = UnityEngine.Random.Range(1, 6) * hero.mysteryVialMultiplier;
				resistAll += resistAllIncrease;

				values[0] = "+" + resistAllIncrease + " Resist All";
				values[1] = "All your resistances increased by " + resistAllIncrease + "!";
				values[2] = "+1 Resist All";

				purpleSoulsToSpawn = resistAllIncrease;
			break;

			case PassiveType.AcidResistance:
				int acidResistanceIncrease = UnityEngine.Random.Range(1, 6) * hero.mysteryVialMultiplier;
				acidResistance += acidResistanceIncrease;

				values[0] = "+" + acidResistanceIncrease + " Acid Resistance";
				values[1] = "Your acid resistance increased by " + acidResistanceIncrease + "!";
				values[2] = "+1 Acid Resistance";

				purpleSoulsToSpawn = acidResistanceIncrease;
			break;
		}

		return values;
	}
}
