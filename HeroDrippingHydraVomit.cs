using UnityEngine;

/// <summary>
/// Drips vomit from its ParticleSystem for 2 seconds; another splash restarts the timer.
/// </summary>
public class HeroDrippingHydraVomit : MonoBehaviour
{
	public void StartDripping()
	{
		GetComponent<ParticleSystem>().enableEmission = true;
		CancelInvoke();
		Invoke("StopDripping", 2f);
	}

	public void StopDripping()
	{
		GetComponent<ParticleSystem>().enableEmission = false;
	}
}
