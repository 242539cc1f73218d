/// <summary>
/// Four spin states in declaration order; IdleIn is the default value, 0.
/// </summary>
public enum FlailKnightBallSpinnerState
{
	IdleIn,
	GoingOut,
	SpinningMax,
	GoingIn
}
