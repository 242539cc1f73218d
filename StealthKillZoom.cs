using UnityEngine;

/// <summary>
/// Eases the cameras in to three quarters of their size while a stealthed hero is near monsters,
/// and back out again.
/// </summary>
public class StealthKillZoom : MonoBehaviour
{
	public bool zoomingIn;
	public float zoomedInScale = 0.75f;
	public float duration = 0.5f;
	public float startSize;
	public float endSize;
	public SmoothStepHelper ssh;
	public CameraContainer cameraContainer;

	public void Awake()
	{
		enabled = false;
	}

	public void Zoom(bool zoomIn)
	{
		cameraContainer = MyUI.GetUI().cameraContainer;
		zoomingIn = zoomIn;
		startSize = cameraContainer.cameras[0].orthographicSize;
		endSize = zoomIn ? cameraContainer.targetSize * zoomedInScale : cameraContainer.targetSize;
		ssh = SmoothStepHelper.CreateWithDuration(duration);
		enabled = true;
	}

	public void Update()
	{
		foreach (Camera c in cameraContainer.cameras)
		{
			c.orthographicSize = Mathf.SmoothStep(startSize, endSize, ssh.GetPercentage());
		}
		if (ssh.IsDone())
		{
			enabled = false;
		}
	}
}
