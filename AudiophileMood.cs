/// <summary>
/// Three mood values, numbered 0 to 2 in the order declared.
/// </summary>
public enum AudiophileMood
{
	Happy,
	Sad,
	Depressed
}
