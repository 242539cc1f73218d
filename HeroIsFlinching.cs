/*
 * Tilts the hero's neck while flinching and then eases it back. Flinch sets the neck to 16.4
 * degrees and schedules StopFlinching. StopFlinching opens a 0.3 s recovery window and enables
 * this component, and LateUpdate smooths the neck to 0 over that window before disabling itself.
 */
using UnityEngine;

public class HeroIsFlinching : MonoBehaviour
{

	public Hero hero;
	public GameObject neck;
	
	// Flinching Stuff
	public bool isFlinching;
	public float healthyStartTime;
	public float healthyEndTime;
	
	/// <summary>
	/// The component is disabled first so LateUpdate cannot ease the neck back during the flinch.
	/// CancelInvoke drops any pending StopFlinching, so a repeated flinch restarts the timer.
	/// </summary>
	public void Flinch ()
	{
		hero.isFlinching = true;
		
		GetComponent<HeroIsFlinching>().enabled = false;
		
		Vector3 flinchRotation = neck.transform.localEulerAngles;
		flinchRotation.z = 16.4f;
		neck.transform.localEulerAngles = flinchRotation;
		
		CancelInvoke();
		Invoke("StopFlinching", hero.passives.GetReducedStunDuration(0.3f));
		hero.interactionText.gameObject.SetActive(false);
	}
	
	public void StopFlinching ()
	{
		hero.isFlinching = false;
		
		healthyStartTime = Time.time;
		healthyEndTime = healthyStartTime + 0.3f;
		
		GetComponent<HeroIsFlinching>().enabled = true;
	}
	
	public void LateUpdate ()
	{
		// The value is progress through the 0.3 s window. For example, 0.15 s in gives 0.5, and
		// SmoothStep(16.4, 0, 0.5) sets the neck to 8.2 degrees.
		float percentage = (Time.time - healthyStartTime) / 0.3f;
		Vector3 healthyAngles = neck.transform.localEulerAngles;
		healthyAngles.z = Mathf.SmoothStep(16.4f, 0f, percentage);
		neck.transform.localEulerAngles = healthyAngles;
		
		// Past the window the angle is snapped to exactly 0 and the component turns itself off.
		if (Time.time >= healthyEndTime)
		{
			Vector3 normalRotation = neck.transform.localEulerAngles;
			normalRotation.z = 0;
			neck.transform.localEulerAngles = normalRotation;
			
			GetComponent<HeroIsFlinching>().enabled = false;
		}
	}
	
}
