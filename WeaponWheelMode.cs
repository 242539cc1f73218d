/// <summary>
/// Weapon wheel in normal use or in edit mode; defaults Normal.
/// </summary>
public enum WeaponWheelMode
{
	Normal,
	Edit
}
