/*
 * Each late update briefly unparents so world scale becomes one and world rotation identity, then
 * reattaches to the Awake parent.
 */
using UnityEngine;

public class WeaponEffect : MonoBehaviour
{	
	public Transform origParent;
	
    void Awake()
    {
        origParent = transform.parent;
    }
   
    void LateUpdate()
    {
        transform.parent = null;
        transform.localScale = Vector3.one;
        transform.localRotation = Quaternion.identity;
        transform.parent = origParent;
    }
}
