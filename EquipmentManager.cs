/*
 * Holds the hero's collected outfits, hats and shields, plus the attribute type pool that
 * EquipmentAttributes draws from. For a shield, AcquireEquipment inserts it before the first
 * stored shield of lower rarity, so the list runs from highest rarity down. Objects that are none
 * of the three log a warning.
 */
using System;
using UnityEngine;
using System.Collections.Generic;

public class EquipmentManager : MonoBehaviour
{
    public Hero hero;
    public List<Outfit> outfits = new List<Outfit>();
	public List<Hat> hats = new List<Hat>();
	public List<Shield> shields = new List<Shield>();
	public List<EquipmentAttributeType> equipmentAttributeTypes = new List<EquipmentAttributeType>();
	
	public void AcquireEquipment(GameObject go)
	{
		Outfit outfit = go.GetComponent<Outfit>();
		Hat hat = go.GetComponent<Hat>();
		Shield shield = go.GetComponent<Shield>();
		
		EquipmentAttributes attributes = null;
		EquipmentAttributes equipmentAttributes = go.GetComponent<EquipmentAttributes>();
		
		// -10 means no lower-rarity shield was found, so the shield is appended and lands after
		// any shields of equal rarity.
		int position = -10;
		if (outfit != null)
		{
		}
		else if (hat != null)
		{
		}
		else if (shield != null)
		{
			if (shields.Count > 0)
			{
				foreach (Shield e in shields)
				{
					attributes = e.GetComponent<EquipmentAttributes>();
					if (equipmentAttributes.rarity > attributes.rarity)
					{
						position = shields.IndexOf(e);
						break;
					}
				}
			}
			if (position >= 0)
			{
				shields.Insert(position, shield);
			}
			else
			{
				shields.Add(shield);
			}
		}
		else
		{
			Debug.LogWarning(go.name + " is not an Outfit, Hat, nor Shield.");
			return;
		}
    }
}
