/*
 * Swings the jaw sprite between the closedZ and openedZ angles over a given duration. OpenJaw or
 * CloseJaw sets the direction and re-enables the component. Update eases the Z angle while keeping
 * X and Y, and disables the component once the duration ends so it idles until the next call.
 */
using UnityEngine;

public class HydraJaw : MonoBehaviour
{
	public SmoothStepHelper ssh;
	public HydraJawState state;
	public static float closedZ = 364.259f;
	public static float openedZ = 325.6481f;

	public ParticleSystem spitSplash;
	public SpriteRenderer sr;

	public void OpenJaw (float duration)
	{
		ssh = SmoothStepHelper.CreateWithDuration(duration);
		state = HydraJawState.Opening;
		GetComponent<HydraJaw>().enabled = true;
	}

	public void CloseJaw (float duration)
	{
		ssh = SmoothStepHelper.CreateWithDuration(duration);
		state = HydraJawState.Closing;
		GetComponent<HydraJaw>().enabled = true;
	}

	public void Update ()
	{
		switch (state)
		{
			case HydraJawState.Opening:
				transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.SmoothStep(closedZ, openedZ, ssh.GetPercentage()));
				break;
			case HydraJawState.Closing:
				transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, Mathf.SmoothStep(openedZ, closedZ, ssh.GetPercentage()));
				break;
		}

		if (Time.time >= ssh.endTime)
		{
			GetComponent<HydraJaw>().enabled = false;
		}
	}

}
