/*
 * Plays the throw as a two-phase arm animation on each enable. The wind-up turns the arm to 212
 * degrees, then the release swings it to 102 degrees. Partway through the release, LetGo detaches
 * the held bottle and launches it. When the release ends, a new bottle is spawned, holding resumes
 * and this component disables itself.
 */
using UnityEngine;

public class OgreIsThrowingBottle : MonoBehaviour {

	public OgreThrowingState state;
	public Quaternion startQ;
	public Quaternion endQ;
	public SmoothStepHelper ssh;
	public Ogre ogre;

	public void Awake()
	{
		ogre = GetComponent<Ogre>();
	}

	public void OnEnable()
	{
		// Each enable restarts the throw from the wind-up, beginning at the arm's current
		// rotation.
		WindUp();
	}

	public void WindUp()
	{
		state = OgreThrowingState.WindingUp;
		ssh = SmoothStepHelper.CreateWithDuration(0.5f*ogre.attackSpeed);
		// The target rotation is found by setting the euler z, reading back localRotation and
		// restoring the start, so the arm does not jump.
		startQ = ogre.rightArm.transform.localRotation;
		var localEulerAngles = ogre.rightArm.transform.localEulerAngles;
		localEulerAngles.z = 212f;
		ogre.rightArm.transform.localEulerAngles = localEulerAngles;
		endQ = ogre.rightArm.transform.localRotation;
		ogre.rightArm.transform.localRotation = startQ;
	}

	public void Update()
	{
		var percent = Mathf.SmoothStep(0f, 1f, ssh.GetPercentage());
		GetComponent<Ogre>().rightArm.transform.localRotation = Quaternion.Lerp(startQ, endQ, percent);

		switch(state)
		{
			case OgreThrowingState.WindingUp:
				if (Time.time >= ssh.endTime)
				{
					// When the wind-up ends, the release begins from wherever the arm stopped.
					Release();
				}
				break;

			case OgreThrowingState.Releasing:
				if (Time.time >= ssh.endTime)
				{
					// After the release, SpawnBottle sees ogre.bottle as null because LetGo
					// cleared it, so a new bottle is fetched before holding resumes.
					GetComponent<Ogre>().SpawnBottle();
					GetComponent<OgreIsHoldingBottle>().enabled = true;
					GetComponent<OgreIsThrowingBottle>().enabled = false;
				}
				break;
		}
	}

	public void Release()
	{
		state = OgreThrowingState.Releasing;
		ssh = SmoothStepHelper.CreateWithDuration(0.3f*ogre.attackSpeed);
		startQ = ogre.rightArm.transform.localRotation;
		var localEulerAngles = ogre.rightArm.transform.localEulerAngles;
		localEulerAngles.z = 102f;
		ogre.rightArm.transform.localEulerAngles = localEulerAngles;
		endQ = ogre.rightArm.transform.localRotation;
		ogre.rightArm.transform.localRotation = startQ;
		// The bottle leaves the hand halfway through the 0.3×attackSpeed release.
		Invoke("LetGo", 0.15f*ogre.attackSpeed);
	}

	public void LetGo()
	{
		var bottle = ogre.bottle;
		// The field is cleared before the launch so the ogre no longer counts this bottle as held.
		ogre.bottle = null;

		if (bottle != null && bottle.gameObject != null) {
			bottle.hero = ogre.hero;
			ogre.hero.levelCreator.AddToCurrentLevel(bottle.gameObject);
			bottle.transform.localScale = new Vector3(0.2f, 0.2f, 0f);
			bottle.hasBeenThrown = true;
			ogre.lastBottleThrown = bottle;
			bottle.GetComponent<CircleCollider2D>().enabled = true;

			// Launch direction follows the sign of the ogre's x scale. A negative scale sends the
			// bottle with -250 x force, and the upward force is 125.
			var forceX = transform.localScale.x >= 0f ? 250 : -250;
			bottle.GetComponent<Rigidbody2D>().AddForce(new Vector2(forceX, 125));
			bottle.GetComponent<Rigidbody2D>().inertia = 0.02f;

			// This sets the cooldown that Ogre.Update checks against throwDelay×attackSpeed.
			ogre.timeLastBottleThrown = Time.time;

			ogre.bottleThrowSound.pitch = Random.Range(0.85f, 1.15f);
			ogre.hero.ui.vm.PlaySoundEffect(ogre.bottleThrowSound);
			bottle.GetComponent<CircleCollider2D>().enabled = true;
		}
	}

	public void OnDisable()
	{
		// Disabling before LetGo fires cancels it, so that bottle stays held.
		CancelInvoke();
	}
}
