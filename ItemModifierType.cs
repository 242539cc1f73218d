/// <summary>
/// Item modifier kinds, numbered from 1 in declaration order; inserting a member renumbers every
/// member after it.
/// </summary>
public enum ItemModifierType
{
    MinimumDamage = 1,
    MaximumDamage,
    IgnoreTargetDefence,
    AttackerTakesDamage,
    Knockback,
    PreventMonsterHealing,
    Life,
    LifeRegen,
    LifePointsStolenPerHit,
    LifePercentageStolenPerHit,
    DamageReduction,
    MoveSpeed,
    Indestructable,
    MagicFind,
    GoldFind,
    ExtraDurability,
}
