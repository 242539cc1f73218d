/*
 * Bobs the ogre's right arm between 65 and 80 degrees on z while it holds a bottle. It alternates
 * raise and lower segments that each last 1.5×attackSpeed seconds.
 */
using UnityEngine;

public class OgreIsHoldingBottle : MonoBehaviour {

	public Ogre ogre;
	public SmoothStepHelper ssh;
	public static float high = 80f;
	public static float low = 65f;
	public bool isRaising;

	public void Awake()
	{
		Raise();
	}

	public void Raise()
	{
		isRaising = true;
		// Segment length follows attackSpeed. At 0.5, each raise or lower takes 0.75 seconds.
		ssh = SmoothStepHelper.CreateWithDuration(1.5f*ogre.attackSpeed);
	}

	public void Lower()
	{
		isRaising = false;
		ssh = SmoothStepHelper.CreateWithDuration(1.5f*ogre.attackSpeed);
	}

	public void Update()
	{
		if (isRaising) {
			// Raising.
			var localEulerAngles = ogre.rightArm.transform.localEulerAngles;
			localEulerAngles.z = Mathf.SmoothStep(low, high, ssh.GetPercentage());
			ogre.rightArm.transform.localEulerAngles = localEulerAngles;
		} else {
			// Lowering.
			var localEulerAngles = ogre.rightArm.transform.localEulerAngles;
			localEulerAngles.z = Mathf.SmoothStep(high, low, ssh.GetPercentage());
			ogre.rightArm.transform.localEulerAngles = localEulerAngles;
		}

		// When a segment ends, the direction reverses, so the arm keeps bobbing until this
		// component is disabled.
		if (Time.time >= ssh.endTime)
		{
			if (isRaising)
			{
				Lower();
			}
			else
			{
				Raise();
			}
		}
	}
}
