/// <summary>
/// Two wing directions; GoingUp is the default value, 0.
/// </summary>
public enum FeelerWingState
{
	GoingUp,
	GoingDown
}
