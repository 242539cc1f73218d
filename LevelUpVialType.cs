// Red, green and purple vials, in the order of their punishments.
public enum LevelUpVialType { MaxHealth, AttackPower, Mystery }
