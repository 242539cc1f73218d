/*
 * Starts the cutscene when a Hero-tagged collider enters while none is running, then disables its
 * own CircleCollider2D so it fires only once.
 */
using UnityEngine;

public class KidnappingTrigger : MonoBehaviour {
	public CutsceneController cutsceneController;

	public void OnTriggerEnter2D(Collider2D coll) {
		if (coll.gameObject.tag == "Hero" && !cutsceneController.isRunning) {
			cutsceneController.StartScene(coll.gameObject.GetComponent<Hero>());
			GetComponent<CircleCollider2D>().enabled = false;
		}
	}
}
