/// <summary>
/// Six shrine stone effects; a new field defaults to Regen.
/// </summary>
public enum ShrineStoneType { Regen, DoubleDamage, Haste, Wealth, Cold, Fire }
