/// <summary>
/// Names the eight weapon kinds; a new field defaults to Axe.
/// </summary>
public enum WeaponType
{
	Axe,
	BaseballGrenade,
	EmeraldDagger,
	Flamethrower,
	Katana,
	IceWand,
	RocketLauncher,
	SpikedClub
}
