/*
 * Makes the guard face the hero while its conversation is enabled, and its set object otherwise.
 * The two facing components are swapped only when the state changes.
 */
using UnityEngine;

[System.Serializable]
public class Guard : NPC {
	public Conversation conversation;
	public ObjectAlwaysFacesObject objectAlwaysFacesObject;
	public ObjectAlwaysFacesHero objectAlwaysFacesHero;
	
	public void Update () {
		if (conversation.enabled) {
			if (objectAlwaysFacesObject.enabled) {
				objectAlwaysFacesObject.enabled = false;
				objectAlwaysFacesHero.enabled = true;
			}
		} else if (objectAlwaysFacesObject && !objectAlwaysFacesObject.enabled) {
			objectAlwaysFacesObject.enabled = true;
			objectAlwaysFacesHero.enabled = false;
		}
	}
}
