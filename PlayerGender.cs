/// <summary>
/// Male or Female; a new field defaults to Male.
/// </summary>
public enum PlayerGender {
	Male,
	Female
}
