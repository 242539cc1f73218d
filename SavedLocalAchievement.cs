/*
 * Serializable pair of an achievement title and the double time it was achieved.
 */
using UnityEngine;
using AchievementsToolsPackage;

using System;

[Serializable]
public class SavedLocalAchievement
{
	public string title;
	public double timeAchieved;
}
