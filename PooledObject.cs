using UnityEngine;

// Marks an object the PoolManager may hand out again.
public class PooledObject : MonoBehaviour {
	public void AddToPool() {
		gameObject.SetActive(false);
		PoolManager.Global.pooledObjects.Add(this);
	}
}
