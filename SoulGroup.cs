/*
 * Cluster of soul objects, created at level-up, that follows the hero until it is spent. Init
 * raises the hero's three vial multipliers by one and picks random spin rates. While idle, Update
 * spins the group and eases it toward the hero's soul group point. GoToStatue sends the souls to a
 * statue over one second; ExplodeSouls then hides them and, for a statue, removes the group from
 * hero.soulGroups and destroys it. OpenDoor does the same cleanup after starting the old man's
 * door sequence.
 */
using System.Collections.Generic;
using UnityEngine;

public class SoulGroup : MonoBehaviour {

  public List<GameObject> souls = new List<GameObject>();
  public float x;
  public float y;
  public float z;
  public Hero hero;
  public LevelCreator levelCreator;
  public SoulDoorSoul soulDoorSoul;
  public bool goingToSoulDoorSoul;
  public bool goingToStatue;
  public LevelUpStatue statue;
  public SmoothStepHelper ssh;

  public void Init(Hero newHero) {
    this.hero = newHero;
    this.hero.healthVialMultiplier++;
    this.hero.attackVialMultiplier++;
    this.hero.mysteryVialMultiplier++;

    levelCreator = hero.levelCreator;
    // Spin rates in degrees per second, chosen for each axis between 45 and 180.
    x = Random.Range(45f, 180f);
    y = Random.Range(45f, 180f);
    z = Random.Range(45f, 180f);
    this.gameObject.SetActive(true);
  }

  public void Update() {
    if(goingToSoulDoorSoul == false && goingToStatue == false) {
      this.transform.Rotate(x * Time.deltaTime, y * Time.deltaTime, z * Time.deltaTime);
      // Lerping by 1.5 times the frame time each frame closes a share of the remaining distance,
      // so the group trails the point and slows as it nears it.
      this.transform.position = Vector3.Lerp(this.transform.position, this.hero.soulGroupPoint.transform.position, Time.deltaTime * 1.5f);
    }

    if(goingToSoulDoorSoul) {
      for(int i = 0; i < souls.Count; i++) {
        var soul = souls[i];
        // Every soul is eased from the group's position to the same target, so they all converge
        // on one point; SmoothStep slows the start and the end.
        soul.transform.position = Vector3.Lerp(this.transform.position, this.soulDoorSoul.transform.position, Mathf.SmoothStep(0f, 1f, ssh.GetPercentage()));
      }
    }
    else if(goingToStatue) {
      for(int i = 0; i < souls.Count; i++) {
        var soul = souls[i];
        soul.transform.position = Vector3.Lerp(this.transform.position, this.statue.soulSpawnPoint.transform.position, Mathf.SmoothStep(0f, 1f, ssh.GetPercentage()));
      }
    }
    else {
      for(int i = 0; i < souls.Count; i++) {
        var soul = souls[i];
        var soulData = soul.GetComponent<SoulGroupSoul>();
        // Clearing the world rotation while a soul is unparented keeps it upright even as the
        // parent spins, and restoring its stored local position keeps the formation.
        soul.transform.parent = null;
        soul.transform.localRotation = Quaternion.identity;
        soul.transform.parent = this.transform;
        soul.transform.localPosition = soulData.origLocalPosition;
      }
    }
  }

  public void GoToStatue(LevelUpStatue newStatue) {
    this.statue = newStatue;
    this.goingToStatue = true;
    this.ssh = SmoothStepHelper.CreateWithDuration(1f);
    if(hero.ui.heroCollectablesInstructions.gameObject.activeSelf) {
      // The instructions fade only if no other hero already holds a soul group.
      bool isFirstLevelUp = true;
      for(int i = 0; i < hero.ui.gameInfo.heroes.Count; i++) {
        Hero heroToCheck = hero.ui.gameInfo.heroes[i];
        if(heroToCheck != this.hero && heroToCheck.soulGroups.Count > 0) {
          isFirstLevelUp = false;
          break;
        }
      }

      if(isFirstLevelUp) {
        FadeOutTextAndBackground.ApplyToGameObject(hero.ui.collectablesText.instructionsText.gameObject, this.gameObject);
      }
    }
    var goingToDoorSoundPoint = hero.soulGroupPoint.GetComponent<SoulGroupPoint>();
    // The sound is not restarted if it is already playing, so several groups at once do not stack
    // it.
    if(goingToDoorSoundPoint.goingToDoorSound.isPlaying == false) {
      hero.ui.vm.PlaySoundEffect(goingToDoorSoundPoint.goingToDoorSound);
    }
    

    // This delay matches the one-second travel timer set above.
    Invoke("ExplodeSouls", 1f);
  }

  public void ExplodeSouls() {
    for(int i = 0; i < souls.Count; i++) {
      var soul = souls[i];
      soul.SetActive(false);
    }

    // soulDoorSoul and statue are checked independently; with neither set, the group only hides
    // its souls and stays alive.
    if(soulDoorSoul != null) {
      soulDoorSoul.oldMan.keyholeSoul.SetActive(false);
    }
    
    if(soulDoorSoul != null) {
      Instantiate(soulDoorSoul.oldMan.soulDoorExplosionPrefab, soulDoorSoul.oldMan.keyholeSoul.transform.position, Quaternion.identity);
    }

    if(statue != null) {     
      hero.soulGroups.Remove(this.GetComponent<SoulGroup>());
      Destroy(this.gameObject);
    }
  }

  public void OpenDoor() {
    soulDoorSoul.oldMan.door.MoveDoorUpForOldMan();
    // The old man's reactions are staggered at 0.25, 0.75 and 0.95 seconds after the door starts
    // moving.
    soulDoorSoul.oldMan.Invoke("Jump", .25f);
    soulDoorSoul.oldMan.GetComponent<ObjectAlwaysFacesHero>().Invoke("EnableComponent", .75f);
    soulDoorSoul.oldMan.Invoke("SayWellDone", .95f);

    hero.soulGroups.Remove(this.GetComponent<SoulGroup>());
    Destroy(this.gameObject);
  }
}
