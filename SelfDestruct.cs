/*
 * Destroys its own GameObject when this component is disabled or when SelfDestructThis is called.
 */
using UnityEngine;

public class SelfDestruct : MonoBehaviour {

	public void SelfDestructThis() {
		Object.Destroy(gameObject);
	}

	public void OnDisable() {
		SelfDestructThis();
	}
}
