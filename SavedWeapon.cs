using System;
using System.Collections.Generic;

[Serializable]
public class SavedWeapon {
	public string weaponType;   // Sword, feather, etc.  <<NOW DUMMY MEMBER>>
	public string equipmentName;// :: MUST BE UNIQUE AMONGST WEAPONS DATABASE AND OTHER GEAR DATABASES
	public int rarity;
	public bool isEquipped;
	/// <summary>
	/// -1 means the item is not assigned to a weapon wheel slot.
	/// </summary>
	public int weaponWheelSlotIndex = -1;
	public List<EquipmentAttribute> attributes = new List<EquipmentAttribute>();

	public SavedWeapon() {
	}
}
