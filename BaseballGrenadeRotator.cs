/*
 * Spins the object about z at a random rate of up to 720 degrees per second in either direction,
 * stepped on each physics tick.
 */
using UnityEngine;

public class BaseballGrenadeRotator : MonoBehaviour
{
	public float anglesPerSecond;
	
	public void BeginRotating()
	{
		anglesPerSecond = UnityEngine.Random.Range( -720f, 720f );
		GetComponent<BaseballGrenadeRotator>().enabled = true;
	}
	
	public void FixedUpdate()
	{
		Vector3 angles = transform.localEulerAngles;
		angles.z += ( anglesPerSecond * Time.fixedDeltaTime );
		transform.localEulerAngles = angles;
	}
}
