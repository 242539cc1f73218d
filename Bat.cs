/*
 * Holds one audio clip, squeal, assigned from outside; the class has no behaviour.
 */
using UnityEngine;

public class Bat : MonoBehaviour
{
	public AudioClip squeal;
}
