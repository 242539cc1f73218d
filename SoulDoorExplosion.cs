/*
 * One-shot burst effect. On Start it plays its AudioSource through the hero's volume manager. Over
 * 1.2 seconds two circles then grow while fading to transparent, and the object destroys itself
 * when the timer finishes.
 */
using UnityEngine;

public class SoulDoorExplosion : MonoBehaviour {

  public SpriteRenderer circleA;
  public SpriteRenderer circleB;
  public SmoothStepHelper ssh;

  public void Start() {
    this.ssh = SmoothStepHelper.CreateWithDuration(1.2f);
    var hero = Hero.GetHero();
    hero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
  }

  public void Update() {
    float pct = this.ssh.GetPercentage();

    // Eased ranges: at halfway, circleA's scale is 0.7 and circleB's is 0.175.
    var scaleA = Mathf.SmoothStep(0.4f, 1f, pct);
    var scaleB = Mathf.SmoothStep(0.1f, 0.25f, pct);

    circleA.transform.localScale = new Vector3(scaleA, scaleA, 1f);
    Color colorA = circleA.color;
    colorA.a = Mathf.SmoothStep(0.345f, 0f, pct);
    circleA.color = colorA;

    circleB.transform.localScale = new Vector3(scaleB, scaleB, 1f);
    Color colorB = circleB.color;
    colorB.a = Mathf.SmoothStep(0.671f, 0f, pct);
    circleB.color = colorB;

    if(this.ssh.IsDone()) {
      Destroy(this.gameObject);
    }
  }
}
