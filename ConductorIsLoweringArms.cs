/*
 * Eases a Conductor's two shoulders from their current rotations back to their default local Euler
 * angles. BeginLowering records start and end rotations and enables the component. Update then
 * slerps both shoulders each frame until the SmoothStepHelper is done and disables itself.
 * LowerArmsInAMoment starts this after a short random delay.
 */
using UnityEngine;

public class ConductorIsLoweringArms : MonoBehaviour 
{
	public Conductor conductor;
	public SmoothStepHelper ssh;
	public Quaternion leftShoulderStartQ;
	public Quaternion leftShoulderEndQ;
	public Quaternion rightShoulderStartQ;
	public Quaternion rightShoulderEndQ;

	public void BeginLowering()
	{
		// Duration scales with attack speed; for example, an attackSpeed of 1.5 gives 0.6 seconds.
		ssh = SmoothStepHelper.CreateWithDuration(0.4f * conductor.attackSpeed);

		leftShoulderStartQ = conductor.leftShoulder.transform.localRotation;
		rightShoulderStartQ = conductor.rightShoulder.transform.localRotation;

		// The default Euler angles are applied briefly only to read them back as quaternions. The
		// start rotations are restored just after, so nothing visibly jumps.
		conductor.leftShoulder.transform.localEulerAngles = conductor.leftShoulderDefaultLocalEulers;
		conductor.rightShoulder.transform.localEulerAngles = conductor.rightShoulderDefaultLocalEulers;
	
		leftShoulderEndQ = conductor.leftShoulder.transform.localRotation;
		rightShoulderEndQ = conductor.rightShoulder.transform.localRotation;

		conductor.leftShoulder.transform.localRotation = leftShoulderStartQ;
		conductor.rightShoulder.transform.localRotation = rightShoulderStartQ;
		
		gameObject.GetComponent<ConductorIsLoweringArms>().enabled = true;
	}

	public void Update()
	{
		float percent = ssh.GetPercentage();
		// Applies a second ease on top of the helper's percentage before slerping.
		float smoothedPercent = Mathf.SmoothStep(0.0f, 1.0f, percent);
		
		conductor.leftShoulder.transform.localRotation = Quaternion.Slerp(leftShoulderStartQ, leftShoulderEndQ, smoothedPercent);
		conductor.rightShoulder.transform.localRotation = Quaternion.Slerp(rightShoulderStartQ, rightShoulderEndQ, smoothedPercent);

		if (ssh.IsDone()) {
			gameObject.GetComponent<ConductorIsLoweringArms>().enabled = false;
		}
	}

	public void LowerArmsInAMoment()
	{
		// Invoke calls BeginLowering by name after 0.35–0.45 seconds.
		Invoke("BeginLowering", Random.Range(0.35f, 0.45f));
	}
}
