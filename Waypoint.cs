/*
 * Randomly rotates and may mirror its pattern on start, and looks up the shared WaypointManager
 * and level creator through the hero. A collider tagged Hero entering or staying in the trigger
 * goes through ProcessTrigger, which reads the manager and level creator that Start fills in. A
 * waypoint already held as waypointA or waypointB is left alone; any other becomes waypointB,
 * paired with the current room.
 */
using UnityEngine;

[System.Serializable]
public class Waypoint : InteractiveObject
{
	static public float swirlDuration = 1.3f;
	
	public GameObject pattern;
	
	public WaypointManager waypointManager;
	
	public LevelCreator levelCreator;
	
	public Vector2 heroSpawnVector;
	
	public AudioSource arrivalSound;
	public AudioSource departureSound;
	
	public void Start()
	{
		Hero hero = Hero.GetHero();
		
		Vector3 localEulerAngles = pattern.transform.localEulerAngles;
		localEulerAngles.z = Random.Range(0f, 360f);
		pattern.transform.localEulerAngles = localEulerAngles;
		
		Vector3 localScale = pattern.transform.localScale;
		// The integer overload excludes the upper bound, so this is 0 or 1, giving even odds of a
		// mirrored pattern.
		localScale.x = Random.Range(0, 2) == 0 ? 1 : -1;
		pattern.transform.localScale = localScale;
		
		waypointManager = hero.ui.GetComponent<WaypointManager>();
		levelCreator = hero.levelCreator;
	}
	
	private void OnTriggerStay2D(Collider2D coll)
	{	
		// Handling stay as well as enter repeats the check each physics step while the hero
		// overlaps.
		ProcessTrigger(coll);
	}
	
	public void OnTriggerEnter2D(Collider2D coll)
	{
		ProcessTrigger(coll);
	}
	
	private void ProcessTrigger(Collider2D coll)
	{
		if (coll.gameObject.CompareTag("Hero"))
		{			
			Waypoint thisWaypoint = GetComponent(typeof(Waypoint)) as Waypoint;
			
			// if it's not waypointA or waypointB
			//  assume it must be waypointC
			//  thus, set waypointB to wherever we touched last
			if (waypointManager.waypointA != thisWaypoint && waypointManager.waypointB != thisWaypoint)
			{
				waypointManager.waypointB = thisWaypoint;
				waypointManager.roomB = levelCreator.currentLevelContainer.GetComponent<LevelCreatorRoom>();
			}
		}
	}
}
