/// <summary>
/// Three bow states in declaration order; IdleWithArrow is the default value, 0.
/// </summary>
public enum FriendlyBowState
{
	IdleWithArrow,
	PullingBack,
	ReleasedAndEmpty
}
