/*
 * Holds a set of gibs, supplies their hero, and at start resets x scale to its Awake value before
 * playing its own sound.
 */
using UnityEngine;

public class GibContainer : MonoBehaviour {
	public Hero hero;
	public float origXScale;
	public GameObject head;
	
	public void Awake () {
		origXScale = transform.localScale.x;
	}
	
	public void Start () {
		if (hero == null) {
			Debug.Log ("Getting hero");
			hero = Hero.GetHero();
		}
		Vector3 scale = transform.localScale;
		scale.x = origXScale;
		transform.localScale = scale;
		hero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
	}
}
