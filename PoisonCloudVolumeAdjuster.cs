using UnityEngine;

/// <summary>
/// Fades the cloud's hiss to silence over the 2.5 s before the cloud is destroyed.
/// </summary>
public class PoisonCloudVolumeAdjuster : MonoBehaviour
{
	public AudioSource audioSource;
	public float startVolume;
	public SmoothStepHelper ssh;

	public void Awake()
	{
		audioSource = GetComponent<AudioSource>();
		enabled = false;
	}

	public void FadeOut()
	{
		startVolume = audioSource.volume;
		ssh = SmoothStepHelper.CreateWithDuration(2.5f);
		enabled = true;
	}

	public void Update()
	{
		audioSource.volume = Mathf.SmoothStep(startVolume, 0f, ssh.GetPercentage());
	}
}
