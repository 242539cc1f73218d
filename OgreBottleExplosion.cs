/*
 * Plays the bottle explosion's sound at a random pitch and shrinks its gradient sprite from full
 * size to zero over 1.5 seconds. The object destroys itself after 2 seconds, through either an
 * Invoke or a second timer.
 */
using UnityEngine;

public class OgreBottleExplosion : MonoBehaviour {

	public SpriteRenderer gradient;
	public SmoothStepHelper ssh;
	public SmoothStepHelper sshFinal;

	public void Init(Hero newHero) {
		// Both the Invoke and sshFinal destroy the object at about 2 seconds, and whichever fires
		// first wins.
		Invoke("DestroyThis", 2.0f);

		GetComponent<AudioSource>().pitch = Random.Range(0.7f, 1.3f);
		newHero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());

		ssh = SmoothStepHelper.CreateWithDuration(1.5f);
		newHero.levelCreator.AddToCurrentLevel(gameObject);

		sshFinal = SmoothStepHelper.CreateWithDuration(2.0f);
	}

	public void DestroyThis()
	{
		Destroy(gameObject);
	}

	// Update is called once per frame
	public void Update () {
		// Scale eases from 1 to 0 along the 1.5-second timer's percentage.
		var newScale = Mathf.SmoothStep(1.0f, 0.0f, ssh.GetPercentage());


		gradient.transform.localScale = new Vector3(newScale, newScale, newScale);

		if (sshFinal.IsDone())
		{
			Destroy(gameObject);
		}
	}
}
