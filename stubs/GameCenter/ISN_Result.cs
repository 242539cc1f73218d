// Stand-in for the iOS Game Center plugin: results its events carry.
public class ISN_Result
{
	public bool IsSucceeded;
}

public class ISN_AchievementProgressResult : ISN_Result
{
	public AchievementTemplate info;
}

public class AchievementTemplate
{
	public string id;
	public float progress;
}
