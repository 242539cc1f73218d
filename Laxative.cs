/*
 * Serializable MonoBehaviour that only holds two inspector-assigned AudioSource fields and defines
 * no methods.
 */
using UnityEngine;
using System;

[Serializable]
public class Laxative : MonoBehaviour {
	public AudioSource spawnSound;
	public AudioSource throwSound;
}
