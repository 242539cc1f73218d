/// <summary>
/// Chest states, with Opening and Closing between Closed and Open.
/// </summary>
public enum TreasureChestState
{
	Closed,
	Opening,
	Open,
	Closing
}
