/*
 * Drives a boss spike that chases the hero along a curved path and resolves what it hits. Init
 * places a separate carrot object near the spike and sets randomized speeds. Each frame the carrot
 * moves toward the hero and the spike moves toward the carrot, which bends the spike's route. On
 * the first trigger with the hero or a shield, the hit is applied as damage or a block and the
 * spike is destroyed, which plays its hit sound in OnDestroy.
 */
using UnityEngine;
using System.Collections.Generic;

public enum RhinoCatSpikeProjectileMode{
	DirectHoming,
	ImpreciseTowardsHomingThenDumb,
	RotateHoming,
	HardAngle
}

public class RhinoCatSpikeProjectile : MonoBehaviour{
	public SpriteRenderer sprite;
	public Hero hero;
	public RhinoCatSpikeProjectileMode mode;
	public int damage;
	public GameObject carrot;
	public float carrotSpeed;
	public float carrotSpeedIncrease;
	public float spikeSpeed;
	
	/// <summary>
	/// Set on the first hero or shield contact so that later triggers, such as touching the hero
	/// and a shield in the same frame, are ignored.
	/// </summary>
	public bool hasHitSomething;
	
	public float rotationSpeed;
	
	public AudioClip hitSoundClip;
	
	static private Dictionary<string, int> gp;
	
	public RhinoCatSpikeProjectile(){}
	
	public void Init(int bossBaseDamage, Hero newHero){
		carrot.transform.position = transform.position + new Vector3(Random.Range(-1.5f,1.5f), Random.Range(2f,4f), 0f);
		// A fifth of the boss base damage, rounded, never below 1: base 12 gives 2.4, rounded to
		// 2; base 2 gives 0.4, rounded to 0 and raised to 1.
		damage = Mathf.Max(1, Mathf.RoundToInt(bossBaseDamage * 0.2f));
		hero = newHero;
		spikeSpeed = Random.Range(6.5f,7f);
		// The carrot starts at the spike's speed and gains 0.25 to 0.75 units per second every
		// second, so it pulls ahead over time; with a gain of 0.5, after 4 seconds it is 2 units
		// per second faster than the spike.
		carrotSpeed = (spikeSpeed);
		carrotSpeedIncrease = Random.Range(0.25f,0.75f);
		rotationSpeed = Random.Range(1000f,1500f);
		int chooseMode = 1;
		switch(chooseMode){
			case 1: mode = RhinoCatSpikeProjectileMode.DirectHoming; break;
			case 2: mode = RhinoCatSpikeProjectileMode.RotateHoming; break;
			case 3: mode = RhinoCatSpikeProjectileMode.HardAngle; break;
		}
	}
	
	public void Update(){
		switch(mode){
			case RhinoCatSpikeProjectileMode.DirectHoming:
				carrot.transform.position = Vector3.MoveTowards(carrot.transform.position, hero.transform.position, carrotSpeed * Time.deltaTime);
				transform.position = Vector3.MoveTowards(transform.position, carrot.transform.position, spikeSpeed * Time.deltaTime);
				carrotSpeed += carrotSpeedIncrease * Time.deltaTime;
				sprite.transform.Rotate(0f, 0f, rotationSpeed * Time.deltaTime);
			break;
		}
	}
	
	public void OnTriggerEnter2D(Collider2D coll){
		ProcessTrigger(coll);
	}
	
	private void ProcessTrigger(Collider2D coll)
	{
		if (hasHitSomething) { 
			return; 
		}
		Vector3 floatingTextPosition = Vector3.zero;
		
		switch (coll.gameObject.tag) {
		case "Hero":
			{
				hasHitSomething = true;
				if (hero.CanBlockExplosion(transform.position)) {
					HitShield();
				}
				else {
					// When the hero can't take damage nothing is dealt, but the spike is still
					// destroyed below; the text and log show DealDamage's return value, not the
					// raw damage.
					if (hero.CanTakeDamage()) {
						int damageDealt = hero.DealDamage(damage, ElementType.Physical);
						
						hero.ui.prefabMaster.CreateBloodSplat(transform.position);
						hero.ui.EmitBloodSplashAtPosition(transform.position);
						
						floatingTextPosition = hero.floatingTextSpawnPoint != null ? hero.floatingTextSpawnPoint.transform.position : transform.position;
						FloatingText.CreateFloatingText(floatingTextPosition, FloatingText.FormatDamageForText(damageDealt), Color.white, FloatingText.HeroTookDamageFontSize, hero);
						
						hero.ui.combatLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color="+RhinoCatBoss.fontColor+">Mr Bigguns' Pointy Spike</color> thwacked you for "+damageDealt+" damage."), hero.ui.combatLog.mrBiggunsTexture, null, null);
					}
					Destroy(gameObject);
				}
			}
			break;
		case "Shield":
			{
				hasHitSomething = true;
				HitShield();
			}
			break;
		}
	}
	
	public void HitShield()
	{
		hero.shield.HitShield(transform.position);
		hero.stats.shieldBlocks++;
		hero.shield.Vibrate();
		
		FloatingText.CreateFloatingText(transform.position, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
		hero.ui.combatLog.AddEntryWithTextures("Your <color="+Shield.fontColor+">Shield</color> blocked <color="+RhinoCatBoss.fontColor+">Mr Bigguns' Pointy Spike</color>.", hero.ui.combatLog.shieldTexture, null, null);
		
		Destroy(gameObject);
	}
	
	/// <summary>
	/// Runs whenever the spike is destroyed, so hits and blocks both play the sound; volume is
	/// sfxLevel times 0.1, so 7 gives 0.7.
	/// </summary>
	public void OnDestroy(){
		OneShotAudioPlayer.Global.PlayAudioClip(hitSoundClip, hero.ui.vm.sfxLevel * 0.1f, hero);
	}
}
