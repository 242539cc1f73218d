/*
 * Exposes the instance that ran Awake most recently through Global, along with an allowShrines
 * flag.
 */
using UnityEngine;

public class ShrineManager : MonoBehaviour {

	public static ShrineManager Global;

    public bool allowShrines;

	private void Awake() {
		Global = this;
	}
}
