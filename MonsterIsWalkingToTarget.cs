using UnityEngine;

/// <summary>
/// Walks its monster along x from startSpot to the target at baseMoveSpeed, then stops walking
/// and, when a cutscene waits for the walk, starts the cutscene's next sequence.
/// </summary>
public class MonsterIsWalkingToTarget : MonoBehaviour
{
	public GameObject target;
	public Vector3 startSpot;
	public CutsceneController cutsceneController;
	public float startTime;

	public void OnEnable()
	{
		startTime = Time.time;
	}

	public void Update()
	{
		float distanceWalked = GetComponent<Monster>().baseMoveSpeed * (Time.time - startTime);
		Vector3 position = transform.position;
		position.x = Mathf.MoveTowards(startSpot.x, target.transform.position.x, distanceWalked);
		transform.position = position;

		if (position.x == target.transform.position.x) {
			enabled = false;
			GetComponent<MonsterIsWalking>().enabled = false;
			if (cutsceneController != null) {
				cutsceneController.cutscene.isPlayingEvent = false;
				cutsceneController.BeginNextSequence();
			}
		}
	}
}
