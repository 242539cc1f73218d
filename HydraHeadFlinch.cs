/*
 * Plays a two-stage flinch on a hydra head. Flinch records the current pose and random targets,
 * and Update blends toward them. After a short pause, BeginRecovering blends back to facing the
 * hero, and Unflinch returns control to HydraHead. While the flinch runs, the head movers, the
 * HydraHead component and its vomit loop are switched off, and the boss's isFlinching flag is held
 * true.
 */
using UnityEngine;

public class HydraHeadFlinch : MonoBehaviour
{
	public SmoothStepHelper ssh;
	public float origZAngle;
	public Vector3 origPosition, targetPosition;
	public Quaternion origQ, targetQ;
	public HydraFlinchState state;
	public Quaternion origJawLocalQ, targetJawLocalQ;
	public HydraHead head;

	public void Flinch ()
	{
		CancelInvoke();
		state = HydraFlinchState.Flinching;
		origZAngle = transform.localEulerAngles.z;
		origQ = transform.rotation;
		origPosition = transform.position;
		// The target is 1.5–2 units right and 0.4–0.5 up; the linecast on layer mask 1 shortens it
		// to the first hit point on that layer.
		Vector3 temp = transform.position + new Vector3(Random.Range(1.5f, 2f), Random.Range(0.4f, 0.5f), 0f);
		RaycastHit2D hit = Physics2D.Linecast(transform.position, temp, 1);
		if (hit)
		{
			targetPosition = hit.point;
		}
		else
		{
			targetPosition = temp;
		}

		// Movers write the head position every frame and would fight the blend.
		for (int i = 0; i < head.headMovers.Length; i++)
		{
			head.headMovers[i].enabled = false;
		}

		// Sets a random Z tilt of -30 to 30 only to read back the resulting world rotation as
		// targetQ, then restores the pose; the jaw target below is taken the same way.
		transform.localRotation = Quaternion.Euler(transform.localEulerAngles.x, transform.localEulerAngles.y, Random.Range(-30f, 30f));
		targetQ = transform.rotation;
		transform.rotation = origQ;

		origJawLocalQ = head.jaw.transform.localRotation;
		head.jaw.transform.localRotation = Quaternion.Euler(head.jaw.transform.localEulerAngles.x, head.jaw.transform.localEulerAngles.y, -13f);
		targetJawLocalQ = head.jaw.transform.localRotation;
		head.jaw.transform.localRotation = origJawLocalQ;

		ssh = SmoothStepHelper.CreateWithDuration(Random.Range(0.2f, 0.3f));
		head.enabled = false;
		head.CancelInvoke();

		GetComponent<HydraBody>().boss.isFlinching = true;

		GetComponent<HydraHeadFlinch>().enabled = true;
	}

	public void Update ()
	{
		// Both stages use one eased percentage from the current helper, which Flinch and
		// BeginRecovering each replace.
		float percentage = Mathf.SmoothStep(0f, 1f, ssh.GetPercentage());
		switch (state)
		{
			case HydraFlinchState.Flinching:
				transform.rotation = Quaternion.Lerp(origQ, targetQ, percentage);
				transform.position = Vector3.Lerp(origPosition, targetPosition, percentage);
				head.jaw.transform.localRotation = Quaternion.Lerp(origJawLocalQ, targetJawLocalQ, percentage);
				if (Time.time >= ssh.endTime)
				{
					for (int i = 0; i < head.headMovers.Length; i++)
					{
						head.headMovers[i].SetNewValues();
						head.headMovers[i].enabled = true;
					}

					// Invoke still fires after this component is disabled on the next line;
					// disabling it stops Update for the pause.
					Invoke("BeginRecovering", Random.Range(0.1f, 0.3f));
					GetComponent<HydraHeadFlinch>().enabled = false;
				}
				break;
			case HydraFlinchState.Recovering:
				// LookAtHero writes the facing rotation into the transform, which is read back as
				// the moving target and then overwritten by the blend from the pose captured in
				// BeginRecovering.
				GetComponent<HydraHead>().LookAtHero();
				targetQ = transform.rotation;
				transform.rotation = Quaternion.Lerp(origQ, targetQ, percentage);
				// The jaw eases from the flinch angle back to its identity local rotation.
				head.jaw.transform.localRotation = Quaternion.Lerp(targetJawLocalQ, Quaternion.identity, percentage);
				if (Time.time >= ssh.endTime)
				{
					Unflinch();
				}
				break;
		}
	}

	public void BeginRecovering ()
	{
		state = HydraFlinchState.Recovering;
		ssh = SmoothStepHelper.CreateWithDuration(Random.Range(0.75f, 1f));
		origQ = transform.rotation;
		GetComponent<HydraHeadFlinch>().enabled = true;
	}

	public void Unflinch ()
	{
		GetComponent<HydraBody>().boss.isFlinching = false;
		head.enabled = true;
		// Drops any pending attack so that only this one, 0.25–1 s away, restarts the vomit loop.
		head.CancelInvoke("VomitPhase1");
		head.Invoke("VomitPhase1", Random.Range(0.25f, 1f));
		GetComponent<HydraHeadFlinch>().enabled = false;
	}
}
