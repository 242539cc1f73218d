using UnityEngine;

/// <summary>
/// Jitters the boss art for 0.25 seconds after a hit; the component being enabled marks an active
/// shake.
/// </summary>
public class JazzaShaker : MonoBehaviour
{
	public Vector3 origLocalPosition;

	public void BeginShaking()
	{
		// A shake during a shake keeps the first rest position.
		if (!enabled) {
			origLocalPosition = transform.localPosition;
		}
		CancelInvoke();
		Invoke("StopShaking", 0.25f);
		enabled = true;
	}

	public void StopShaking()
	{
		transform.localPosition = origLocalPosition;
		enabled = false;
	}

	public void LateUpdate()
	{
		transform.localPosition = origLocalPosition + new Vector3(Random.Range(-0.05f, 0.05f), Random.Range(-0.05f, 0.05f), 0f);
	}
}
