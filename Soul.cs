/*
 * Homing soul pickup that flies toward its hero each physics step, speeding up as it goes, and is
 * collected once within 0.5 units. Collection always plays the dust effects and returns the object
 * to the pool, but only a living hero gains the soul. Reaching maxSouls triggers a level-up that
 * restores health, spawns a soul group, schedules stronger enemies and raises the next threshold.
 * Init must run before FixedUpdate, which reads the hero.
 */
using UnityEngine;

public class Soul : MonoBehaviour {

  public static string fontColor = "#8aeffe";

  public ParticleSystem mainParticles;
  public ParticleSystem trailParticles;
  public Hero hero;
  public float speed;
  public GameObject levelUpExplosionPrefab;

  public void Init(Hero newHero) {
    this.hero = newHero;
    this.hero.ui.vm.PlaySoundEffect(hero.ui.soundHelper.soulSpawnSound);
    // Starting speed in units per second; FixedUpdate adds 5 per second from here.
    this.speed = 2f;
    this.mainParticles.Clear();
    trailParticles.Clear();
    this.gameObject.SetActive(true);
  }

  public virtual void FixedUpdate() {
    if(Vector3.Distance(this.GetComponent<Rigidbody2D>().position, this.hero.GetComponent<Rigidbody2D>().position) <= .5f) {
      hero.soulDust.Emit(20);
      hero.soulDustSound.pitch = UnityEngine.Random.Range(.8f, 1f);
      hero.ui.vm.PlaySoundEffect(hero.soulDustSound);
      // Turning the gradient off and on again restarts whatever it does when enabled.
      hero.soulGradient.gameObject.SetActive(false);
      hero.soulGradient.gameObject.SetActive(true);
      var combatLog = hero.ui.combatLog;

      if(hero.isAlive) {
        hero.ui.combatLog.AddEntryWithTextures("You collected a <color="+fontColor+">Soul</color>.", combatLog.soulTexture, combatLog.plusTexture, combatLog.soulTexture);
        hero.souls++;
        hero.stats.soulsEarned++;
        HeroCollectablesText.UpdateSoulText(hero);        
        hero.ui.soulIconGlow.Execute();
        FloatingText.CreateFloatingText(transform.position, "+1 Soul", FloatingText.SoulColor, FloatingText.SoulFontSize, hero);

        // Level-up fires the moment the count equals the threshold; souls is reset to 0 further
        // down.
        if(hero.souls == hero.maxSouls) {
          hero.level++;

          if(ChallengeManager.Get().currentChallenge.type != ChallengeType.OneHundredHealthChallenge) {
            // healthRecovered records only the missing amount; for example, 60 of 100 health adds
            // 40.
            hero.stats.healthRecovered += hero.maxHealth - hero.health;
            hero.health = hero.maxHealth;
          }
          hero.vibrator.AddVibration(0.45f, 0.3f);

          if(ChallengeManager.Get().currentChallenge.type != ChallengeType.ShieldChallenge) {
            hero.needToSpawnChestWithWeapon = true;
          }

          var soulGroupGO = Instantiate(hero.ui.prefabMaster.soulGroup, hero.transform.position, Quaternion.identity) as GameObject;
          var soulGroup = soulGroupGO.GetComponent<SoulGroup>();
          var punishments = hero.ui.punisher.finalPunishments;
          // When punishments rule out all three vial colours, the group is created hidden and Init
          // is skipped, but it is still added to hero.soulGroups.
          var noPotions = punishments.NoRedLevelUpVials() && punishments.NoGreenLevelUpVials() && punishments.NoPurpleLevelUpVials();
          if(noPotions) {
            soulGroup.gameObject.SetActive(false);
          }
          else {
            soulGroup.Init(hero);            
          }
          hero.soulGroups.Add(soulGroup);

          var levelCreator = hero.levelCreator;
          // Marks the room where enemy stats rise: the next room index, counting rooms cleared in
          // the previous game. For example, 5 rooms created plus 10 cleared before gives room 16.
          levelCreator.roomNumbersToLevelUpEnemyStats.Add(levelCreator.roomsCreated.Count + levelCreator.roomsClearedInPreviousGame + 1);
          hero.ui.combatLog.AddEntryWithTextures("You have earned enough souls to level up!  Find a demon statue to activate.", hero.ui.combatLog.soulTexture, null, null);
          hero.ui.combatLog.AddEntryWithTextures("Your health restored to full!", hero.ui.combatLog.heartTexture, null, null);
          hero.ui.levelUpSoulExplosion.Execute(hero);

          hero.souls = 0;
          hero.maxSouls += Hero.maxSoulsIncrement;
          hero.ui.maxSoulsIncreasedSparkles.Emit(40);

          // With more than one hero, the soul text is not refreshed here.
          if(hero.ui.gameInfo.heroes.Count == 1) {
            HeroCollectablesText.UpdateSoulText(hero);
          }

          var prefab = Instantiate(levelUpExplosionPrefab, hero.transform.position, Quaternion.identity) as GameObject;
          prefab.transform.parent = hero.transform;
          var explosion = prefab.GetComponent<SoulLevelUpExplosion>();
          explosion.Init(hero);
          hero.soulDust.Emit(40);
          if(noPotions == false) {
            hero.ui.collectablesText.SetInstructionText("To spend your souls, find a demon statue to activate.");
            hero.ui.heroCollectablesInstructions.ChangeBackgroundFromBlueToBlack();
            hero.Invoke("PlaySoulsAreMaxedOutAudio", 1.5f);
          }

          // The first hero's merchant is flagged, whichever hero levelled up.
          hero.ui.gameInfo.heroes[0].homeTownMerchant.needToReinit = true;
          
        }
      
      }

      // Collected souls are pooled rather than destroyed; a PooledObject is added on first use.
      var pooledObject = GetComponent<PooledObject>();
      if(pooledObject == null) {
        pooledObject = this.gameObject.AddComponent<PooledObject>();
      }
      pooledObject.AddToPool();
    }

    // Velocity is scaled by 0.9 times the fixed step, about 0.018 at a 0.02 step, which all but
    // cancels it so that MoveTowards alone drives the motion. These lines also run in the step in
    // which the soul was collected.
    this.GetComponent<Rigidbody2D>().velocity *= .9f * Time.fixedDeltaTime;
    this.GetComponent<Rigidbody2D>().position = Vector3.MoveTowards(this.GetComponent<Rigidbody2D>().position, this.hero.GetComponent<Rigidbody2D>().position, this.speed * Time.fixedDeltaTime);
    // Speed grows by 5 units per second every second, so a soul launched 1 second ago moves at 7.
    this.speed += 5f * Time.fixedDeltaTime;
  }
}
