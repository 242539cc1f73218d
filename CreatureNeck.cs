/*
 * Rocks a neck between its rest rotation and a 1.5-degree z tilt, easing each swing over duration
 * seconds. Motion pauses while the creature flinches or the hero is in a conversation.
 */
using UnityEngine;

public class CreatureNeck : MonoBehaviour {

	public SmoothStepHelper ssh;
	public bool movingUp;
	public float duration;
	public Quaternion q;
	public Creature creature;
	public Hero hero;
	
	public void Start()
	{
		Vector3 eulerAngles = transform.localEulerAngles;
		eulerAngles.z = 1.5f;
		transform.localEulerAngles = eulerAngles;
		q = transform.localRotation;
		transform.localRotation = Quaternion.identity;
		BeginMoving();
	}
	
	public void BeginMoving()
	{
		ssh = SmoothStepHelper.CreateWithDuration(duration);
	}
	
	public void LateUpdate()
	{
		if (creature == null || !creature.isFlinching)		{
			if (hero == null || hero.currentConversation == null)			{
				float percentage = ssh.GetPercentage();
				if (movingUp)				{
					transform.localRotation = Quaternion.Lerp(Quaternion.identity, q, Mathf.SmoothStep(0.0f, 1.0f, percentage));
				}				
				else  				{
					transform.localRotation = Quaternion.Lerp(q, Quaternion.identity, Mathf.SmoothStep(0.0f, 1.0f, percentage));
				}
			}
		}
		// The direction still toggles when the timer ends, even while motion is paused.
		if (ssh.IsDone())		{
			movingUp = movingUp ? false : true;
			BeginMoving();
		}
	}
}
