/*
 * Holds inspector references to a gradient object and particle system.
 */
using UnityEngine;

public class RocketColdEffect : MonoBehaviour {
	
	public GameObject circleGradient;
	public ParticleSystem particles;
	
}
