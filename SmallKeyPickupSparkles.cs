/*
 * Short-lived pickup effect: Init registers it with the current level, shows it and destroys it
 * 1.2 seconds later.
 */
using UnityEngine;

public class SmallKeyPickupSparkles : MonoBehaviour {

  public void Init(Hero newHero) {
    newHero.levelCreator.AddToCurrentLevel(gameObject);
    this.gameObject.SetActive(true);
    Invoke("DestroyThis", 1.2f);
  }

  public void DestroyThis() {
    Destroy(this.gameObject);
  }
}
