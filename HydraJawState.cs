/// <summary>
/// Two jaw motions; Opening is the default value, 0.
/// </summary>
public enum HydraJawState
{
	Opening,
	Closing
}
