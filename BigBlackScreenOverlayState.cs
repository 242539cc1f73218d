/// <summary>
/// Two overlay states; HidingOverlay is the default value, 0.
/// </summary>
public enum BigBlackScreenOverlayState { HidingOverlay, ShowingOverlay }
