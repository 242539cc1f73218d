/*
 * Plays short sound effects on a growing pool of AudioSources attached to this object, reached
 * through the static Global that Awake sets.
 */
using UnityEngine;

public class OneShotAudioPlayer : MonoBehaviour
{
	public static OneShotAudioPlayer Global;

	public System.Collections.Generic.List<AudioSource> audioSources;

	public AudioSource audioSource;

	private void Awake()
	{
		Global = this;
	}

	public void PlayAudioClip(AudioClip newClip, float newVolume, Hero hero)
	{
		AudioSource newSource = null;

		// The first idle source is reused; if every source is busy, a new one is added, so the
		// pool only grows.
		for (int i = 0; i < audioSources.Count; i++)
		{
			AudioSource audioSource = audioSources[i];
			
			if (!audioSource.isPlaying)
			{
				newSource = audioSource;
				break;
			}
		}

		if (!newSource)
		{
			newSource = gameObject.AddComponent<AudioSource>();
			newSource.playOnAwake = false;
			audioSources.Add(newSource);
		}

		newSource.clip = newClip;
		newSource.volume = newVolume;

		hero.ui.vm.PlaySoundEffect(newSource);
	}
}
