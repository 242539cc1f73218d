/*
 * Holds one challenge's display text, type, leaderboard identifiers and saved progress.
 */
using System;

[Serializable]
public class Challenge
{
	public string		title;
	public string		description;
	public ChallengeType	type;
	public string		titleHexColor;
	/// <summary>
	/// Left at 0 by NewChallenge. ChallengeManager fills this and highestRoomReached from save
	/// data, and counts values above 1 as completed.
	/// </summary>
	public double		timeAchieved;
	public int		highestRoomReached;
	public int		steamLeaderboardIndex;
	public string		iosLeaderboardID;
	
	public static Challenge NewChallenge ( string newTitle, string newDescription, ChallengeType newType, string newTitleHexColor, int newSteamLeaderboardIndex, string newIosLeaderboardID )
	{
		return new Challenge
		{
			title				= newTitle,
			description			= newDescription,
			type				= newType,
			titleHexColor		= newTitleHexColor,
			steamLeaderboardIndex = newSteamLeaderboardIndex,
			iosLeaderboardID	= newIosLeaderboardID
		};
	}
}
