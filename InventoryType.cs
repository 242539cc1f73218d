/// <summary>
/// A single inventory kind, Weapons, with the value 0.
/// </summary>
public enum InventoryType
{
	Weapons
}
