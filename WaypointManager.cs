/*
 * Holds two waypoint slots, each paired with the room it was recorded in.
 */
using UnityEngine;

public class WaypointManager : MonoBehaviour
{
	public Waypoint waypointA;
	public LevelCreatorRoom roomA;
	
	public Waypoint waypointB;
	public LevelCreatorRoom roomB;
}
