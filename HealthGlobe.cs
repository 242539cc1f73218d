/*
 * A floating pickup. Two sprites each rock through a 35-degree arc and pulse in alpha on separate
 * random timers, while a container bobs between local heights 1 and 1.5. The rigidbody's gravity
 * scale eases from 1 toward 0.15 over one second. Init must run before Update, since it creates
 * every timer and then activates the object. Each loop ends by flipping its direction flag and
 * starting a fresh SmoothStepHelper.
 */
using UnityEngine;

public class HealthGlobe : MonoBehaviour {
	public SpriteRenderer top;
	public SpriteRenderer bot;
	public SmoothStepHelper sshTop;
	public SmoothStepHelper sshBot;
	public bool topIsMovingClockwise;
	public bool botIsMovingClockwise;
	public Quaternion topQLeft;
	public Quaternion topQRight;
	public Quaternion botQLeft;
	public Quaternion botQRight;
	public float topDuration;
	public float botDuration;
	public GameObject container;
	public SmoothStepHelper sshContainer;
	public bool containerIsGoingUp;
	public float containerDuration;
	public static string fontColor = "#f83636";
	public bool hasBeenPickedUp;
	public SmoothStepHelper sshTopAlpha;
	public SmoothStepHelper sshBotAlpha;
	public bool topAlphaIsIncreasing;
	public bool botAlphaIsIncreasing;
	public SmoothStepHelper sshGravity;
	
	public void Init (Hero newHero) {
		newHero.levelCreator.AddToCurrentLevel(gameObject);
		
		topDuration = Random.Range(3f, 5f);
		botDuration = Random.Range(3.5f, 5.5f);
		
		sshTop = SmoothStepHelper.CreateWithDuration(topDuration);
		sshBot = SmoothStepHelper.CreateWithDuration(botDuration);
		
		topIsMovingClockwise = Random.Range(0, 2) == 0 ? true : false;
		botIsMovingClockwise = Random.Range(0, 2) == 0 ? true : false;
		// Both timers are backdated so the first swing starts partway through. The shift is at
		// most 2.5 s for top and 2.75 s for bot, less than their smallest durations of 3 and 3.5
		// s, so neither first swing is already over.
		float backDateTime1 = Random.Range(3f, 5f) * 0.5f;
		float backDateTime2 = Random.Range(3.5f, 5.5f) * 0.5f;
		sshTop.startTime -= backDateTime1;
		sshBot.startTime -= backDateTime2;
		sshTop.endTime -= backDateTime1;
		sshBot.endTime -= backDateTime2;
		
		Vector3 topLocalEulerAngles = top.transform.localEulerAngles;
		// The random start angle becomes the left limit and the right limit is 35 degrees further.
		// Example: a left of -10 gives a right of 25.
		topLocalEulerAngles.z = Random.Range(-35f, 35f);
		top.transform.localEulerAngles = topLocalEulerAngles;
		
		Vector3 botLocalEulerAngles = bot.transform.localEulerAngles;
		botLocalEulerAngles.z = Random.Range(-35f, 35f);
		bot.transform.localEulerAngles = botLocalEulerAngles;
		
		topQLeft = top.transform.localRotation;
		botQLeft = bot.transform.localRotation;
		
		topLocalEulerAngles = top.transform.localEulerAngles;
		topLocalEulerAngles.z += 35f;
		top.transform.localEulerAngles = topLocalEulerAngles;
		
		botLocalEulerAngles = bot.transform.localEulerAngles;
		botLocalEulerAngles.z += 35f;
		bot.transform.localEulerAngles = botLocalEulerAngles;
		
		topQRight = top.transform.localRotation;
		botQRight = bot.transform.localRotation;
		
		// These random flags are flipped right away by SetNewTopAlphas and SetNewBotAlphas, so the
		// first direction is still random.
		topAlphaIsIncreasing = Random.Range(0, 2) == 0 ? true : false;
		botAlphaIsIncreasing = Random.Range(0, 2) == 0 ? true : false;
		SetNewTopAlphas();
		SetNewBotAlphas();
		
		containerDuration = Random.Range(3f, 4f);
		
		// containerIsGoingUp defaults to false, so this first flip starts the container moving up.
		ReverseContainer();
		
		sshGravity = SmoothStepHelper.CreateWithDuration(1);
		
		gameObject.SetActive(true);
	}
	
	public void SetNewTopAlphas() {
		// Reverses the fade direction and starts a new 1.75 to 2.5 second timer.
		topAlphaIsIncreasing = topAlphaIsIncreasing ? false : true;
		sshTopAlpha = SmoothStepHelper.CreateWithDuration(Random.Range(1.75f, 2.5f));
	}
	
	public void SetNewBotAlphas() {
		botAlphaIsIncreasing = botAlphaIsIncreasing ? false : true;
		sshBotAlpha = SmoothStepHelper.CreateWithDuration(Random.Range(1.75f, 2.5f));
	}
	
	public void Update () {
		GetComponent<Rigidbody2D>().gravityScale = Mathf.SmoothStep(1f, 0.15f, sshGravity.GetPercentage());
		
		if (topIsMovingClockwise) {
			// The timer's percentage is eased by SmoothStep before the rotation Lerp, and the
			// clockwise flag picks which end the swing starts from.
			top.transform.localRotation = Quaternion.Lerp(topQLeft, topQRight, Mathf.SmoothStep(0f, 1f, sshTop.GetPercentage()));
		} else {
			top.transform.localRotation = Quaternion.Lerp(topQRight, topQLeft, Mathf.SmoothStep(0f, 1f, sshTop.GetPercentage()));
		}
		if (sshTop.IsDone()) {
			topIsMovingClockwise = topIsMovingClockwise ? false : true;
			sshTop = SmoothStepHelper.CreateWithDuration(topDuration);
		}
		
		if (botIsMovingClockwise) {
			bot.transform.localRotation = Quaternion.Lerp(botQLeft, botQRight, Mathf.SmoothStep(0f, 1f, sshBot.GetPercentage()));
		} else {
			bot.transform.localRotation = Quaternion.Lerp(botQRight, botQLeft, Mathf.SmoothStep(0f, 1f, sshBot.GetPercentage()));
		}
		if (sshBot.IsDone()) {
			botIsMovingClockwise = botIsMovingClockwise ? false : true;
			sshBot = SmoothStepHelper.CreateWithDuration(botDuration);
		}
		
		if (topAlphaIsIncreasing) {
			Color color = top.color;
			// The top sprite pulses between alpha 0.2 and 0.8, and the bottom one between 0.5 and
			// 0.8.
			color.a = Mathf.SmoothStep(0.2f, 0.8f, sshTopAlpha.GetPercentage());
			top.color = color;
		} else {
			Color color = top.color;
			color.a = Mathf.SmoothStep(0.8f, 0.2f, sshTopAlpha.GetPercentage());
			top.color = color;
		}
		if (sshTopAlpha.IsDone()) {
			SetNewTopAlphas();
		}
		
		if (botAlphaIsIncreasing) {
			Color color = bot.color;
			color.a = Mathf.SmoothStep(0.5f, 0.8f, sshBotAlpha.GetPercentage());
			bot.color = color;
		} else {
			Color color = bot.color;
			color.a = Mathf.SmoothStep(0.8f, 0.5f, sshBotAlpha.GetPercentage());
			bot.color = color;
		}
		if (sshBotAlpha.IsDone()) {
			SetNewBotAlphas();
		}
		
		if (containerIsGoingUp) {
			Vector3 localPosition = container.transform.localPosition;
			localPosition.y = Mathf.SmoothStep(1f, 1.5f, sshContainer.GetPercentage());
			container.transform.localPosition = localPosition;
		} else {
			Vector3 localPosition = container.transform.localPosition;
			localPosition.y = Mathf.SmoothStep(1.5f, 1f, sshContainer.GetPercentage());
			container.transform.localPosition = localPosition;
		}
		if (sshContainer.IsDone()) {
			ReverseContainer();
		}
	}
	
	public void ReverseContainer() {
		containerIsGoingUp = containerIsGoingUp ? false : true;
		sshContainer = SmoothStepHelper.CreateWithDuration(containerDuration);
	}
}
