/*
 * Base component for anything the hero can carry, giving it a display name and a menu panel entry,
 * plus an Init hook that subclasses can override to prepare the item for a hero.
 */
using UnityEngine;

public class InventoryItem : MonoBehaviour {

	public InventoryItemType inventoryItemType;
	public GameObject weaponWheelSlotItemPrefab;
	
	public string flavourString;

	/// <summary>
	/// Does nothing here; Inventory.Equip calls Init on the weapon or consumable it equips.
	/// </summary>
	public virtual void Init(Hero newHero) {

	}
	
	/// <summary>
	/// Prefers the EquipmentAttributes name, then a fixed name per tag, then the GameObject name.
	/// Inventory's combat log checks for the exact text "Anti-stun Potion".
	/// </summary>
	public string GetItemName() {
		string itemName = null;
		EquipmentAttributes ea = GetComponent<EquipmentAttributes>();
		if (ea != null) {
			itemName = ea.equipmentName;
		} else {
			switch (gameObject.tag) {
			case "Axe":
				itemName = "Axe";
				break;
			case "RocketLauncher":
				itemName = "Rocket Launcher";
				break;
			case "BaseballGrenade":
				itemName = "Grenades";
				break;
			case "Katana":
				itemName = "Katana";
				break;
			case "IceWand":
				itemName = "Ice Wand";
				break;
			case "Flamethrower":
				itemName = "Flamethrower";
				break;
			case "EmeraldDagger":
				itemName = "Emerald Dagger";
				break;
			case "SpikedClub":
				itemName = "Spiked Club";
				break;
			case "HealthPotion":
				itemName = "Health Potion";
				break;
			case "AntiStunPotion":
				itemName = "Anti-stun Potion";
				break;
			default:
				itemName = gameObject.name;
				break;
			}
		}
		return itemName;
	}
	
	public MassiveGuiPanelItem CreatePanelItemForCategory(MassiveGuiCategory cat, Hero hero, Hero belongsToHero) {
		EquipmentAttributes ea = GetComponent<EquipmentAttributes>();
		// Without EquipmentAttributes the panel gets an empty description and white rarity colour.
		string detailedDescription = ea != null ? ea.detailedDescription : string.Empty;
		string rarityString = ea != null ? ea.GetRarityHex() : "#ffffff";
		
		MassiveGuiPanelItem panelItem = hero.ui.massiveGui.leftPanel.CreateItem(GetItemName(), rarityString, detailedDescription, gameObject, cat, belongsToHero);
		panelItem.descriptionLineSpacing = 1.4f;
		if (cat == hero.ui.massiveGui.weaponsCat) {
			panelItem.actionText = "Equip";
			panelItem.mobileActionText = "Equip";
			panelItem.action = MassiveGuiPanelItemAction.Equip;
		}
		panelItem.ResizeForEquipment();
		return panelItem;
	}
}
