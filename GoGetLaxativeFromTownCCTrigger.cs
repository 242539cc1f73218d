/*
 * Starts the cutscene for the commanding hero, then disables its own box collider.
 */
using UnityEngine;

public class GoGetLaxativeFromTownCCTrigger : MonoBehaviour {
	public CutsceneController cutsceneController;

	public void Engage (Hero commandingHero) {
		cutsceneController.StartScene(commandingHero);
		GetComponent<BoxCollider2D>().enabled = false;
	}
}
