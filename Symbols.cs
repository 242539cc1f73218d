/// <summary>
/// Shared symbol strings for use in UI text.
/// </summary>
public static class Symbols {
	public const string Checkmark = "\u2713";
}
