/*
 * Moves a separate collider object, parented under the object tagged SHIELD_COLLIDERS, onto its
 * shield's position each LateUpdate.
 */
using UnityEngine;

public class ShieldCollider : MonoBehaviour
{
	public Shield shield;

	public void Awake()
	{
		transform.parent = GameObject.FindWithTag("SHIELD_COLLIDERS").transform;
	}

	public void LateUpdate()
	{
		UpdatePosition ();
	}
	
	public void UpdatePosition()
	{
		transform.position = shield.transform.position;

		Vector3 localScale = transform.localScale;
		// Mirrors the hero's facing: x scale becomes 1 or -1, and the shield's Euler angles are
		// negated when the hero faces left.
		localScale.x = (shield.hero.transform.localScale.x >= 0f ? 1 : -1);
		transform.localScale = localScale;

		transform.localEulerAngles = (shield.hero.transform.localScale.x >= 0f ? shield.transform.localEulerAngles : -shield.transform.localEulerAngles);
	}
}
