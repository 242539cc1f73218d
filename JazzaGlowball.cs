/*
 * Drives one Jazza glowball from spawn to destruction. Init picks a bounce limit and the hero to
 * track. Each collision emits a splash and goes through ProcessCollision: hitting the hero runs
 * ProcessHero, hitting a shield counts as a block, and anything else adds one bounce.
 * FinishUpFrame then destroys the glowball with a burst from Jazza's launch particles once bounces
 * reach maxBounces, or else speeds it up slightly. Hero and shield hits set bounces to maxBounces,
 * so they always end it.
 */
using UnityEngine;

public class JazzaGlowball : MonoBehaviour {
	public ParticleSystem splashHit;
	public AudioSource splashHitSound;
	public int bounces, maxBounces;
	public Jazza jazza;
	public AudioSource destroySound;
	public Hero hero;

	[Header("Unity 5.2.3f1 Collision Fix")]
	public Rigidbody2D thisRigidbody2D;
	public Vector2 lastPosition;
	public Vector2 lastVelocity;
	public SmoothStepHelper sshOkayToCheck;
	public SpriteRenderer spriteRenderer;
	public CircleCollider2D thisCircleCollider2D;
	/// <summary>
	/// Keeps ProcessHero from dealing damage twice with the same glowball.
	/// </summary>
	public bool heroHasBeenHit;
	
	public void Init (Hero newHero) {
		hero = newHero;
		// Integer Random.Range excludes the upper bound, so a glowball survives 5, 6 or 7 ordinary
		// bounces.
		maxBounces = UnityEngine.Random.Range(5, 8);
		sshOkayToCheck = SmoothStepHelper.CreateWithDuration(0.2f); //we should check near the end of the animation before it's dying to avoid bullets that hit twice
		lastVelocity = Vector2.zero; //not needed, but I've seen it be something else for some reason.
		gameObject.SetActive(true);
	}
	
	void ProcessHero(Collision2D coll) {
		if (hero.CanTakeDamage() && !heroHasBeenHit) {
			// Uses the first contact point, or the midpoint between hero and glowball when called
			// without a collision.
			Vector2 v2 = (coll != null ? coll.contacts[0].point : Vector2.Lerp(hero.transform.position, transform.position, .5f));
			// A shield that can block the blast takes it instead of the hero; both branches write
			// a combat log entry.
			if (hero.CanBlockExplosion(transform.position)) {
				hero.stats.shieldBlocks += 1;
				hero.shield.Vibrate();
				FloatingText.CreateFloatingText(v2, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
				hero.shield.HitShield(v2);

				hero.ui.combatLog.AddEntryWithTextures(
					"Your <color=" + Shield.fontColor + ">Shield</color> blocked <color=" + Jazza.fontColor + ">Jazza's Glowball</color>.",
					hero.ui.combatLog.shieldTexture, null, null);
			}
			else {
				Vector3 ftsp = hero.floatingTextSpawnPoint != null ? hero.floatingTextSpawnPoint.transform.position : hero.transform.position;
				// Damage is Jazza's baseDamage as lightning; the floating text and log show what
				// DealDamage returns, not the base value.
				int damageTaken = hero.DealDamage(jazza.baseDamage, ElementType.Lightning);
				FloatingText.CreateFloatingText(ftsp, FloatingText.FormatDamageForText(damageTaken), Color.white, FloatingText.HeroTookDamageFontSize, hero);
				hero.ui.prefabMaster.CreateBloodSplat(v2);
				hero.ui.EmitBloodSplashAtPosition(v2);

				hero.ui.combatLog.AddEntryWithTextures(
					   CombatLog.WrapTextWithDamageReceivedColor(
							"<color=" + Jazza.fontColor + ">Jazza's Glowball</color> jazzed you for " + damageTaken + " damage."), 
					hero.ui.combatLog.jazzaTexture, null, null);
			}
			
			heroHasBeenHit = true;
		}
		
		// Forcing bounces to the limit makes FinishUpFrame destroy the glowball whether or not
		// damage was dealt.
		bounces = maxBounces;
		OneShotAudioPlayer.Global.PlayAudioClip(destroySound.clip, hero.ui.vm.sfxLevel*0.1f, hero);
		FinishUpFrame();
	}
	
	public void OnCollisionEnter2D(Collision2D coll) {
		ProcessCollision(coll);
	}
	
	void ProcessCollision(Collision2D coll) {
		splashHit.Emit(60);
		switch (coll.gameObject.tag) {
		case "Hero":
			// Takes the hero from the collision, so in co-op the player actually hit is the one
			// processed.
			hero = coll.gameObject.GetComponent<Hero>();
			ProcessHero(coll);
			break;
		case "Shield":
			hero.stats.shieldBlocks += 1;
			hero.shield.Vibrate();
			FloatingText.CreateFloatingText(coll.contacts[0].point, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
			hero.shield.HitShield(coll.contacts[0].point);
			bounces = maxBounces;

			OneShotAudioPlayer.Global.PlayAudioClip(destroySound.clip, hero.ui.vm.sfxLevel * 0.1f, hero);

			hero.ui.combatLog.AddEntryWithTextures(
				"Your <color=" + Shield.fontColor + ">Shield</color> blocked <color=" + Jazza.fontColor + ">Jazza's Glowball</color>.",
				hero.ui.combatLog.shieldTexture, null, null);
			break;
		default:
			// Any other tag counts as an ordinary bounce.
			bounces += 1;
			break;
		}
		
		FinishUpFrame();
	}

	void FinishUpFrame () {
		if (bounces >= maxBounces) {
			jazza.launchParticles.transform.position = transform.position;
			jazza.launchParticles.Emit(60);
			Destroy(gameObject);
		}
		else {
			// Each surviving bounce speeds the glowball up by 1–10 %; five bounces at 1.05 leave
			// it about 1.28 times as fast.
			thisRigidbody2D.velocity *= UnityEngine.Random.Range(1.01f, 1.1f);
		}
	}

	/// <summary>
	/// Disabling ends the glowball for good instead of leaving it dormant.
	/// </summary>
	public void OnDisable () {
		Destroy(gameObject);
	}
	
}
