/*
 * Makes ladyT's arms thrash. Init records two poses per arm, then LateUpdate eases each arm
 * between them over 0.3 seconds and swaps the ends each time. Wriggle jitters the body's z angle
 * every 0.1 seconds.
 */
using UnityEngine;

public class KidnappingThrashing : MonoBehaviour
{
	public Transform leftArm;
	public Transform rightArm;
	
	public Quaternion leftArmQA;
	public Quaternion leftArmQB;
	public Quaternion rightArmQA;
	public Quaternion rightArmQB;
	
	public SmoothStepHelper ssh;
	
	public void Init()
	{
		leftArm.localEulerAngles = new Vector3(0,0,87.10999f);
		leftArmQA = leftArm.localRotation;
		Vector3 newE = leftArm.localEulerAngles;
		newE.z = 164.33f;
		leftArm.localEulerAngles = newE;
		leftArmQB = leftArm.localRotation;
		
		rightArm.localEulerAngles = new Vector3(0,0,206.32f);
		rightArmQA = rightArm.localRotation;
		Vector3 newERA = rightArm.localEulerAngles;
		newERA.z = 88.19999f;
		rightArm.localEulerAngles = newERA;
		rightArmQB = rightArm.localRotation;
		
		// The initial swap means the first sweep runs from the second pose back to the first.
		SwitchDirections();
		GetComponent<KidnappingThrashing>().enabled = true;
		// Wriggle first runs after 0.7 seconds, then reschedules itself on each call.
		Invoke ("Wriggle", 0.7f);
	}
	
	public void Wriggle()
	{
		Vector3 newE = transform.localEulerAngles;
		// Each call sets a random z angle within a two-degree band.
		newE.z = Random.Range(95.28f, 97.28f);
		transform.localEulerAngles = newE;
		Invoke ("Wriggle", 0.1f);
	}
	
	public void SwitchDirections()
	{
		// Swaps the A and B poses of both arms and restarts the 0.3 second timer.
		Quaternion newQ = Quaternion.identity;
		Quaternion tempQ = Quaternion.identity;
		
		newQ = leftArmQB;
		tempQ = leftArmQA;
		leftArmQA = newQ;
		leftArmQB = tempQ;
		
		newQ = rightArmQB;
		tempQ = rightArmQA;
		rightArmQA = newQ;
		rightArmQB = tempQ;
		
		ssh = SmoothStepHelper.CreateWithDuration(0.3f);
	}
	
	public void LateUpdate()
	{
		float p = Mathf.SmoothStep(0,1,ssh.GetPercentage());
		leftArm.localRotation = Quaternion.Lerp(leftArmQA, leftArmQB, p);
		rightArm.localRotation = Quaternion.Lerp(rightArmQA, rightArmQB, p);
		
		if(ssh.IsDone())
		{
			SwitchDirections();
		}
	}
}
