/*
 * Swings an arm between two local rotations using a SmoothStepHelper timer and swaps the ends each
 * time the timer finishes. Start builds an idle pair (35° and -35°) and an angry pair (145° and
 * 60°) by writing z angles and reading back the rotation. BecomeAngry and InitIdle switch between
 * the pairs, and angry swings use fastDuration scaled by the leaper's attackSpeed.
 */
using UnityEngine;

public class LeaperArm : MonoBehaviour
{
	public SmoothStepHelper ssh;
	public float duration;
	public float fastDuration;

	public Quaternion qA;
	public Quaternion qB;

	public Leaper leaper;

	public Quaternion qAIdle;
	public Quaternion qBIdle;

	public Quaternion qAAngry;
	public Quaternion qBAngry;

	public bool isAngry = false;

	public void Start()
	{
		Vector3 angles = transform.localEulerAngles;
		angles.z = 145f;
		transform.localEulerAngles = angles;
		qAAngry = transform.localRotation;
		angles = transform.localEulerAngles;
		angles.z = 60f;
		transform.localEulerAngles = angles;
		qBAngry = transform.localRotation;

		angles = transform.localEulerAngles;
		angles.z = 35f;
		transform.localEulerAngles = angles;
		qAIdle = transform.localRotation;
		angles = transform.localEulerAngles;
		angles.z = -35f;
		transform.localEulerAngles = angles;
		qBIdle = transform.localRotation;

		qA = qAIdle;
		qB = qBIdle;

		// The left arm gets mirrored pairs and is swapped once more, so it starts at -35° and
		// swings opposite the right arm; SwitchQuaternions also creates its timer.
		if (gameObject.name == "LeftArm") {
			Quaternion temp = qAAngry;
			qAAngry = qBAngry;
			qBAngry = temp;
			temp = qAIdle;
			qAIdle = qBIdle;
			qBIdle = temp;
			SwitchQuaternions ();
		} else {
			ssh = SmoothStepHelper.CreateWithDuration (duration);
		}
	}

	public void InitIdle()
	{
		isAngry = false;
		qA = qAIdle;
		qB = qBIdle;
	}

	public void SwitchQuaternions()
	{
		// Each swap restarts the timer, fast when angry and slow when idle.
		ssh = SmoothStepHelper.CreateWithDuration (isAngry ? fastDuration * leaper.attackSpeed : duration);

		Quaternion tempA = Quaternion.identity;
		Quaternion tempB = Quaternion.identity;

		tempA = qB;
		tempB = qA;

		qA = tempA;
		qB = tempB;
	}

	public void BecomeAngry()
	{
		isAngry = true;
		qA = qAAngry;
		qB = qBAngry;
	}

	public void Update()
	{
		if (leaper.monster.monsterIsStunned.isStunned) {
			return;
		}

		// The arm becomes angry by itself once the monster takes any damage.
		if (!isAngry && leaper.monster.health < leaper.monster.maxHealth) {
			BecomeAngry ();
		}

		// SmoothStep eases the progress, so the swing slows near both ends.
		transform.localRotation = Quaternion.Lerp(qA, qB, Mathf.SmoothStep(0f, 1f, ssh.GetPercentage() ) );
		if (ssh.IsDone()) 
		{
			SwitchQuaternions ();
		}
	}
}
