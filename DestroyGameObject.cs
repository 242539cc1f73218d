/*
 * Destroys its own game object on its first Update.
 */
using UnityEngine;

public class DestroyGameObject : MonoBehaviour
{
	public void Update()
	{
		Destroy(gameObject);
	}
}
