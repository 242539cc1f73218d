using UnityEngine;

/// <summary>
/// One soul handed over to the old man: it eases to its target in half a second and vanishes.
/// </summary>
public class SoulForOldMan : MonoBehaviour
{
	public GameObject target;
	public Vector3 startPosition;
	public SmoothStepHelper ssh;

	public void Start()
	{
		startPosition = transform.position;
		ssh = SmoothStepHelper.CreateWithDuration(0.5f);
	}

	public void Update()
	{
		transform.position = Vector3.Lerp(startPosition, target.transform.position, Mathf.SmoothStep(0f, 1f, ssh.GetPercentage()));
		if (ssh.IsDone())
		{
			Destroy(gameObject);
		}
	}
}
