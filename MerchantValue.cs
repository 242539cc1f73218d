/*
 * Serializable component storing a single coin amount on an object.
 */
using UnityEngine;

[System.Serializable]
public class MerchantValue : MonoBehaviour {
	public int coins;
}
