/// <summary>
/// Two vertical directions; GoingUp is the default value, 0.
/// </summary>
public enum FeelerGravityState
{
	GoingUp,
	GoingDown
}
