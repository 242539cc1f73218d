using UnityEngine;

/// <summary>
/// The flames on a gib of a monster that died burning; they die down after 2 to 4 seconds.
/// </summary>
public class GibOnFire : MonoBehaviour
{
	public static Color charredColor = new Color(0.3f, 0.3f, 0.3f, 1f);

	public void Engulf()
	{
		gameObject.SetActive(true);
		GetComponent<ParticleSystem>().enableEmission = true;
		Invoke("Extinguish", Random.Range(2f, 4f));
	}

	public void Extinguish()
	{
		GetComponent<ParticleSystem>().enableEmission = false;
	}
}
