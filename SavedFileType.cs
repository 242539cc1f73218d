/// <summary>
/// Names six kinds of saved data, such as settings and high scores.
/// </summary>
public enum SavedFileType {
	SavedChallenges,
	SavedLocalAchievements,
	SavedGame,
	HeroInput,
	HighScoreList,
	SavedSettings
}
