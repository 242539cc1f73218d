/// <summary>
/// Three input kinds; Keyboard, the zero value, is the default.
/// </summary>
public enum LocalCoopSetupInputType {
	Keyboard,
	Xbox,
	PlayStation
}
