using UnityEngine;

/// <summary>
/// Shared sound effects played through VolumeManager by objects that hold no source of their own.
/// </summary>
public class SoundHelper : MonoBehaviour
{
	public AudioSource soulSpawnSound;
	public AudioSource coinHitBlockSound;
	public AudioSource gibLandingSound;
	public AudioSource bloatGibLandingSound;
	public AudioSource bloatExplosionSound;
	public AudioSource critSound;
}
