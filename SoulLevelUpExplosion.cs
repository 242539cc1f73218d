/*
 * Level-up burst shown when the souls fill up. Init activates it, starts a 1.6-second timer and
 * plays its sound through the hero's volume manager. Update then grows and fades two circles until
 * the timer ends and destroys the object. Init must run before Update reads the timer.
 */
using UnityEngine;

public class SoulLevelUpExplosion : MonoBehaviour {

  public SpriteRenderer circleA;
  public SpriteRenderer circleB;
  public SmoothStepHelper ssh;
  public GUITexture levelUpText;

  public void Init(Hero newHero) {
    gameObject.SetActive(true);
    this.ssh = SmoothStepHelper.CreateWithDuration(1.6f);
    newHero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());
  }

  public void Update() {
    float pct = this.ssh.GetPercentage();

    // At halfway, circleA's scale is 0.75 and circleB's is 0.2, while each alpha falls from its
    // start value to 0.
    var scaleA = Mathf.SmoothStep(0.4f, 1.1f, pct);
    var scaleB = Mathf.SmoothStep(0.1f, 0.3f, pct);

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
