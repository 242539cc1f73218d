/// <summary>
/// Three item kinds; Weapon is the default value, 0.
/// </summary>
public enum InventoryItemType
{
	Weapon,
	Consumable,
	MrBigguns
}
