/*
 * Keeps local achievements. Get finds the tagged instance once and caches it. Start copies earned
 * times from the saved file onto entries with matching titles, and ignores saved titles that are
 * not in the list. EarnAchievementWithTitle stamps an unearned title with the current unix time,
 * then rewrites the file with every earned entry.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

/// <summary>
/// Achievements kept on this machine (object tagged LOCAL_ACHIEVEMENT_MANAGER), earned by title
/// through SendMessage and saved to the LocalAchievements file.
/// </summary>
public class LocalAchievementManager : MonoBehaviour
{
	public List<LocalAchievement> achievements = new List<LocalAchievement>();

	static LocalAchievementManager global;

	public static LocalAchievementManager Get()
	{
		// The tag search runs only while no instance is cached. If no tagged object exists, null
		// is returned and the search runs again on the next call.
		if (global == null) {
			GameObject go = GameObject.FindWithTag("LOCAL_ACHIEVEMENT_MANAGER");
			global = go != null ? go.GetComponent<LocalAchievementManager>() : null;
		}
		return global;
	}

	public void Start()
	{
		foreach (SavedLocalAchievement saved in FileLoader.GetSavedLocalAchievements().earnedAchievements) {
			LocalAchievement achievement = achievements.Find(a => a.title == saved.title);
			if (achievement != null) {
				achievement.timeAchieved = saved.timeAchieved;
			}
		}
	}

	public void EarnAchievementWithTitle(string title)
	{
		LocalAchievement achievement = achievements.Find(a => a.title == title);
		// Unknown titles and achievements already earned keep their first time.
		if (achievement == null || achievement.timeAchieved >= 1) {
			return;
		}
		achievement.timeAchieved = GetUnixTimestampFromDateTime(DateTime.Now);
		Debug.Log("Earned local achievement " + title);

		// The whole file is rebuilt from every entry at 1 or above, not appended to.
		SavedLocalAchievements save = new SavedLocalAchievements();
		foreach (LocalAchievement a in achievements) {
			if (a.timeAchieved >= 1) {
				SavedLocalAchievement s = new SavedLocalAchievement();
				s.title = a.title;
				s.timeAchieved = a.timeAchieved;
				save.earnedAchievements.Add(s);
			}
		}
		SaveLoad.SaveFile(GameSaver.GetSavePath() + "/LocalAchievements." + SaveLoad.FileExtension + ".tallowmere", save);
	}

	public static double GetUnixTimestampFromDateTime(DateTime dateTime)
	{
		// Seconds since the unix epoch in UTC, so a time one hour past it gives 3600.
		return (dateTime.ToUniversalTime() - new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc)).TotalSeconds;
	}

	public static DateTime GetDateTimeFromUnixTimestamp(double timestamp)
	{
		return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc).AddSeconds(timestamp).ToLocalTime();
	}
}
