using UnityEngine;

// Keeps an object turned toward targetObject through its ObjectIsFlipping.
public class ObjectAlwaysFacesObject : MonoBehaviour {
	public GameObject targetObject;

	void Update() {
		if (targetObject != null) {
			GetComponent<ObjectIsFlipping>().FlipTowardsX(targetObject.transform.position.x);
		}
	}
}
