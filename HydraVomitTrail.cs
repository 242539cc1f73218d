/*
 * Hands the trail to the current level, stops new particles and destroys the trail 0.75 s later.
 */
using UnityEngine;

public class HydraVomitTrail : MonoBehaviour
{
	public void Detatch (Hero newHero)
	{
		newHero.levelCreator.AddToCurrentLevel(gameObject);
		GetComponent<ParticleSystem>().enableEmission = false;
		Invoke("DestroyThis", 0.75f);
	}

	public void DestroyThis ()
	{
		Destroy(gameObject);
	}
}
