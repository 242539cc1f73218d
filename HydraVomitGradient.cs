/*
 * Grows a sprite from nothing to 0.6 scale over 2.4 s and then idles disabled. FadeOut hands the
 * sprite to the current level and eases its alpha from 0.2863 to 0 over 1.2 s before destroying
 * it.
 */
using UnityEngine;

public class HydraVomitGradient : MonoBehaviour
{
	public SmoothStepHelper ssh;
	public bool isFadingOut;
	public Hero hero;

	public void Awake ()
	{
		hero = Hero.GetHero();
		transform.localScale = Vector3.zero;
		isFadingOut = false;
		ssh = SmoothStepHelper.CreateWithDuration(0.4f * 6f);
	}

	public void Update ()
	{
		if (isFadingOut)
		{
			Color color = GetComponent<SpriteRenderer>().color;
			color.a = Mathf.SmoothStep(0.2863f, 0f, ssh.GetPercentage());
			GetComponent<SpriteRenderer>().color = color;
			if (Time.time >= ssh.endTime)
			{
				Destroy(gameObject);
			}
		}
		else
		{
			float percentage = Mathf.SmoothStep(0f, 0.6f, ssh.GetPercentage());
			transform.localScale = new Vector3(percentage, percentage, 0f);
			if (Time.time >= ssh.endTime)
			{
				// Once growing ends, Update stays off until FadeOut turns it back on.
				GetComponent<HydraVomitGradient>().enabled = false;
			}
		}
	}

	public void FadeOut ()
	{
		hero.levelCreator.AddToCurrentLevel(gameObject);
		ssh = SmoothStepHelper.CreateWithDuration(0.3f * 4f);
		isFadingOut = true;
		GetComponent<HydraVomitGradient>().enabled = true;
	}
}
