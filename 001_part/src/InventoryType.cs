public enum InventoryType
{
	Weapons
}
