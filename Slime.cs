/*
 * Holds only the clip played when a slime dies; no behaviour.
 */
using UnityEngine;

public class Slime : MonoBehaviour
{
	public AudioClip deathSound;
}
