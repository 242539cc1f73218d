/*
 * Makes a heart shrine stone beat by cycling its scale through three timed states: Waiting at
 * smallScale for waitDuration, then Expanding to normalScale over pulseDuration, then Shrinking
 * back over pulseDuration. Each state change replaces sshHeartStone with a fresh timer. Update
 * only advances the states and the scale while the sprite is visible.
 */
using UnityEngine;

public class ShrineStoneHeart : ShrineStone {

  [Header("Heart Stone State")]
  public HeartStoneState heartStoneState;
  public SmoothStepHelper sshHeartStone;

  [Header("Heart Stone Vars")]
  public Vector3 smallScale;
  public Vector3 normalScale;
  public float waitDuration;
  public float pulseDuration;

  [Header("Sound")]
  public AudioSource beatSound;

  /// <summary>
  /// Starting in Waiting means the stone begins at smallScale and the first beat comes after one
  /// waitDuration.
  /// </summary>
  void Start() {
    SetStateToWaiting();
  }

  void Update() {
    if(this.spriteRenderer.isVisible) {
      switch(this.heartStoneState) {
        case HeartStoneState.Waiting:
          if(sshHeartStone.IsDone()) {
            SetStateToExpanding();
          }
          break;
        case HeartStoneState.Expanding:
          // SmoothStep eases the timer fraction, so the scale changes slowly at the start and end;
          // at 0.5 it is exactly halfway between the two vectors.
          this.transform.localScale = Vector3.Lerp(smallScale, normalScale, Mathf.SmoothStep(0f, 1f, this.sshHeartStone.GetPercentage()));
          if(sshHeartStone.IsDone()) {
            SetStateToShrinking();
          }
          break;
        case HeartStoneState.Shrinking:
          this.transform.localScale = Vector3.Lerp(normalScale, smallScale, Mathf.SmoothStep(0f, 1f, this.sshHeartStone.GetPercentage()));
          if(this.sshHeartStone.IsDone()) {
            SetStateToWaiting();
          }
          break;
      }
    }
  }

  void SetStateToWaiting() {
    this.heartStoneState = HeartStoneState.Waiting;
    this.sshHeartStone = SmoothStepHelper.CreateWithDuration(this.waitDuration);
    this.transform.localScale = this.smallScale;
  }

  void SetStateToExpanding() {
    this.heartStoneState = HeartStoneState.Expanding;
    this.sshHeartStone = SmoothStepHelper.CreateWithDuration(this.pulseDuration);
    // The beat sound plays only when the sprite is on screen.
    if(this.spriteRenderer.isVisible) {
      VolumeManager.Global.PlaySoundEffect(this.beatSound);
    }
  }

  void SetStateToShrinking() {
    this.heartStoneState = HeartStoneState.Shrinking;
    this.sshHeartStone = SmoothStepHelper.CreateWithDuration(this.pulseDuration);
  }
}
