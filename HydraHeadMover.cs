/*
 * Makes a hydra head bob by easing one axis of its position toward points just off headSpot,
 * flipping direction on each leg. Each mover writes only its own axis, so an X mover and a Y mover
 * can drive the same head together.
 */
using UnityEngine;

public class HydraHeadMover : MonoBehaviour
{
	public bool xAxis;
	public bool increasing;
	public float amount;
	public SmoothStepHelper ssh;
	public HydraHead head;
	public float startValue, endValue;
	public float xDuration, yDuration;
	public Vector3 lastPosition;

	public void Awake ()
	{
		xDuration = Random.Range(1.25f, 1.75f);
		yDuration = Random.Range(1f, 1.5f);
		increasing = Random.Range(0, 2) == 0 ? true : false;
		SetNewValues();
		// A second reseed at a random 0–1 s offset keeps movers from starting in step.
		Invoke("SetNewValues", Random.Range(0f, 1f));
	}

	public void Update ()
	{
		if (xAxis)
		{
			Vector3 temp = head.transform.position;
			temp.x = Mathf.SmoothStep(startValue, endValue, ssh.GetPercentage());
			head.transform.position = temp;
			
		}
		else
		{
			Vector3 temp = head.transform.position;
			temp.y = Mathf.SmoothStep(startValue, endValue, ssh.GetPercentage());
			head.transform.position = temp;
		}

		if (Time.time >= ssh.endTime)
		{
			SetNewValues();
		}
	}

	public void SetNewValues ()
	{
		// Alternates sides. For example, with headSpot.x at 5, legs of +0.6 and then -0.3 end at
		// 5.6 and 4.7.
		increasing = increasing ? false : true;
		amount = xAxis ? Random.Range(0.1f, 1f) : Random.Range(0.1f, 0.5f);
		if (!increasing)
		{
			amount *= -1f;
		}
		ssh = SmoothStepHelper.CreateWithDuration(xAxis ? xDuration : yDuration);
		if (xAxis)
		{
			// Starting from the current position keeps each new leg free of jumps, including the
			// first leg after a flinch.
			startValue = head.transform.position.x;
			endValue = head.headSpot.transform.position.x;
		}
		else
		{
			startValue = head.transform.position.y;
			endValue = head.headSpot.transform.position.y;
		}
		endValue += amount;
	}
}
