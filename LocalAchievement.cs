using UnityEngine;

/// <summary>
/// One entry of LocalAchievementManager's list; timeAchieved is a unix time, below 1 when not earned.
/// </summary>
[System.Serializable]
public class LocalAchievement
{
	public string title;
	public string description;
	public Sprite sprite;
	public double timeAchieved;
}
