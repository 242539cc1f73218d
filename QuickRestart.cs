/*
 * Serializable component holding one integer field, kittensToKill, and no methods.
 */
using UnityEngine;
using System;

[Serializable]
public class QuickRestart : MonoBehaviour {
	public int kittensToKill;
}
