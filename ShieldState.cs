/// <summary>
/// Whether a shield is lowered or raised; new fields start Lowered.
/// </summary>
public enum ShieldState
{
	Lowered,
	Raised
}
