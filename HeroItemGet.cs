/*
 * Puts the hero into a fixed item-pickup pose with sound and light effects, then undoes it.
 * DoGetPose turns off the neck component and the equipped item, sets fixed angles, starts the
 * rays, gradient and sunburst, and enables this component so Update spins the sunburst.
 * ReturnToNormal reverses each of these steps and disables the component again.
 */
using UnityEngine;

public class HeroItemGet : MonoBehaviour {

	public Hero hero;
	public CreatureNeck neck;
	public GameObject rightArm;
	public GameObject leftArm;
	public AudioSource getSound;
	public ParticleSystem rays;
	public SpriteRenderer sunburst;
	public float sunburstRotatationSpeed;
	public SpriteRenderer circleGradient;

	public void DoGetPose () {
		// deactivate components that screw up the pose
		neck.enabled = false;
		hero.inventory.equippedItem.gameObject.SetActive(false);

		// do the custom pose
		Vector3 neckEulers = neck.transform.localEulerAngles;
		// Only the z angle is overwritten; x and y keep their current values, and the same holds
		// for both arms below.
		neckEulers.z = 9.24f;
		neck.transform.localEulerAngles = neckEulers;

		Vector3 rightArmEulers = rightArm.transform.localEulerAngles;
		rightArmEulers.z = 190.7f;
		rightArm.transform.localEulerAngles = rightArmEulers;

		Vector3 leftArmEulers = leftArm.transform.localEulerAngles;
		leftArmEulers.z = 165.1f;
		leftArm.transform.localEulerAngles = leftArmEulers;

		Vector3 rightArmScale = rightArm.transform.localScale;
		// Both arms get a y scale of 1, whatever it was before the pose.
		rightArmScale.y = 1;
		rightArm.transform.localScale = rightArmScale;

		Vector3 leftArmScale = leftArm.transform.localScale;
		leftArmScale.y = 1;
		leftArm.transform.localScale = leftArmScale;

		// play sound
		hero.ui.vm.PlaySoundEffect(getSound);

		// turn stuff on
		rays.enableEmission = true;
		circleGradient.gameObject.SetActive(true);
		sunburst.gameObject.SetActive(true);
		GetComponent<HeroItemGet>().enabled = true;
	}

	public void Update () {
		// The speed is in degrees per second because it is scaled by frame time.
		sunburst.transform.Rotate(0, 0, sunburstRotatationSpeed * Time.deltaTime);
	}

	public void ReturnToNormal() {
		// reactivate components
		neck.enabled = true;
		hero.inventory.equippedItem.gameObject.SetActive(true);

		// turn stuff off
		rays.enableEmission = false;
		// Clearing removes particles already in flight, not just further emission.
		rays.Clear();
		circleGradient.gameObject.SetActive(false);
		sunburst.gameObject.SetActive(false);
		GetComponent<HeroItemGet>().enabled = false;
	}
}
