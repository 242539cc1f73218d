/*
 * Spike trap that damages heroes and monsters touching it, both on first contact and on every
 * physics step of continued contact. Each victim keeps its own timeLastHitBySpikes, so a hit lands
 * at most once per 0.75 times attackSpeed seconds, which is 0.75 seconds at the default speed of
 * 1. Hits are logged to the combat log and shown as floating damage text; objects with other tags
 * are ignored.
 */
using UnityEngine;

public class Spikes : MonoBehaviour {

  public static string fontColor = "#ffffff";

  public int damage;
  public Hero hero;
  public bool facingEast;
  public bool facingWest;
  public float attackSpeed;
  public bool attackSpeedHasBeenSet;
  public BoxCollider2D bigBoxCollider;

  public void Awake() {
    // The trap is removed at once when spikes are disabled in the prefab enabler.
    if(PrefabEnabler.Get().allowSpikes == false) {
      Destroy(this.gameObject);
    }
  }

  public void Start() {
    this.attackSpeed = 1f;
  }

  public void OnCollisionEnter2D(Collision2D coll) {
    ApplyDamage(coll);
  }

  public void OnCollisionStay2D(Collision2D coll) {
    ApplyDamage(coll);
  }

  public void ApplyDamage(Collision2D coll) {
    Vector3 floatingTextPos = Vector3.zero;

    switch(coll.gameObject.tag) {
      case "Hero":
        this.hero = coll.gameObject.GetComponent<Hero>();        
        // Unless attackSpeedHasBeenSet is true, attackSpeed is forced back to 1 for hits on the
        // hero.
        if(this.attackSpeedHasBeenSet == false) {
          this.attackSpeed = 1f;
        }

        if(this.hero.CanTakeDamage() && Time.time >= this.hero.timeLastHitBySpikes + (.75f * this.attackSpeed)) {
          this.hero.timeLastHitBySpikes = Time.time;
          // The hero's log entry and floating text show the amount DealDamage returns, while
          // monster hits show the raw damage value.
          int damageDealt = this.hero.DealDamage(damage, ElementType.Physical);
          this.hero.ui.combatLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color="+fontColor+">Spike Trap</color> punctured you for " + damageDealt + " damage."), this.hero.ui.combatLog.spikesTexture, null, null);
          this.hero.ui.EmitBloodSplashAtPosition(coll.contacts[0].point);
          this.hero.ui.prefabMaster.CreateBloodSplat(coll.contacts[0].point);

          // Floating text prefers the victim's spawn point and falls back to the first contact
          // point.
          if(this.hero.floatingTextSpawnPoint != null) {
            floatingTextPos = this.hero.floatingTextSpawnPoint.transform.position;
          }
          else {
            floatingTextPos = coll.contacts[0].point;
          }
          FloatingText.CreateFloatingText(floatingTextPos, FloatingText.FormatDamageForText(damageDealt), Color.white, FloatingText.HeroTookDamageFontSize, this.hero);
        }
        break;

      case "Monster":
        var monster = coll.gameObject.GetComponent<Monster>();
        // Monsters take spike damage only while their own sprite is visible.
        if(Time.time >= monster.timeLastHitBySpikes + (.75f * this.attackSpeed) && monster.spriteRenderer.isVisible) {
          if(monster.monsterType == MonsterType.Feeler && this.GetComponent<SpriteRenderer>().isVisible == false) {
            // must be in here for the monster not to take the spike damage when spikes are offscreen
          }
          else {
            // Knockback is 100 to 150 units away from the spike face and the same range upward; if
            // neither facing flag is set, no force is applied.
            if(this.facingEast) {
              monster.GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(100f, 150f), Random.Range(100f, 150f)));
            }
            else if(this.facingWest) {
              monster.GetComponent<Rigidbody2D>().AddForce(new Vector2(-Random.Range(100f, 150f), Random.Range(100f, 150f)));
            }
            monster.timeLastHitBySpikes = Time.time;
            var monsterNameFormatted = CombatLog.FormatStringWithColorTag(monster.gameObject.name);
            monster.hero.ui.combatLog.AddEntry("<color="+fontColor+">Spike Trap</color> punctured " + monsterNameFormatted + " for " + damage + " damage.");          
            monster.DealDamage(damage, DamageImpactType.Melee, this.gameObject, false);
            if(monster.floatingTextSpawnPoint != null) {
              floatingTextPos = monster.floatingTextSpawnPoint.transform.position;
            }
            else {
              floatingTextPos = coll.contacts[0].point;
            }
            FloatingText.CreateFloatingText(floatingTextPos, FloatingText.FormatDamageForText(damage), Color.white, FloatingText.DamageDealtFontSize, monster.hero);
          }
        }
        break;
    }
  }
}
