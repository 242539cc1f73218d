/// <summary>
/// Shared text constant for the word Challenge.
/// </summary>
public static class StringManager {
	public const string Challenge = "Challenge";
}
