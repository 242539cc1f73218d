/*
 * Spins the hero through one full turn each time the component is enabled, then resets the
 * rotation and disables itself. The turn's length shrinks as the gear movement-speed passive
 * grows.
 */
using UnityEngine;

public class HeroIsSpinning : MonoBehaviour
{
	public Hero hero;
	public SmoothStepHelper ssh;
	
	public void OnEnable ()
	{
		if (hero == null)
		{
			hero = GetComponent<Hero>();
		}
		// The passive is treated as a percentage. For example, 20 gives p = 0.2 and a spin of 0.3
		// × 0.8 = 0.24 s. A value of 100 or more gives zero or negative length.
		float p = (hero.passives.gear_movementSpeed * 1) / 100f;
		ssh = SmoothStepHelper.CreateWithDuration(0.3f * (1f - p));
	}
	
	public void Update ()
	{
		Vector3 currentEulerAngles = transform.localEulerAngles;
		// The direction comes from facing: a non-negative X scale spins to −360 and a flipped hero
		// spins to +360.
		currentEulerAngles.z = Mathf.SmoothStep(0f, transform.localScale.x >= 0 ? -360f : 360f, ssh.GetPercentage());
		transform.localEulerAngles = currentEulerAngles;
		
		if (Time.time >= ssh.endTime)
		{
			Vector3 normalRotation = transform.localEulerAngles;
			normalRotation.z = 0;
			transform.localEulerAngles = normalRotation;
			
			GetComponent<HeroIsSpinning>().enabled = false;
		}
	}
	
}
