/*
 * Plays an impact sound at a random pitch of 0.85–1.15, then destroys its own object 1.4 s later.
 */
using UnityEngine;

public class HydraVomitExplosion : MonoBehaviour
{
	public void Init (Hero hero)
	{
		GetComponent<AudioSource>().pitch = Random.Range(0.85f, 1.15f);
		hero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
		Invoke("DestroyThis", 1.4f);
	}

	public void DestroyThis ()
	{
		Destroy(gameObject);
	}
}
