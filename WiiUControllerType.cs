/// <summary>
/// Two Wii U controller kinds; a new field defaults to ClassicController.
/// </summary>
public enum WiiUControllerType {
	ClassicController,
	ProController
}
