using UnityEngine;

/// <summary>
/// Sways the base of a hydra body gently from side to side while the hydra lives.
/// </summary>
public class HydraBodyBase : MonoBehaviour
{
	public float swayDegrees = 2f;
	public float swaySpeed = 1.5f;

	public void Update()
	{
		Vector3 angles = transform.localEulerAngles;
		angles.z = Mathf.Sin(Time.time * swaySpeed) * swayDegrees;
		transform.localEulerAngles = angles;
	}
}
