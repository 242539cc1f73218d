/// <summary>
/// Two flinch phases; Flinching is the default value, 0.
/// </summary>
public enum HydraFlinchState
{
	Flinching,
	Recovering
}
