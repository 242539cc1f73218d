using UnityEngine;

/// <summary>
/// Rocks the monster between 1.4 and -1.4 degrees every 0.1 seconds while it walks.
/// </summary>
public class MonsterIsWalking : MonoBehaviour
{
	public void OnEnable()
	{
		CancelInvoke();
		InvokeRepeating("Tilt", 0f, 0.1f);
	}

	public void OnDisable()
	{
		CancelInvoke();
		Vector3 noZRotation = transform.localEulerAngles;
		noZRotation.z = 0f;
		transform.localEulerAngles = noZRotation;
	}

	public void Tilt()
	{
		Vector3 angles = transform.localEulerAngles;
		angles.z = (angles.z > 340f) ? 1.4f : 358.6f;
		transform.localEulerAngles = angles;
	}
}
