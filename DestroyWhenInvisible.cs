/*
 * Destroys its game object when no camera sees its renderer.
 */
using UnityEngine;

public class DestroyWhenInvisible : MonoBehaviour
{
	public void OnBecameInvisible()
	{
		Destroy(gameObject);
	}
}
