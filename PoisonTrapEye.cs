using UnityEngine;

/// <summary>
/// A glowing eye on an acid trap: it goes dark when the trap fires and glows again over the
/// trap's 4.75 s cooldown.
/// </summary>
public class PoisonTrapEye : MonoBehaviour
{
	public SpriteRenderer spriteRenderer;
	public bool fadingOut;
	public SmoothStepHelper ssh;

	public void Awake()
	{
		enabled = false;
	}

	public void FadeOut()
	{
		fadingOut = true;
		ssh = SmoothStepHelper.CreateWithDuration(0.25f);
		enabled = true;
	}

	public void Update()
	{
		Color c = spriteRenderer.color;
		c.a = fadingOut ? Mathf.SmoothStep(1f, 0f, ssh.GetPercentage()) : Mathf.SmoothStep(0f, 1f, ssh.GetPercentage());
		spriteRenderer.color = c;
		if (ssh.IsDone())
		{
			if (fadingOut)
			{
				fadingOut = false;
				ssh = SmoothStepHelper.CreateWithDuration(4.5f);
			}
			else
			{
				enabled = false;
			}
		}
	}
}
