/// <summary>
/// Two states; Idle, as the zero value, is any unset field's default.
/// </summary>
public enum LevelCreatorState { Idle, CreatingLevel }
