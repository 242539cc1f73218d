/// <summary>
/// Two play modes; Singleplayer is the default value, 0.
/// </summary>
public enum GameMode {
	Singleplayer,
	LocalCoop
}
