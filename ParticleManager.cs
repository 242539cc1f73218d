/*
 * Exposes scene particle systems through the static Global, which Awake sets to this instance.
 */
using UnityEngine;

public class ParticleManager: MonoBehaviour
{
	public static ParticleManager Global;

	[Header("Particle Systems")]
	public ParticleSystem smokePuffs;
	public ParticleSystem familyFriendlyHitSparks;


	private void Awake()
	{
		Global = this;
	}
}
