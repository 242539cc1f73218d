/*
 * Keeps this point at its starting offset from the hero every frame. When the hero is flipped
 * (negative x scale), the x offset is made positive and z is dropped; for example, an x offset of
 * -0.5 becomes 0.5.
 */
using UnityEngine;

public class SoulGroupPoint : MonoBehaviour {

  public Hero hero;
  public Vector3 origLocalPos;
  public AudioSource goingToDoorSound;

  public void Start() {
    origLocalPos = this.transform.localPosition;
  }

  public void Update() {
    if(hero.transform.localScale.x >= 0f) {
      this.transform.position = hero.transform.position + origLocalPos;
    }
    else {
      this.transform.position = hero.transform.position + new Vector3(Mathf.Abs(origLocalPos.x), origLocalPos.y);
    }
  }
}
