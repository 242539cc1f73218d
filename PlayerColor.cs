/// <summary>
/// Names eight player colours; a new field defaults to Green.
/// </summary>
public enum PlayerColor {
	Green,
	Red,
	Blue,
	Pink,
	Purple,
	Turquoise,
	Orange,
	Yellow
}
