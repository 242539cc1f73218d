/// <summary>
/// Picks one of the hero's two arms: Left (0) or Right (1).
/// </summary>
public enum ArmToUse
{
	Left,
	Right
}
