/*
 * Smoke effect that registers itself with the current level, activates, and destroys itself after
 * two seconds.
 */
using UnityEngine;

public class RocketLauncherSmoke : MonoBehaviour {
	public RocketLauncherSmoke(){}
	
	public void Init(Hero newHero){
		newHero.levelCreator.AddToCurrentLevel(gameObject);
		gameObject.SetActive(true);
		Invoke("DestroyThis", 2f);
	}
	
	public void DestroyThis(){
		Destroy(gameObject);
	}
}
