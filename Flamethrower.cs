/*
 * Drives a hold-to-fire flamethrower from Update. While the hero can act, the shield is down and
 * the weapon wheel is closed, holding attack calls ActivateFlame and anything else calls
 * DeactivateFlame. ActivateFlame does its setup only when the flame turns on: it counts one
 * attack, grows the FlamethrowerTrigger and starts a self-repeating sound loop. DeactivateFlame
 * reverses these only when the flame turns off. Damage itself is dealt by
 * FlamethrowerTriggerCollider, which reads `hero` and `baseDamage` from this component.
 */
using UnityEngine;

[System.Serializable]
public class Flamethrower : Weapon2 {
	public GameObject tip;
	public Hero hero;
	public Monster lastClosestMonster;	
	public SpriteRenderer redArrow;
	public ParticleSystem flameInactive;
	public ParticleSystem flameActive;
	public AudioClip throwingClip;
	public AudioSource throwingSound;
	public float clipTimeMin;
	public float clipTimeMax;
	public Vector3 activeFlameOrigLocalPosition;
	public FlamethrowerTrigger trigger;
	public FlamethrowerTriggerCollider triggerCollider;
	public static string fontColor = "#ff7d1d";
	
	[Header("Cold Flame Particles")]
	public ParticleSystem coldFlameParticles;

	public override void Awake ()
	{
		name = "Flamethrower";
		// Saved before ActivateFlame reparents the active flame to the hero, while the offset is
		// still relative to this weapon.
		activeFlameOrigLocalPosition = flameActive.transform.localPosition;
	}
	
	public void OnEnable () {
		ResetHeroArmPositions();
	}
	
	public void OnDisable () {
		DeactivateFlame();
	}
	
	public override void Init(Hero newHero){
		hero = newHero;
		trigger.hero = hero;
		if(!gameObject.activeSelf){
			trigger.hero = hero;
			triggerCollider.hero = hero;
			gameObject.SetActive(true);
		}
		ResetHeroArmPositions();
		DeactivateFlame();
		
		// The component fetched here is this same Flamethrower, so this re-enables the current
		// script.
		Flamethrower ft = (Flamethrower) GetComponent (typeof (Flamethrower));
		ft.enabled = true;
	}
	
	/// <summary>
	/// Plays once and then reschedules itself after a random delay between clipTimeMin and
	/// clipTimeMax. The loop ends when the object is inactive or when DeactivateFlame cancels it.
	/// </summary>
	public void PlayThrowingSound () {
		if (gameObject.activeSelf) {
			throwingSound.pitch = Random.Range (0.75f, 1.0f);
			hero.ui.vm.PlaySoundEffect (throwingSound);
			Invoke ("PlayThrowingSound", Random.Range (clipTimeMin, clipTimeMax));
		}
	}
	
	public void ActivateFlame () {
		if (flameInactive.enableEmission) {
			flameInactive.enableEmission = false;
		}
		// Everything inside runs only on the off-to-on transition, so a continuous hold counts as
		// one attack.
		if (!flameActive.enableEmission) {
			hero.stats.attacksPerformed++;
			if (flameActive.transform.parent != hero.transform) {
				flameActive.transform.parent = hero.transform;
			}
			flameActive.enableEmission = true;
			if (coldEffect.activeSelf) {
				coldFlameParticles.enableEmission = true;
			}
			FlamethrowerTrigger ftt = (FlamethrowerTrigger) GetComponent(typeof(FlamethrowerTrigger));			
			ftt.Enlarge();
			
			PlayThrowingSound ();
		}
		// The active flame is parented to the hero, so on every call its world position is
		// recomputed from the weapon's stored local offset.
		flameActive.transform.position = transform.TransformPoint (activeFlameOrigLocalPosition);	
	}
	
	public void DeactivateFlame () {
		// Unity null checks let this run safely from OnDisable even after the particle systems are
		// gone.
		if (flameInactive && !flameInactive.enableEmission) {
			flameInactive.enableEmission = true;
		}
		if (flameActive && flameActive.enableEmission) {
			flameActive.enableEmission = false;
			if (coldEffect.activeSelf) {
				coldFlameParticles.enableEmission = false;
			}
			FlamethrowerTrigger ftt = (FlamethrowerTrigger) GetComponent(typeof(FlamethrowerTrigger));			
			ftt.Shrink();
			// CancelInvoke with no argument drops every pending Invoke on this component, which
			// stops the PlayThrowingSound loop.
			CancelInvoke();
		}	
	}
	
	public void Update () {
		if (hero.CanDoStuff() && !hero.shield.IsRaised () && !hero.ui.weaponWheel.IsActive()) {
			Vector3 tv = flameActive.transform.localEulerAngles;
			// Turns the flame about y to 90 or 270 degrees to follow the facing given by the sign
			// of localScale.x.
			tv.y = hero.transform.localScale.x >= 0.0f ? 90 : 270;
			flameActive.transform.localEulerAngles = tv;
			coldFlameParticles.transform.localEulerAngles = tv;	
			if (HeroInput.GetAction(MimAction.Attack, hero)) {
				// Fires only while the absolute x scale of the hero is at least 0.7; below that,
				// holding attack still shuts the flame off.
				if (Mathf.Abs(hero.transform.localScale.x) >= 0.7f) {
					ActivateFlame ();
				} else {
					DeactivateFlame ();
				}
			} else {				
				DeactivateFlame ();
			}
		} else {			
			DeactivateFlame ();
		}
	}
	
	// this makes sure the arms go where they are supposed to be
	public override void ResetHeroArmPositions(){
		Vector3 tv = hero.rightArm.transform.localEulerAngles;		
		tv.z = 68.36063f;
		hero.rightArm.transform.localEulerAngles = tv;
		
		tv = hero.leftArm.transform.localEulerAngles;		
		tv.z = 76.62994f;
		hero.leftArm.transform.localEulerAngles = tv;		
						
		Vector3 v = hero.leftArm.transform.localScale;
		v.y = 1.0f;
		hero.leftArm.transform.localScale = v;	
		
		// Fixed local pose relative to the hero's arm. This must be reapplied whenever the weapon
		// is enabled or initialised.
		transform.localPosition = new Vector3(-0.1071884f, -0.4355906f, 0.0f);
		transform.localScale = new Vector3(0.4f, 0.4f, 0.0f);
		
		tv = transform.localEulerAngles;
		tv.z = -76.62994f;
		transform.localEulerAngles = tv;
	}
	
}
