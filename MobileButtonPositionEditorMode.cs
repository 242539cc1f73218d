/// <summary>
/// Paused or Unpaused; Paused, the zero value, is the default.
/// </summary>
public enum MobileButtonPositionEditorMode
{
	Paused,
	Unpaused
}
