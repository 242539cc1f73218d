/// <summary>
/// Punishment kinds, numbered from 1; each value names one penalty to enemies, healing, drops,
/// merchants, chests, resistances or level-up vials.
/// </summary>
public enum PunishmentType

{
	EnemiesAttackTwiceAsFast = 1,
	EnemiesDealDoubleDamage,
	HealthRegenIsNulled,
	ItemRaritiesForcedToBasic,
	NoAntiStunPotions,
	NoHealingPotions,
	NoCoinsFromSlainEnemies,
	NoHealingFromLadyTallowmere,
	NoHealthGlobesFromSlainEnemies,
	NoHeartsFromSlainEnemies,
	NoMerchants,
	NoTreasureChests,
	ResistancesAreNulled,
	RoomsContainDoubleEnemies,
	NoRedLevelUpVials,
	NoGreenLevelUpVials,
	NoPurpleLevelUpVials,
}
