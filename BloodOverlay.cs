using UnityEngine;

/// <summary>
/// Screen blood shown when a lone hero takes damage: Enable shows it at startAlpha, then it fades
/// out over duration seconds and switches itself off.
/// </summary>
public class BloodOverlay : MonoBehaviour
{
	public GUITexture overlay;
	public float startAlpha = 0.5f;
	public float duration = 1f;
	public SmoothStepHelper ssh;

	public void Enable()
	{
		// Each hit restarts the fade at full strength.
		ssh = SmoothStepHelper.CreateWithDuration(duration);
		gameObject.SetActive(true);
	}

	public void Update()
	{
		Color color = overlay.color;
		color.a = Mathf.SmoothStep(startAlpha, 0f, ssh.GetPercentage());
		overlay.color = color;
		if (ssh.IsDone()) {
			gameObject.SetActive(false);
		}
	}
}
