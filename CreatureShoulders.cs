using UnityEngine;

/// <summary>
/// Idle breathing: the shoulders rise and fall by rise units, each way taking duration seconds.
/// Hero disables it on death so the body stays still.
/// </summary>
public class CreatureShoulders : MonoBehaviour
{
	public float duration = 1f;
	public float rise = 0.02f;
	public bool movingUp;
	public SmoothStepHelper ssh;
	Vector3 restPosition;

	public void Start()
	{
		restPosition = transform.localPosition;
		ssh = SmoothStepHelper.CreateWithDuration(duration);
	}

	public void LateUpdate()
	{
		float p = Mathf.SmoothStep(0f, 1f, ssh.GetPercentage());
		transform.localPosition = restPosition + new Vector3(0f, rise * (movingUp ? p : 1f - p), 0f);
		if (ssh.IsDone()) {
			movingUp = !movingUp;
			ssh = SmoothStepHelper.CreateWithDuration(duration);
		}
	}
}
