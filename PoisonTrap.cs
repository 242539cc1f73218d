/*
 * Fires acid clouds from a trap's mouth at a hero in its line. Init stores the hero and keeps the
 * trap off for half a second. LateUpdate works only while the sprite is visible, linecasting from
 * mouth to end line and calling TriggerTrap when it hits an unstealthed hero. TriggerTrap spawns a
 * PoisonCloud aimed at the end line and turns the trap off for its cooldown. EnableTrap or
 * OnBecameVisible turns it back on.
 */
using UnityEngine;

public class PoisonTrap : MonoBehaviour
{
	public GameObject endLine;
	public GameObject poisonCloudPrefab;
	public GameObject mouth;
	public PoisonTrapEye leftEye;
	public PoisonTrapEye rightEye;
	public AudioSource triggerSound;
	public SpriteRenderer spriteRenderer;
	public int damage;
	public float timeLastTriggered;
	public Hero hero;
	public float attackSpeed;
	public void Init (Hero newHero) {
		if (!PrefabEnabler.Get ().allowAcidTraps) {
			Destroy (gameObject);
			return;
		}
		hero = newHero;
		attackSpeed = 1.0f;
		// Starting at -5 lets the first check pass at once, since -5 + 4.75 is already below zero.
		timeLastTriggered = -5;
		enabled = false;
		Invoke ("EnableTrap", 0.5f);
		gameObject.SetActive (true);
	}
	
	public void LateUpdate () {
		if (hero == null) {
			hero = Hero.GetHero ();
		}
		if (spriteRenderer.isVisible && gameObject.activeSelf) {
			// With attackSpeed 1.0 the cooldown is 4.75 seconds, the same delay TriggerTrap uses
			// before EnableTrap.
			if (Time.time >= timeLastTriggered + 4.75f * attackSpeed) {
				RaycastHit2D hit = Physics2D.Linecast (mouth.transform.position, endLine.transform.position, 1057025);
				if (hit && hit.collider.gameObject.CompareTag ("Hero")) {
					Hero foundHero = hit.collider.gameObject.GetComponent<Hero> ();
					bool trapBlocked = foundHero.CanBlockExplosion (transform.position);
					if (!foundHero.isStealthed) {
						// A hero who blocks is still fired on when the trap is 3 or more units
						// above that hero.
						if (!trapBlocked || transform.position.y - foundHero.transform.position.y >= 3) {
							TriggerTrap ();
						}
					}
				}
			}
		} else {
			// An off-screen trap switches itself off until OnBecameVisible enables it again.
			enabled = false;
		}
	}
	
	public void TriggerTrap () {
		timeLastTriggered = Time.time;
		enabled = false;
		Invoke ("EnableTrap", 4.75f * attackSpeed);
		
		GameObject cloudGO = (GameObject)Instantiate (poisonCloudPrefab, mouth.transform.position, transform.rotation);
		PoisonCloud cloud = cloudGO.GetComponent<PoisonCloud> ();
		cloud.endLineToMoveTo = endLine.transform.position;
		cloud.damage = damage;
		// The cloud is added to the current level through the hero's level creator.
		hero.levelCreator.AddToCurrentLevel (cloud.gameObject);

		cloud.carrot.transform.position = endLine.transform.position;
		
		leftEye.FadeOut ();
		rightEye.FadeOut ();
		
		triggerSound.pitch = Random.Range (0.9f, 1.1f);
		hero.ui.vm.PlaySoundEffect (triggerSound);
		hero.ui.combatLog.AddEntryWithTextures ("You triggered an <color=#9fcc00>Acid Cloud Trap</color>!", hero.ui.combatLog.acidCloudTrapTexture, null, null);
	}
	
	public void EnableTrap () {
		enabled = true;
	}
	
	public void OnBecameVisible () {
		enabled = true;
	}
}
