/// <summary>
/// Declares no members; its variables still default to zero.
/// </summary>
public enum PlayerColumnOptionType
{
}
