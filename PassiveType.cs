/// <summary>
/// Kinds of passive bonus, such as crit chance, resistances and health gains.
/// </summary>
public enum PassiveType
{
	CritChance,
	ExtraCoins,
	ExtraHealthDropChance,
	ExtraSouls,
	ReducedStunDuration,
	FireResistance,
	LightningResistance,
	PhysicalResistance,
	HealthOnHit,
	HealthRegen,
	HealthOnKill,
	ResistAll,
	AcidResistance
}
