/*
 * Base class for inventory consumables that hold the owning hero, a stack count, an equip sound
 * and a description. Its Init and ResetPositions do nothing and are meant to be overridden, as the
 * potion classes do. It also builds the rich-text item description shown in the right panel,
 * chosen from the game object's tag.
 */
using UnityEngine;

[System.Serializable]
public class Consumable : InventoryItem
{
	public Hero hero;
	public int quantity;
	public AudioSource equipSound;
	public string description;

	public override void Init(Hero newHero)
	{
	}

	public virtual void ResetPositions()
	{
	}

	public string GetDescriptionForRightPanel()
	{
		// A tag other than the two handled leaves name and descriptionMixin null, which string
		// concatenation treats as empty text.
		string stringToReturn = null;
		string name = null;
		string descriptionMixin = null;
		switch (gameObject.tag) {
		case "HealthPotion":
			name = "Health Potion";
			descriptionMixin = "Restores 33-100% health";
			break;
			
		case "AntiStunPotion":
			name = "Anti-stun Potion";
			descriptionMixin = "Gives immunity against paralysing stuns" + "\n" + "Lasts 5 minutes";
			break;
		}

		// Size tags set the title at 24, the type line at 14, and a small non-breaking-space
		// spacer at size 7 before the description.
		stringToReturn = "<size=24>" + name + "</size>" + "\n" + 
						 "<size=14>Consumable</size>" + "\n" + 
						 "<size=1> " + "</size><size=7>" + "\n" + 
						 "\u00A0" + "\n" + "</size>" + descriptionMixin;
		
		// A quantity of zero leaves out the quantity line.
		if (quantity != 0) {			 
			stringToReturn += "\n\n" + "Quantity: " + quantity;
		}
		
		return stringToReturn;
	}
}
