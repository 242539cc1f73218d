/*
 * Holds the GUIText fields that show one high-score row, numbered by rowNumber; it has no
 * behaviour.
 */
using UnityEngine;

public class HighScoreRow : MonoBehaviour {

	public int rowNumber;

	public GUIText roomsCleared;
	public GUIText timePlayed;
	public GUIText soulsAcquired;
	public GUIText enemiesSlain;
	public GUIText eventsCompleted;
	public GUIText punishmentsActivated;
	public GUIText coinsLeftover;
	public GUIText dateAchieved;
}
