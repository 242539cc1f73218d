/// <summary>
/// Four states in declaration order; Wandering is the default value, 0.
/// </summary>
public enum FeelerState
{
	Wandering,
	ExtendingTongue,
	TongueIsLatched,
	RetractingTongue
}
