/// <summary>
/// A serializable container for saved games, challenges, achievements, high scores, settings and
/// raw player-prefs bytes.
/// </summary>
[System.Serializable]
public class WiiUDataClass
{
	public byte[] playerPrefsRawData;
	public SavedGame[] savedGames;
	public SavedChallenges savedChallenges;
	public SavedLocalAchievements savedLocalAchievements;
	public HighScoreList[] highScoreLists;
	public SavedSettings savedSettings;

	public WiiUDataClass(){
		// Four save slots and ten score lists are allocated, but their elements stay null until
		// filled.
		savedGames = new SavedGame[4];
		savedChallenges = new SavedChallenges ();
		savedLocalAchievements = new SavedLocalAchievements();
		highScoreLists = new HighScoreList[10];
		savedSettings = new SavedSettings();
	}
}
