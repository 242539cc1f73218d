/*
 * Homes a swapper orb onto its hero at 6 units per second once BeginMoving enables it. Within 0.4
 * units it equips a random weapon, with vibration, floating text and a combat log entry, unless
 * the hero cannot take damage. In every case it plays the contact sound, triggers five explosion
 * bursts on Jazza 0.1 s apart and destroys itself.
 */
using UnityEngine;

public class JazzaSwapperOrb : MonoBehaviour {
	public Hero hero;
	public AudioSource beginMovingSound;
	public AudioClip contactClip;
	public Jazza jazza;
	public Color floatingTextColor;
	
	public void Init (Hero newHero){
		hero = newHero;
	}
	
	public void Update () {
		transform.position = Vector3.MoveTowards(transform.position, hero.transform.position, 6f*Time.deltaTime);
		if (Vector3.Distance(transform.position, hero.transform.position) <= .4f) {
			if (hero.CanTakeDamage()) {
				hero.inventory.Equip(hero.inventory.GetRandomWeapon().gameObject, true);
				hero.vibrator.AddVibration(0.5f, 0.15f);
				FloatingText.CreateFloatingText(transform.position, "Weapon switched!", floatingTextColor, FloatingText.TreasureChestLootFontSize, hero);
				string itemNameColor = CombatLog.GetHexColorFromString(hero.inventory.equippedItem.gameObject.name);
				hero.ui.combatLog.AddEntryWithTextures(
					   CombatLog.WrapTextWithDamageReceivedColor(
						   "<color=" + Jazza.fontColor + ">Jazza's Swapper Orb</color> made you equip your <color=" +
							itemNameColor + ">" +
							hero.inventory.equippedItem.gameObject.name +
							"</color>!"),
					hero.ui.combatLog.jazzaTexture, null, null);
			}
			OneShotAudioPlayer.Global.PlayAudioClip(contactClip, hero.ui.vm.sfxLevel*0.1f, hero);
			jazza.EmitSwapperOrbExplosion();
			// The follow-up bursts are invoked on Jazza rather than the orb, because the orb is
			// destroyed right after and its own pending Invokes would go with it.
			jazza.Invoke("EmitSwapperOrbExplosion", 0.1f);
			jazza.Invoke("EmitSwapperOrbExplosion", 0.2f);
			jazza.Invoke("EmitSwapperOrbExplosion", 0.3f);
			jazza.Invoke("EmitSwapperOrbExplosion", 0.4f);
			Destroy(gameObject);
		}
	}
	
	/// <summary>
	/// Registers the orb with the current level and turns on Update, which does the chasing.
	/// </summary>
	public void BeginMoving () {
		hero.levelCreator.AddToCurrentLevel(gameObject);
		enabled = true;
		beginMovingSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		hero.ui.vm.PlaySoundEffect(beginMovingSound);
	}
	
	public void OnDisable () {
		CancelInvoke();
		Destroy(gameObject);
	}
}
