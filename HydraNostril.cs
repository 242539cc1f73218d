using UnityEngine;

/// <summary>
/// Puffs smoke from its ParticleSystem every 2 to 4 seconds while enabled.
/// </summary>
public class HydraNostril : MonoBehaviour
{
	public void OnEnable()
	{
		CancelInvoke();
		Invoke("Puff", Random.Range(2f, 4f));
	}

	public void Puff()
	{
		GetComponent<ParticleSystem>().Emit(Random.Range(4, 8));
		Invoke("Puff", Random.Range(2f, 4f));
	}
}
