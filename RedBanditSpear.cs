/*
 * Declares an empty component type with only a parameterless constructor.
 */
using UnityEngine;

public class RedBanditSpear : MonoBehaviour {

	public RedBanditSpear() {}
}
