/*
 * Keeps a weapon wheel slot's quantity label in step with its consumable each frame, and removes
 * stray slot item children.
 */
using UnityEngine;
using MiscUtil;
using UnityEngine.UI;

public class WeaponWheelSlot : MonoBehaviour 
{
	public WeaponWheel weaponWheel;
	public InventoryItem correspondingInventoryItem;
	public WeaponWheelSlotItem slotItem;
	public WeaponWheelSlotItem origSlotItem;
	public void Update()
	{
		
		// Both branches need slotItem and its label. The count comes from the matched inventory
		// item. With no match and no origSlotItem, it comes from the hero's equipped item while
		// editing with a slot selected.
		if( (slotItem != null && slotItem.quantityText != null && origSlotItem == null) ||
		    (correspondingInventoryItem != null && slotItem != null && slotItem.quantityText != null && origSlotItem != null) )
		{
			if(correspondingInventoryItem != null)
			{
				Consumable cons = correspondingInventoryItem.gameObject.GetComponent<Consumable>();
				if(cons != null)
				{
					slotItem.quantityText.text = cons.quantity.ToString();
				}
			}
			else
			{
				if( weaponWheel.mode == WeaponWheelMode.Edit && weaponWheel.selectedSlot != null )
				{
					Consumable cons = weaponWheel.hero.inventory.equippedItem.GetComponent<Consumable>();
					if( cons != null )
					{
						slotItem.quantityText.text = cons.quantity.ToString();
					}
				}
			}
		}

		// Any child slot item other than slotItem and origSlotItem is destroyed.
		foreach( Transform child in transform )
		{
			WeaponWheelSlotItem wwsi = child.GetComponent<WeaponWheelSlotItem>();
			if( wwsi != null )
			{
				if( slotItem != wwsi && origSlotItem != wwsi )
				{
					Destroy( wwsi.gameObject );
				}
			}
		}
	}
}
