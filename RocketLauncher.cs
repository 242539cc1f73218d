/*
 * Keeps a rocket held at the launcher tip while the hero's arms aim at the nearest monster, or
 * else the nearest boss body, with a red arrow marking that target. On a fresh attack press the
 * held rocket is released into the level, followed by sound, screen shake, smoke and recoil. The
 * loadedRocket field is the shared state: LaunchRocket clears it and LoadRocket refills it.
 * Reloading happens at Init, when attack is released after a launch, and in LateUpdate while no
 * input is held. When the parent is tagged TreasureChestContents, the component switches itself
 * off and leaves the arms alone.
 */
using UnityEngine;

[System.Serializable]
public class RocketLauncher : WeaponWithAutoaim {
	public GameObject tip;
	public AudioSource launchSound;
	public GameObject rocketPrefab;
	public GameObject loadedRocket;
	public ParticleSystem smokeFront;
	public ParticleSystem smokeBack;
	public GameObject smokeFrontPrefab;
	public GameObject smokeBackPrefab;
	/// <summary>
	/// LaunchRocket sets this and Update clears it once attack is no longer held, loading the next
	/// rocket then, so each press fires one rocket.
	/// </summary>
	public bool triggerIsSqueezed = false;

	public static string fontColor = "#c5c0a2";

	/// <summary>
	/// A launcher shown as treasure-chest contents stops its own Update and LateUpdate; otherwise
	/// the arms go to the rest pose.
	/// </summary>
	public void OnEnable () {
		if (transform.parent.gameObject.CompareTag("TreasureChestContents")) {
			enabled = false;
		}
		else {
			ResetHeroArmPositions();
		}
	}


	public void OnDisable () {
		if (!transform.parent.gameObject.CompareTag("TreasureChestContents")) {
			if (redArrow != null && redArrow.gameObject != null) {
				redArrow.gameObject.SetActive(false);
			}
		}
	}



	public override void Init (Hero newHero) {
		hero = newHero;
		
		// The arrow list is indexed by player number minus one, so player 1 takes index 0.
		redArrow = hero.ui.redArrows[hero.player.number - 1];
		if (!gameObject.activeSelf) {
			gameObject.SetActive(true);
		}
		
		if (!transform.parent.gameObject.CompareTag("TreasureChestContents")) {
			ResetHeroArmPositions();
		}
		
		// Init ends with a rocket loaded, so the first press can fire.
		LoadRocket();
	}


	/// <summary>
	/// Reloads only while no key or button at all is held; the main reload path is in Update on
	/// attack release.
	/// </summary>
	public void LateUpdate () {
		if (!Input.anyKey && loadedRocket == null)
		{
			LoadRocket();
		}
	}



	public void Update () {
		// At time scale 0, nothing here runs, including pinning the loaded rocket to the tip.
		if (Time.timeScale > 0) {
			if (hero.isAlive) {
				// find nearest Monster
				Monster closestMonster = GetClosestMonster(hero.rightArm.transform.position, true);
				BossBody closestBossBody = GetClosestBossBody(hero.rightArm.transform.position, true);
				float newRotation = 0;

				// Monsters take priority; a boss body is aimed at only when no monster is found.
				if (closestMonster != null) {
					hero.rightArm.transform.LookAt(closestMonster.transform.position);

					// LookAt points the arm's forward axis at the target, and its local x angle is
					// then turned into a z rotation of 90 minus x with x and y zeroed, giving a
					// flat 2D aim. For example, x of 30 gives z of 60, and x of 0 gives the rest
					// pose of 90.
					newRotation = hero.rightArm.transform.localEulerAngles.x;
					Vector3 localEulerAngles2 = hero.rightArm.transform.localEulerAngles;
					localEulerAngles2.x = 0;
					localEulerAngles2.y = 0;
					localEulerAngles2.z = 90 - newRotation;
					hero.rightArm.transform.localEulerAngles = localEulerAngles2;

					redArrow.transform.position = closestMonster.redArrowPosition.transform.position + new Vector3(0, .2f, 0);
					redArrow.gameObject.SetActive(true);
				}
				else if (closestBossBody != null) {
					hero.rightArm.transform.LookAt(closestBossBody.transform.position);

					newRotation = hero.rightArm.transform.localEulerAngles.x;
					Vector3 localEulerAngles2 = hero.rightArm.transform.localEulerAngles;
					localEulerAngles2.x = 0;
					localEulerAngles2.y = 0;
					localEulerAngles2.z = 90 - newRotation;
					hero.rightArm.transform.localEulerAngles = localEulerAngles2;

					// For a boss body the arrow sits 0.2 units above the boss's health bar rather
					// than above the body.
					redArrow.transform.position = closestBossBody.boss.healthBar.transform.position + new Vector3(0, .2f, 0);
					redArrow.gameObject.SetActive(true);
				}
				else {
					redArrow.gameObject.SetActive(false);
					if (lastClosestMonster != null) {
						lastClosestMonster = null;
					}
					ResetHeroArmPositions();
				}
				
				// The left arm copies the right arm's z so both arms aim together.
				Vector3 localEulerAngles = hero.leftArm.transform.localEulerAngles;
				localEulerAngles.z = hero.rightArm.transform.localEulerAngles.z;
				hero.leftArm.transform.localEulerAngles = localEulerAngles;

				// Firing needs an attack press this frame, no shield block held, a hero able to
				// act and a closed weapon wheel. LaunchRocket does nothing when no rocket is
				// loaded.
				if (HeroInput.GetActionDown(MimAction.Attack, hero) && !HeroInput.GetAction(MimAction.ShieldBlock, hero) && hero.CanDoStuff() && !hero.ui.weaponWheel.IsActive()) {
					LaunchRocket();
				}
				else if (triggerIsSqueezed && !HeroInput.GetAction(MimAction.Attack, hero)) {
					triggerIsSqueezed = false;
					LoadRocket();
				}
			}
			else {
				if (redArrow.gameObject.activeSelf) {
					redArrow.gameObject.SetActive(false);
				}
			}

			// The rocket is a child of the launcher, but its position is forced to the tip every
			// frame.
			if (loadedRocket != null) {
				loadedRocket.transform.position = tip.transform.position;
			}
		}
	}



	/// <summary>
	/// Does nothing while a rocket is already held. Shrine effects are copied when the rocket is
	/// loaded, so an effect that starts later only shows on the next rocket.
	/// </summary>
	public void LoadRocket () {
		if (loadedRocket == null) {
			loadedRocket = (GameObject) Instantiate(rocketPrefab, tip.transform.position, Quaternion.identity);
			loadedRocket.transform.parent = transform;
			Vector3 localEulerAngles = loadedRocket.transform.localEulerAngles;
			localEulerAngles.z = 0;
			loadedRocket.transform.localEulerAngles = localEulerAngles;

			loadedRocket.transform.localScale = new Vector3(.5f, .6f, 1);

			RocketLauncherRocket rocketLauncherRocket = loadedRocket.GetComponent<RocketLauncherRocket>();
			rocketLauncherRocket.rocketLauncher = this;

			if (ShrineEffectsManager.Global.doubleDamageEffectIsActive) {
				rocketLauncherRocket.doubleDamageEffect.SetActive(true);
			}
			if (ShrineEffectsManager.Global.coldEffectIsActive) {
				rocketLauncherRocket.coldEffect.SetActive(true);
			}
			if (ShrineEffectsManager.Global.fireEffectIsActive) {
				rocketLauncherRocket.fireEffect.SetActive(true);
			}
		}
	}



	public void LaunchRocket () {
		if (loadedRocket != null) {
			triggerIsSqueezed = true;
			hero.stats.attacksPerformed++;

			// The rocket is handed to the level and shrunk to its flight scale before its physics,
			// script and collider are switched on below.
			hero.levelCreator.AddToCurrentLevel(loadedRocket);
			loadedRocket.transform.localScale = new Vector3(.175f, .24f, 1);
			
			// A hero facing left has negative x scale, so the rocket's z rotation and x scale are
			// mirrored to match.
			if (hero.transform.localScale.x < 0) {
				Vector3 localEulerAngles = loadedRocket.transform.localEulerAngles;
				localEulerAngles.z *= -1;
				loadedRocket.transform.localEulerAngles = localEulerAngles;

				Vector3 localScale = loadedRocket.transform.localScale;
				localScale.x *= -1;
				loadedRocket.transform.localScale = localScale;
			}

			RocketLauncherRocket rocketLauncherRocket = loadedRocket.GetComponent<RocketLauncherRocket>();
			if (rocketLauncherRocket != null && rocketLauncherRocket.flame != null) {
				rocketLauncherRocket.flame.gameObject.SetActive(true);
			}

			rocketLauncherRocket.GetComponent<Rigidbody2D>().isKinematic = false;

			rocketLauncherRocket.enabled = true;
			loadedRocket.GetComponent<BoxCollider2D>().enabled = true;

			// Clearing the reference marks the launcher empty, which lets LoadRocket create the
			// next rocket.
			loadedRocket = null;

			launchSound.pitch = Random.Range(.7f, .9f);
			hero.ui.vm.PlaySoundEffect(launchSound);
			hero.ShakeScreen();
			hero.vibrator.AddVibration(.2f, .1f);

			// smoke
			RocketLauncherSmoke newSmokeFront = ((GameObject) Instantiate(smokeFrontPrefab, smokeFront.transform.position, Quaternion.identity)).GetComponent<RocketLauncherSmoke>();
			newSmokeFront.Init(hero);

			RocketLauncherSmoke newSmokeBack = ((GameObject) Instantiate(smokeBackPrefab, smokeBack.transform.position, Quaternion.identity)).GetComponent<RocketLauncherSmoke>();
			newSmokeBack.Init(hero);

			// recoil
			hero.GetComponent<Rigidbody2D>().AddForce(new Vector2(hero.transform.localScale.x > 0 ? -150 : 150, 20) + new Vector2(hero.fakeVelocity.x, hero.fakeVelocity.y));
		}
	}



	/// <summary>
	/// Does nothing until Init has set hero; otherwise both arms go to z 90 and the launcher itself
	/// to z 270 at its held scale.
	/// </summary>
	public override void ResetHeroArmPositions () {
		if (hero != null) {
			Vector3 localEulerAngles3 = hero.rightArm.transform.localEulerAngles;
			localEulerAngles3.z = 90;
			hero.rightArm.transform.localEulerAngles = localEulerAngles3;

			Vector3 localEulerAngles2 = hero.leftArm.transform.localEulerAngles;
			localEulerAngles2.z = 90;
			hero.leftArm.transform.localEulerAngles = localEulerAngles2;

			Vector3 localScale = hero.leftArm.transform.localScale;
			localScale.y = 1;
			hero.leftArm.transform.localScale = localScale;

			Vector3 localEulerAngles = transform.localEulerAngles;
			localEulerAngles.z = 270;
			transform.localEulerAngles = localEulerAngles;
			
			transform.localScale = new Vector3(.35f, .4f, 1);
		}
	}

}
