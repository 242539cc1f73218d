/// <summary>
/// Five states in declaration order; Idle is the default value, 0.
/// </summary>
public enum BloatState
{
	Idle,
	Patrolling,
	Exclaiming,
	JumpingTowardsHero,
	Suiciding
}
