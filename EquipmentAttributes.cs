/*
 * Rolls and describes the stats of one equipment item. AssignRandomAttributes picks how many
 * attributes to grant, either from a forced value or from a random rarity roll. It filters the
 * hero's attribute types by weapon, early-room and challenge rules, and draws distinct types whose
 * amounts grow on repeated coin flips. It then adds level-scaled base damage to weapons, chooses a
 * name and calls SetText, which builds rich-text descriptions with the stats sorted highest first.
 * Static helpers map rarity 1 to 6 to colors and names and send every other value to a seventh
 * tier.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EquipmentAttributes : MonoBehaviour
{
	/// <summary>
	/// Filled by AssignRandomAttributes and read by SetText and the comparison method.
	/// </summary>
	public List<EquipmentAttribute> attributes = new List<EquipmentAttribute>();
	public string equipmentName;
	
	/// <summary>
	/// Hex strings for rarity tiers 1 to 7, used in rich text; the Color fields below express the
	/// same seven tiers as Color values.
	/// </summary>
	public static string rarityColor1 = "#ffffff";
	public static string rarityColor2 = "#02d8ff";
	public static string rarityColor3 = "#00ff06";
	public static string rarityColor4 = "#f6ff00";
	public static string rarityColor5 = "#ff4e00";
	public static string rarityColor6 = "#b400ff";
	public static string rarityColor7 = "#ff007e";
	
	public static Color rarityColorColor1 = Color.white;
	public static Color rarityColorColor2 = new Color(2 / 255f, 216 / 255f, 1);
	public static Color rarityColorColor3 = new Color(0, 1, 6 / 255f);
	public static Color rarityColorColor4 = new Color(246 / 255f, 1, 0);
	public static Color rarityColorColor5 = new Color(1, 78 / 255f, 0);
	public static Color rarityColorColor6 = new Color(180 / 255f, 0, 1);
	public static Color rarityColorColor7 = new Color(1, 0, 126 / 255f);
	
	/// <summary>
	/// Sets the star count in SetText and selects the color and name tier; the instance getters
	/// show white for values below 1.
	/// </summary>
	public int rarity;
	public string detailedDescription;
	/// <summary>
	/// When true, a randomly rolled rarity is capped by the rooms created this game plus the rooms
	/// cleared in the previous game.
	/// </summary>
	public bool restrictRarityByRoomsCreated;
	public string condensedDescription;
	public Texture panelIconTexture;
	public bool isNew;
	
    /// <summary>
    /// Returns the value compared between items for the stat stored in PlayerPrefs: the rarity, the
    /// sum of all amounts, or the amount of the first attribute of that type, with 0 if the item
    /// has none. A missing key reads as 0 and is cast to the enum.
    /// </summary>
    public int GetValueOfChosenItemComparisonEquipmentAttributeType()
    {
        int value = 0;
        EquipmentAttributeType chosenItemComparisonEquipmentAttributeType = (EquipmentAttributeType)PlayerPrefs.GetInt("ChosenItemComparisonAttributeType");
        if (chosenItemComparisonEquipmentAttributeType == EquipmentAttributeType.INTERNAL_ItemRarity)
        {
            value = rarity;
        }
        else if (chosenItemComparisonEquipmentAttributeType == EquipmentAttributeType.INTERNAL_TotalAttributePoints)
        {
            foreach (EquipmentAttribute equipmentAttribute in attributes)
            {
                value += equipmentAttribute.amount;
            }
        }
        else
        {
            foreach (EquipmentAttribute equipmentAttribute in attributes)
            {
                if (equipmentAttribute.attributeType == chosenItemComparisonEquipmentAttributeType)
                {
                    value = equipmentAttribute.amount;
                    break;
                }
            }
        }
        return value;
    }

    /// <summary>
    /// Returns the stored comparison stat; on first use it writes 501 under the key, saves through
    /// PlayerPrefsManager and returns INTERNAL_ItemRarity.
    /// </summary>
    public static EquipmentAttributeType GetChosenItemComparisonEquipmentAttributeTypeFromPlayerPrefs()
    {
        EquipmentAttributeType chosenItemComparisonEquipmentAttributeType = 0;
        if (PlayerPrefs.HasKey("ChosenItemComparisonAttributeType"))
        {
            chosenItemComparisonEquipmentAttributeType = (EquipmentAttributeType)PlayerPrefs.GetInt("ChosenItemComparisonAttributeType");
        }
        else
        {
            PlayerPrefs.SetInt("ChosenItemComparisonAttributeType", 501);
            PlayerPrefsManager.SavePlayerPrefs();
            chosenItemComparisonEquipmentAttributeType = EquipmentAttributeType.INTERNAL_ItemRarity;
        }
        return chosenItemComparisonEquipmentAttributeType;
    }
	
	/// <summary>
	/// A forceRarity above 0 sets the attribute count and rarity directly; -1 gives rarity 1 with
	/// no attributes; any other value rolls the count from hero.passives.
	/// </summary>
	public void AssignRandomAttributes(int forceRarity, Hero hero)
	{
		int numberOfAttributes = 0;
		if (forceRarity > 0)
		{
			numberOfAttributes = forceRarity;
		}
		else if (forceRarity == -1)
        {
            numberOfAttributes = 0;
		}
        else
		{
			numberOfAttributes = hero.passives.GetRandomRarityNumber();
			if (restrictRarityByRoomsCreated)
            {
                // For example, a roll of 5 with 2 rooms created and 1 cleared before is capped at
                // 3; the cap never drops below 1.
                int roomsCreated = hero.levelCreator.roomsCreated.Count + hero.levelCreator.roomsClearedInPreviousGame;
				if (numberOfAttributes > roomsCreated)
                {
                    numberOfAttributes = roomsCreated;
					if (numberOfAttributes < 1)
					{
						numberOfAttributes = 1;
					}
				}
			}
		}
		// With -1, the item still counts as rarity 1 while numberOfAttributes stays 0.
		rarity = forceRarity == -1 ? 1 : numberOfAttributes;
				
		int attributesAssigned = 0;
				
		// A Weapon2 component marks the item as a weapon; that excludes the per-weapon, melee and
		// explosion damage types and forces BaseDamage at rarity 1.
		Weapon2 weapon = GetComponent<Weapon2>();
				 
		List<EquipmentAttributeType> allAttributes = new List<EquipmentAttributeType>();
        foreach (EquipmentAttributeType e in hero.em.equipmentAttributeTypes)
		{
			bool include = true;
			if (weapon != null)
			{
				if (e == EquipmentAttributeType.AxeDamage ||
					e == EquipmentAttributeType.EmeraldDaggerDamage ||
					e == EquipmentAttributeType.FlamethrowerDamage ||
					e == EquipmentAttributeType.GrenadeDamage ||
					e == EquipmentAttributeType.IceWandDamage ||
					e == EquipmentAttributeType.KatanaDamage ||
					e == EquipmentAttributeType.RocketLauncherDamage ||
					e == EquipmentAttributeType.SpikedClubDamage ||
					e == EquipmentAttributeType.BowDamage ||
                    e == EquipmentAttributeType.ExplosionDamage ||
                    e == EquipmentAttributeType.MeleeDamage)
				{
					include = false;
				}
			
			}
			// MaxHealth is left out while at most one room has been created.
			if (include && e == EquipmentAttributeType.MaxHealth && hero.levelCreator.roomsCreated.Count <= 1)
			{
				include = false;
			}

            // Under OneHundredHealthChallenge, the four health-related stats are excluded.
            if (include && ChallengeManager.Get().currentChallenge.type == ChallengeType.OneHundredHealthChallenge)
            {
                if (e == EquipmentAttributeType.MaxHealth || e == EquipmentAttributeType.HealthRegen ||
                    e == EquipmentAttributeType.HealthOnKill || e == EquipmentAttributeType.ExtraHealthDropChance)
                {
                    include = false;
                }
            }

            if (include)
			{
                allAttributes.Add(e);
			}
		}
		
		bool baseDamageAssignedInForgeItem = false;
        // Base damage bonus equals enemy level-ups plus rarity minus 1; for example, 3 level-ups
        // on a rarity 2 item gives 4.
        int numberOfTimesLevelledUp = hero.levelCreator.numberOfTimesEnemiesHaveLevelledUp + rarity - 1;
        
        EquipmentAttribute equipmentAttribute = null;
		// Each pass removes the chosen type from the pool, so no type repeats, and the loop stops
		// early if the pool runs out.
		while (numberOfAttributes > 0 && allAttributes.Count > 0)
		{
            EquipmentAttributeType attributeType = 0;
			// A rarity 1 weapon takes BaseDamage as its single attribute; because the flag is set
			// here, that attribute gets no level-up bonus and the block after the loop adds
			// nothing.
			if (weapon != null && rarity == 1)
			{
            	attributeType = EquipmentAttributeType.BaseDamage;
				baseDamageAssignedInForgeItem = true;
			}
			else
			{
				attributeType = allAttributes[UnityEngine.Random.Range(0, allAttributes.Count)];
            }
	        allAttributes.Remove(attributeType);

	        equipmentAttribute = new EquipmentAttribute();
			equipmentAttribute.attributeType = attributeType;
			// The amount starts at rarity and, above rarity 1, gains 1 for each successful 50%
			// flip, up to rarity extra. For example, rarity 3 with heads then tails ends at 4.
			equipmentAttribute.amount = rarity;
			bool keepRolling = true;
			int rolls = 0;
			if (rarity > 1)
			{
				while (keepRolling && rolls < rarity)
				{
					if (UnityEngine.Random.Range(0f, 1f) <= 0.5f) // 50% chance
					{
						equipmentAttribute.amount++;
						rolls++;
					}
					else
					{
						keepRolling = false;
					}
				}
			}
            // A randomly drawn BaseDamage on a weapon gets the level-up bonus once; with a bonus
            // of 0 the flag stays false, and the block after the loop adds nothing either.
            if (weapon != null && equipmentAttribute.attributeType == EquipmentAttributeType.BaseDamage && !baseDamageAssignedInForgeItem && numberOfTimesLevelledUp > 0)
            {
                equipmentAttribute.amount += numberOfTimesLevelledUp;
                baseDamageAssignedInForgeItem = true;
            }
            attributes.Add(equipmentAttribute);
            numberOfAttributes--;
			attributesAssigned++;
        }

        // A weapon that drew no BaseDamage gets one appended, with the bonus as its whole amount,
        // but only when the bonus is positive.
        if (weapon != null && !baseDamageAssignedInForgeItem)
        {
            if (numberOfTimesLevelledUp > 0)
            {
                equipmentAttribute = new EquipmentAttribute();
                equipmentAttribute.attributeType = EquipmentAttributeType.BaseDamage;
                equipmentAttribute.amount = numberOfTimesLevelledUp;
                attributes.Add(equipmentAttribute);
            }
        }

        RarityNames rarityNames = GetComponent<RarityNames>();
		// Axes take their name from RarityNames directly; shields without RarityNames are named
		// Shield, and other items without it use the GameObject name.
		if (GetComponent<Axe>() != null)
		{
			equipmentName = rarityNames.GetRandomName();
		}
		else if (GetComponent<Shield>() != null)
		{
			if (rarityNames != null)
			{
				equipmentName = rarityNames.GetRandomName();
			}
			else
			{
				equipmentName = "Shield";
            }
		}
		else if (rarityNames != null)
		{
			equipmentName = rarityNames.GetRandomName();
		}
		else
		{
			equipmentName = gameObject.name;
		}
		SetText();
	}
	
	/// <summary>
	/// Rebuilds both descriptions from rarity, equipmentName and attributes. The detailed text has
	/// a colored title, one star per rarity point, the rarity name and item type, spacer lines,
	/// then one line per stat.
	/// </summary>
	public void SetText()
	{
		string rarityColor = GetRarityHexColorFromInt(rarity);
		detailedDescription = "<size=24><color=" + rarityColor + ">" + equipmentName + "</color></size>";
		detailedDescription += "\n<size=18><color=#fcff00>";
			
		for (int i = 0; i < rarity; i++)
		{
			detailedDescription += "★";
		}
		
		detailedDescription += "</color></size>";
		
		string itemType = null;
		MassiveGuiPanelItemVars itemVars = GetComponent<MassiveGuiPanelItemVars>();
		if (itemVars != null)
		{
			itemType = itemVars.itemType;
		}
				
        // Without MassiveGuiPanelItemVars, itemType stays null, and concatenating null adds
        // nothing.
        detailedDescription += "\n<size=14>" + GetRarityNameFromInt(rarity) + " " + itemType + "</size>";
		detailedDescription += "\n<size=1> </size>";
		detailedDescription += "<size=7>\n\u00A0\n</size>";
		
		condensedDescription = string.Empty;
		List<string> checkStrings = new List<string>();
		foreach (EquipmentAttribute equipmentAttribute in attributes)
		{
			string statName = string.Empty;
			// Types missing from this switch get an empty stat name, so only the number shows.
			switch (equipmentAttribute.attributeType)
			{
				case EquipmentAttributeType.BaseDamage: statName = " Base Damage"; break;
				case EquipmentAttributeType.CritChance: statName = "% Crit Chance"; break;
				case EquipmentAttributeType.MaxHealth: statName = " Max Health"; break;
				case EquipmentAttributeType.MovementSpeed: statName = "% Movement Speed"; break;
				case EquipmentAttributeType.AllResistances: statName = " All Resistances"; break;
				case EquipmentAttributeType.AcidResistance: statName = " Acid Resistance"; break;
				case EquipmentAttributeType.FireResistance: statName = " Fire Resistance"; break;
				case EquipmentAttributeType.LightningResistance: statName = " Lightning Resistance"; break;
				case EquipmentAttributeType.PhysicalResistance: statName = " Physical Resistance"; break;
				case EquipmentAttributeType.ExplosionDamage: statName = " Explosion Damage"; break;
				case EquipmentAttributeType.MeleeDamage: statName = " Melee Damage"; break;
				case EquipmentAttributeType.HealthRegen: statName = " Health Regen"; break;
				case EquipmentAttributeType.ExtraCoins: statName = " Coin Find"; break;
				case EquipmentAttributeType.ExtraHealthDropChance: statName = "% Health Find"; break;
				case EquipmentAttributeType.ExtraSouls: statName = " Soul Find"; break;
				case EquipmentAttributeType.ReducedStunDuration: statName = "% Reduced Stun Duration"; break;
				case EquipmentAttributeType.HealthOnHit: statName = " Health Steal"; break;
                case EquipmentAttributeType.HealthOnKill: statName = " Health on Kill"; break;
				case EquipmentAttributeType.AxeDamage: statName = " Axe Damage"; break;
				case EquipmentAttributeType.EmeraldDaggerDamage: statName = " Emerald Dagger Damage"; break;
				case EquipmentAttributeType.FlamethrowerDamage: statName = " Flamethrower Damage"; break;
				case EquipmentAttributeType.GrenadeDamage: statName = " Grenade Damage"; break;
				case EquipmentAttributeType.IceWandDamage: statName = " Ice Wand Damage"; break;
				case EquipmentAttributeType.KatanaDamage: statName = " Katana Damage"; break;
				case EquipmentAttributeType.RocketLauncherDamage: statName = " Rocket Launcher Damage"; break;
				case EquipmentAttributeType.SpikedClubDamage: statName = " Spiked Club Damage"; break;
				case EquipmentAttributeType.BowDamage: statName = " Bow & Arrow Damage"; break;
			}
			// Each amount is zero-padded to 4 digits as a sort prefix, so sorting the strings
			// orders them by amount; for example, 12 becomes 0012+12 Base Damage.
			string attributeAmount = equipmentAttribute.amount.ToString();
			while (attributeAmount.Length < 4)
			{
				attributeAmount = "0" + attributeAmount;
			}
			checkStrings.Add(attributeAmount + "+" + equipmentAttribute.amount + statName);
		}
		checkStrings.Sort();
		// Reversing after the sort puts the highest amounts first; equal amounts end up ordered by
		// stat text, descending.
		checkStrings.Reverse();
		for (int q = 0; q < checkStrings.Count; q++)
		{
			// Strips the 4-character prefix, leaving for example +12 Base Damage.
			checkStrings[q] = checkStrings[q].Substring(4);
		}
		
		foreach (string checkString in checkStrings)
		{
			detailedDescription += "\n" + checkString;
			
			// The condensed text gets newlines only between entries, while each detailed line
			// starts with one.
			if (condensedDescription.Length > 0)
			{
				condensedDescription += "\n";
			}
			condensedDescription += checkString;
		}
	}

	/// <summary>
	/// Maps 1 to 6 to their tier colors and every other value, including 0 and negatives, to the
	/// seventh.
	/// </summary>
	public static string GetRarityHexColorFromInt(int rarity)
	{
		string rarityHexColor = null;
        switch (rarity)
        {
            case 1: rarityHexColor = rarityColor1; break;
            case 2: rarityHexColor = rarityColor2; break;
            case 3: rarityHexColor = rarityColor3; break;
            case 4: rarityHexColor = rarityColor4; break;
            case 5: rarityHexColor = rarityColor5; break;
            case 6: rarityHexColor = rarityColor6; break;
            default: rarityHexColor = rarityColor7; break; // 7+
        }
        return rarityHexColor;
	}
	
	/// <summary>
	/// Guards rarity below 1, which the static mapper would otherwise send to the seventh tier.
	/// </summary>
	public Color GetRarityColorColor()
	{
		if (rarity < 1)
		{
			return Color.white;
		}
        return GetRarityColorColorFromInt(rarity);
	}
	
	public string GetRarityHex()
	{
		if (rarity < 1)
		{
			return "#ffffff";
		}
        return GetRarityHexColorFromInt(rarity);
    }
	
	public static Color GetRarityColorColorFromInt(int rarity)
	{
		Color rarityColor = Color.clear;
        switch (rarity)
        {
            case 1: rarityColor = rarityColorColor1; break;
            case 2: rarityColor = rarityColorColor2; break;
            case 3: rarityColor = rarityColorColor3; break;
            case 4: rarityColor = rarityColorColor4; break;
            case 5: rarityColor = rarityColorColor5; break;
            case 6: rarityColor = rarityColorColor6; break;
            default: rarityColor = rarityColorColor7; break; // 7+
        }
        return rarityColor;
	}
	
	/// <summary>
	/// Uses the same tiers: 1 to 6 are named, and any other value returns Otherworldly.
	/// </summary>
	public static string GetRarityNameFromInt(int rarity)
	{
		string rarityName = null;
        switch (rarity)
        {
            case 1: rarityName = "Basic"; break;
            case 2: rarityName = "Uncommon"; break;
            case 3: rarityName = "Fabled"; break;
            case 4: rarityName = "Rare"; break;
            case 5: rarityName = "Legendary"; break;
            case 6: rarityName = "Mythical"; break;
            default: rarityName = "Otherworldly"; break; // 7+
        }
        return rarityName;
    }
}
