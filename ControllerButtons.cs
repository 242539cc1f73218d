/*
 * Pops a set of button sprites out of a controller object when the hero is within 1 unit of it,
 * and pulls them back in when the hero leaves. Init records each button's world position and
 * scale, then collapses it onto the controller. Update starts a new SmoothStepHelper on each state
 * change and lerps every button between collapsed and original each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class ControllerButtons : MonoBehaviour 
{
	public List<SpriteRenderer> buttons = new List<SpriteRenderer>();
	/// <summary>
	/// Filled by Init and indexed in step with buttons, so the three lists must stay the same
	/// length and order.
	/// </summary>
	public List<Vector3> originalScales = new List<Vector3>();
	public List<Vector3> originalPositions = new List<Vector3>();
	public GameObject controller;
	public SmoothStepHelper ssh;
	public bool enlarging;
	public bool shrinking;
	public Hero hero;

	public void Init(Hero newHero)
	{
		for (int i = 0; i < buttons.Count; i++) {
			SpriteRenderer button = buttons[i];
			// Stores world positions, so the buttons spread back to where they sat when Init ran.
			originalPositions.Add(button.transform.position);
			originalScales.Add(button.transform.localScale);
			button.transform.position = controller.transform.position;
			button.transform.localScale = Vector3.zero;
		}
		hero = newHero;
		GetComponent<ControllerButtons>().enabled = true;
	}

	public void Update()
	{
		float distance = Vector3.Distance(controller.transform.position, hero.transform.position);
		// Proximity alone decides when the buttons open; view and the 9-unit range only set the
		// timing and sound.
		bool nearHero = distance <= 1.0f ? true : false;
		bool nearHeroWithView = (distance <= 9.0f) && hero.IsInViewFromPosition(transform.position);
		// When the hero is farther than 9 units or out of view, the change takes 0.01 seconds and
		// plays no sound.
		float duration = nearHeroWithView ? 0.35f : 0.01f;
		
		// The enlarging and shrinking flags make each branch fire once per state change rather
		// than on every frame.
		if (!enlarging && nearHero) {
			ssh = SmoothStepHelper.CreateWithDuration(duration);
			enlarging = true;
			shrinking = false;
			if (nearHeroWithView) {
				GetComponent<AudioSource>().pitch = 1.0f;
				hero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
			}
		} else if (!nearHero && !shrinking) {
			ssh = SmoothStepHelper.CreateWithDuration(duration);
			enlarging = false;
			shrinking = true;
			if (nearHeroWithView) {
				GetComponent<AudioSource>().pitch = 0.9f;
				hero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
			}
		}
		
		if (shrinking || enlarging) {		
			SpriteRenderer sr = null;
			// The helper restarts on each change; at its midpoint the eased value is 0.5, so
			// buttons sit halfway between the controller and their original spots.
			float smoothedPercent = Mathf.SmoothStep(0.0f, 1.0f, ssh.GetPercentage());
			int i = 0;
			for (i = 0; i < buttons.Count; i++) {
				sr = buttons[i];
				if (enlarging) {
					sr.transform.localScale = Vector3.Lerp(Vector3.zero, originalScales[i], smoothedPercent);
					sr.transform.position = Vector3.Lerp(controller.transform.position, originalPositions[i], smoothedPercent);
				} else if (shrinking) {
					sr.transform.localScale = Vector3.Lerp(originalScales[i], Vector3.zero, smoothedPercent);
					sr.transform.position = Vector3.Lerp(originalPositions[i], controller.transform.position, smoothedPercent);
				}
			}
		}
	}
}
