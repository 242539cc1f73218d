/*
 * Fades the hero's sprites out when leaving through a waypoint, or back in when arriving,
 * depending on isDeparting, and then disables itself. OnEnable sets hero.isWaypointing, starts a
 * timer of 1 second for departing or 0.5 seconds for arriving, collects the child sprite renderers
 * to fade and restarts the swirls. Update then sets their alpha each frame.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroIsWaypointing : MonoBehaviour {

	public SmoothStepHelper ssh;
	public bool isDeparting;
	public List<SpriteRenderer> spriteRenderers = new List<SpriteRenderer>();

	public void OnEnable () {
		Hero hero = GetComponent<Hero>();

		if (isDeparting == true) {
			hero.isWaypointing = true;
			hero.ui.combatLog.AddEntryWithTextures("You activated the <color=#64d6ff>Waypoint</color>.", hero.ui.combatLog.waypointTexture);
		}
		else {
			hero.isWaypointing = false;
		}

		// Cleared because OnEnable runs on every re-enable, and without this the list would
		// collect duplicate renderers.
		spriteRenderers.Clear();

		if (isDeparting == true) {
			ssh = SmoothStepHelper.CreateWithDuration(1);
		}
		else {
			ssh = SmoothStepHelper.CreateWithDuration(0.5f);
		}

		Component[] components = GetComponentsInChildren<SpriteRenderer>();

		foreach (Component component in components) {
			if (component.gameObject.name != "HeroHeartGradient" &&
				component.gameObject.name != "HeroSoulGradient" &&
				component.gameObject.name != "MultiplayerGlow" &&
				component.gameObject.name != "HeroHealthPotionGlow") {
				spriteRenderers.Add(component.gameObject.GetComponent<SpriteRenderer>());
			}
		}

		hero.waypointSwirls.gameObject.SetActive(false);
		// Turning the swirls off and then on restarts them even if they were already active.
		hero.waypointSwirls.gameObject.SetActive(true);
	}

	public void Update () {
		float a = 0;
		
		if (isDeparting == true) {
			a = Mathf.SmoothStep(1, 0, ssh.GetPercentage());
		}
		else {
			a = Mathf.SmoothStep(0, 1, ssh.GetPercentage());
		}

		foreach (SpriteRenderer spriteRenderer in spriteRenderers) {
			if (spriteRenderer != null) {
				Color color = spriteRenderer.color;
				color.a = a;
				spriteRenderer.color = color;
			}
		}

		// An arrival clears isWaypointing only here, while a departure leaves it true as OnEnable
		// set it.
		if (ssh.IsDone() == true) {
			if (isDeparting == false) {
				GetComponent<Hero>().isWaypointing = false;
			}
			GetComponent<HeroIsWaypointing>().enabled = false;
		}
	}
}
