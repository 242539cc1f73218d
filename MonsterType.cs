/// <summary>
/// Eleven monster kinds; Archer, the zero value, is the default.
/// </summary>
public enum MonsterType
{
	Archer,
	Bloat,
	Conductor,
	FireMage,
	Leaper,
	Ogre,
	Zaerie,
	FlailKnight,
	Feeler,
	Bat,
	Slime
}
