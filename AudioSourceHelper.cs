/*
 * Keeps the audio source, defaulting to this object's own, and records its volume on Awake as
 * origVolume.
 */
using UnityEngine;

public class AudioSourceHelper : MonoBehaviour {
	public AudioSourceType type = AudioSourceType.SpatialSoundEffect;
	public AudioSource source;
	public float origVolume;

	void Awake() {
		if (source == null) source = GetComponent<AudioSource>();
		origVolume = source.volume;
	}
}
