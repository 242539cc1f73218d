/// <summary>
/// Three ways an impact is delivered; Melee is the default value, 0.
/// </summary>
public enum DamageImpactType {
	Melee,
	Ranged,
	Explosion
}
