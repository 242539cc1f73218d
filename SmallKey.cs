/*
 * Collectable key. It plays a bump sound when it hits things fast enough. When a living hero
 * touches its trigger, it adds one to the hero's key count, plays pickup effects and floating
 * text, logs the pickup and destroys itself. Init must run first, because the collision handler
 * uses the stored hero.
 */
using UnityEngine;

public class SmallKey : MonoBehaviour {

  /// <summary>
  /// Colour used in the combat log's rich-text tags; ProcessTrigger compares the last log entry
  /// against strings built with it, so the built entries must match exactly.
  /// </summary>
  public static string fontColor = "#f0e34e";

  public AudioSource hitSound;
  public float timeLastPlayed;
  public bool hasBeenPickedUp;
  public GameObject pickupSparklesPrefab;
  public Hero hero;

  public void Init(Hero newHero) {
    hero = newHero;
    hero.levelCreator.AddToCurrentLevel(gameObject);
    hasBeenPickedUp = false;
    timeLastPlayed = 0f;
    transform.localScale = new Vector3(.15f, .2f, 1f);
  }

  public void OnCollisionEnter2D(Collision2D coll) {
    // Throttles the bump sound to at most once per 0.1 seconds.
    if(Time.time >= this.timeLastPlayed + .1f) {
      var velocity = GetComponent<Rigidbody2D>().velocity;
      if(VelocityIsWithinThreshold(velocity.x) || VelocityIsWithinThreshold(velocity.y)) {
        hero.ui.vm.PlaySoundEffect(hitSound);
        this.timeLastPlayed = Time.time;
      }
    }
  }

  /// <summary>
  /// True when the speed on one axis is at least 0.5 in either direction: 0.7 and -0.7 pass, while
  /// 0.3 does not.
  /// </summary>
  public bool VelocityIsWithinThreshold(float number) {
    float threshold = .5f;
    return number >= threshold || number <= -threshold;
  }
  
  public void OnTriggerEnter2D(Collider2D coll) {
    ProcessTrigger(coll);
  }

  void ProcessTrigger(Collider2D coll) {
    // hasBeenPickedUp stops a second trigger from counting the key again before Destroy takes
    // effect at the end of the frame.
    if(this.hasBeenPickedUp == false && coll.gameObject.CompareTag("Hero") == true) {
      var hero = coll.gameObject.GetComponent<Hero>();
      if(hero.isAlive == true) {
        this.hasBeenPickedUp = true;
        hero.smallKeys++;
        hero.UpdateCollectablesText();
        hero.ui.vm.PlaySoundEffect(hero.keyPickupSound);
        var prefab = Instantiate(pickupSparklesPrefab, transform.position, Quaternion.identity) as GameObject;
        var sparkles = prefab.GetComponent<SmallKeyPickupSparkles>();
        sparkles.Init(hero);
        FloatingText.CreateFloatingText(this.transform.position, "+1 Key", FloatingText.KeyColor, FloatingText.SmallKeyFontSize, hero);        
        hero.ui.keyIconGlow.Execute();

        var ui = hero.ui;
        var combatLog = ui.combatLog;
        var lastEntry = combatLog.GetLastEntry();

        // Consecutive key pickups share one log line. If the last entry is the singular message or
        // the plural message for the current count, the count is raised and the line rewritten;
        // for example, 'a Key' with count 1 becomes 'You picked up 2 Keys.'. Any other last entry
        // starts a new line and resets the count to 1.
        var lastEntryIsPluralKeys = lastEntry == "You picked up " + combatLog.smallKeysObtained + " <color="+fontColor+">Keys</color>.";
        var lastEntryIsSingularKey = lastEntry == "You picked up a <color="+fontColor+">Key</color>.";
        if(lastEntryIsSingularKey || lastEntryIsPluralKeys) {
          combatLog.smallKeysObtained++;
          combatLog.EditLastEntry("You picked up " + combatLog.smallKeysObtained + " <color="+fontColor+">Keys</color>.");
        }
        else {
          combatLog.smallKeysObtained = 1;
          combatLog.AddEntryWithTextures("You picked up a <color="+fontColor+">Key</color>.", combatLog.smallKeyTexture, null, null);
        }

        Destroy(this.gameObject);
      }
    }
  }
}
