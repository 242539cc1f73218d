/*
 * Sets the draw order for a row of hydras and loops the boss music and the victory fanfare through
 * the hero's audio manager.
 */
using UnityEngine;

public class HydraManager : MonoBehaviour
{
	public Hydra[] hydras;
	public AudioSource musicA, musicB, fanfareA, fanfareB;
	public bool enableSounds;
	public GameObject starPosition;
	public Hero hero;

	public void Init (Hero newHero)
	{
		hero = newHero;
		int orderIndex = 1;
		for (int i = 0; i < hydras.Length; i++)
		{
			Hydra hydra = hydras[i];
			Vector3 temp = hydra.transform.localPosition;
			// Gives each hydra its own depth and sorting band. Hydra 1 gets z 1, order -2 for body
			// parts and -1 for the jaw; hydra 2 gets z 2, -4 and -3. Each jaw therefore sits just
			// above its own body and below the hydra before it.
			temp.z = 1f * orderIndex;
			hydra.transform.localPosition = temp;
			foreach (Component c in hydra.transform.GetComponentsInChildren(typeof(SpriteRenderer)))
			{
				if (c.gameObject.tag == "BossBody")
				{
					SpriteRenderer sr = c.GetComponent<SpriteRenderer>();
					if (sr.gameObject.name == "HydraJawSprite")
					{
						sr.sortingOrder = (orderIndex * -2) + 1;
					}
					else
					{
						sr.sortingOrder = orderIndex * -2;
					}
				}
			}
			orderIndex++;
		}
	}

	public void PlayMusic ()
	{
		if (hero == null)
		{
			hero = Hero.GetHero();
		}
		// Picks musicB while musicA is still playing, otherwise musicA, and repeats every 8
		// seconds.
		if (musicA.isPlaying)
		{
			hero.ui.vm.PlayMusic(musicB);
		}
		else
		{
			hero.ui.vm.PlayMusic(musicA);
		}
		Invoke("PlayMusic", 8f);
	}

	public bool HydrasAreAlive ()
	{
		// Returns true if any hydra is alive; an empty array gives false.
		foreach (Hydra hydra in hydras)
		{
			if (hydra.isAlive)
			{
				return true;
			}
		}
		return false;
	}

	public void PlayFanfare ()
	{
		// Cancelling all invokes also stops the PlayMusic loop before the fanfare starts; the
		// fanfare then alternates tracks every 32.255 seconds.
		CancelInvoke();
		musicA.Stop();
		musicB.Stop();
		if (fanfareA.isPlaying)
		{
			hero.ui.vm.PlayMusic(fanfareB);
		}
		else
		{
			hero.ui.vm.PlayMusic(fanfareA);
		}
		Invoke("PlayFanfare", 32.255f);
	}

	public void OnDisable ()
	{
		CancelInvoke();
	}

}
