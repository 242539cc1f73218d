using UnityEngine;

/// <summary>
/// Grows the cloud's circle collider to full size over growDuration, and shrinks it away once the
/// cloud ends.
/// </summary>
public class PoisonCloudColliderResizer : MonoBehaviour
{
	public CircleCollider2D circleCollider;
	public float fullRadius;
	public float growDuration = 1f;
	public float shrinkDuration = 2.5f;
	public float startRadius;
	public PoisonCloudState state;
	public SmoothStepHelper ssh;

	public void Start()
	{
		circleCollider = GetComponent<CircleCollider2D>();
		fullRadius = circleCollider.radius;
		startRadius = 0f;
		state = PoisonCloudState.Growing;
		ssh = SmoothStepHelper.CreateWithDuration(growDuration);
	}

	public void Shrink()
	{
		startRadius = circleCollider.radius;
		state = PoisonCloudState.Shrinking;
		ssh = SmoothStepHelper.CreateWithDuration(shrinkDuration);
	}

	public void Update()
	{
		float endRadius = (state == PoisonCloudState.Growing) ? fullRadius : 0f;
		circleCollider.radius = Mathf.SmoothStep(startRadius, endRadius, ssh.GetPercentage());
	}
}
