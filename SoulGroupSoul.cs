using UnityEngine;

/// <summary>
/// A soul in a soul group keeps the place in the group it was made with.
/// </summary>
public class SoulGroupSoul : MonoBehaviour
{
	public Vector3 origLocalPosition;

	public void Awake()
	{
		origLocalPosition = transform.localPosition;
	}
}
