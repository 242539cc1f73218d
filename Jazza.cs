/*
 * Runs the Jazza boss fight. Update glides the boss between waypoints picked at random. OnEnable
 * starts three Invoke loops that each reschedule themselves (single glowball, five-glowball
 * volley, swapper orb), and attackSpeed scales all of their delays. Init fixes the start position
 * and reads the double-attack-speed punishment. OnDisable cancels every pending Invoke, so each
 * enable restarts the loops and the movement chain from scratch. Hits arrive through the
 * JazzaBossBody parts, which call EnableBruiseEmissions and finally Slay; Slay disables the
 * component, detaches the three parts and drops souls, coins, hearts and a small key.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[Serializable]
public class Jazza : Boss {
	public GameObject arrowPrefab;
	public GameObject glowballPrefab;
	public JazzaBossBody head;
	public JazzaBossBody frontBall;
	public JazzaBossBody backBall;
	public AudioSource launchGlowballSound;
	public ParticleSystem launchParticles;
	public GameObject swapperOrbPrefab;
	public GameObject swapperOrbSpawnPoint;
	public AudioSource swapperOrbInitSound;
	public ParticleSystem swapperOrbExplosion;
	/// <summary>
	/// Kept in damage order: EnableBruiseEmissions switches these on from index 0 upward as health
	/// falls, and Slay switches all of them off.
	/// </summary>
	public List<ParticleSystem> bruiseParticles = new List<ParticleSystem>();
	/// <summary>
	/// origPosition and targetPosition are the endpoints Update interpolates between;
	/// SetNewTargetPosition flattens both to z = 0.
	/// </summary>
	public Vector3 origPosition;
	public Vector3 targetPosition;
	/// <summary>
	/// Timer for the current glide; Update reads its percentage every frame, and
	/// SetNewTargetPosition replaces it for each new leg.
	/// </summary>
	public SmoothStepHelper ssh;
	/// <summary>
	/// Filled by CreateWaypointAtPosition; SetNewTargetPosition picks from it at random, and
	/// OnEnable only starts moving when it holds at least one entry.
	/// </summary>
	public List<GameObject> waypoints = new List<GameObject>();
	public JazzaBody body;
	public AudioSource yelpSound;
	public AudioSource bruiseEnabledSound;
	public ParticleSystem bodyHitParticles;
	public JazzaShaker shaker;
	public AudioSource fanfare;
	public GameObject heroKatanaPosition;
	/// <summary>
	/// Also supplies the small key prefab in Slay.
	/// </summary>
	public PrefabMaster prefabMaster; // used for spawning waypoints
	/// <summary>
	/// Multiplies every attack delay: 1 normally, 0.5 when enemies attack twice as fast, so a 2–3 s
	/// glowball delay becomes 1–1.5 s.
	/// </summary>
	public float attackSpeed;

	/// <summary>
	/// Hex colour placed in rich-text color tags by the glowball and swapper orb combat log
	/// entries.
	/// </summary>
	public static string fontColor = "#ffa0ec";

	/// <summary>
	/// Spawns a waypoint prefab at v3, records it as a movement destination and registers it with
	/// the current level; prefabMaster is taken from the hero's UI on first use if unassigned.
	/// </summary>
	public void CreateWaypointAtPosition(Vector3 v3) {
		if (prefabMaster == null) {
			prefabMaster = hero.ui.prefabMaster;
		}
		
		GameObject waypoint = (GameObject)GameObject.Instantiate(prefabMaster.jazzaWaypoint, v3, Quaternion.identity);
		waypoints.Add(waypoint);
		hero.levelCreator.AddToCurrentLevel(waypoint);
	}

	public void EnableBruiseEmissions() {
		// Bruises come on in equal steps of 1/count of max health. Example with maxHealth 100,
		// health 60 and 4 bruises: percentDamaged is 0.4 and the step 0.25, so bruises 0 and 1
		// light at thresholds 0 and 0.25, and the loop stops at 0.5.
		float percentDamaged = 1 - health*1f/(maxHealth*1f);
		float percentPerBruise = 1f/(bruiseParticles.Count*1f);

		float percentageFinder = 0f;

		// Because the threshold starts at 0, the first bruise lights on the first point of damage;
		// at full health nothing runs.
		if (health < maxHealth) { 
			int bruiseCounter = 0;
			while (percentageFinder <= percentDamaged) {
				// The index check keeps the loop in range when thresholds run past the last
				// bruise, and already emitting bruises are skipped so the sound plays only for
				// newly lit ones.
				if (bruiseCounter < bruiseParticles.Count) {
					if (!bruiseParticles[bruiseCounter].enableEmission) {
						bruiseParticles[bruiseCounter].enableEmission = true;
						bruiseEnabledSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
						hero.ui.vm.PlaySoundEffect(bruiseEnabledSound);
					}
				}
				percentageFinder += percentPerBruise;
				bruiseCounter++;
			}
		}
	}
	
	override public void Slay() {
		base.Slay();
		SetHeroRigidbodyDetectionMode(CollisionDetectionMode2D.Continuous);
		OpenTreasureChests();
		isAlive = false;
		hero.eventsCompleted++;
		
		hero.stats.enemiesSlain++;

		Destroy(healthBar.gameObject);
		// Disabling this component fires OnDisable, which cancels the attack and movement Invokes.
		Jazza jazza = (Jazza)GetComponent(typeof(Jazza));
		jazza.enabled = false;
		CancelInvoke();
		ObjectAlwaysFacesHero bFaceH = (ObjectAlwaysFacesHero)GetComponent(typeof(ObjectAlwaysFacesHero));
		bFaceH.enabled = false;
		foreach (ParticleSystem ps in bruiseParticles) {
			ps.enableEmission = false;
		}
		launchParticles.gameObject.SetActive(false);

		// for Jazza's sloppy animation, just do a cheaper version of this
		bodyHitParticles.transform.position = head.transform.position;
		bodyHitParticles.Emit(100);
		bodyHitParticles.transform.position = frontBall.transform.position;
		bodyHitParticles.Emit(100);
		bodyHitParticles.transform.position = backBall.transform.position;
		bodyHitParticles.Emit(100);
		
		head.Detach();
		frontBall.Detach();
		backBall.Detach();
		
		// souls
		foreach (Hero h in hero.ui.gameInfo.heroes) {
			// Each hero gets 6 souls plus passive bonuses; all but the first scatter up to one
			// unit on each axis around the boss.
			int numberOfSouls = 6;
			numberOfSouls += hero.passives.extraSouls;
			numberOfSouls += hero.passives.gear_extraSouls;
			for (int i = 0; i < numberOfSouls; i++) {
				if (i == 0) { // put the first soul in the origination of the explosion
					hero.ui.poolManager.PutSoulAtPosition(transform.position, h);
				}
				else {
					hero.ui.poolManager.PutSoulAtPosition(transform.position + (Vector3)new Vector2(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)), h);
				}
			}
		}
		
		// coins
		int totalCoins;
		if (!hero.ui.punisher.finalPunishments.NoCoinsFromSlainEnemies()) {
			// Integer Random.Range excludes the upper bound, so the base roll is 12 to 22 before
			// passive bonuses.
			totalCoins = UnityEngine.Random.Range(12, 23);
			totalCoins += Coin.GetExtraCoinsFromAllHeroPassives(hero);

			// 10 coin conversion
			int large = 0;
			// Trades ten singles for one 10-coin while 15 or more remain, keeping the total value.
			// Example: 27 becomes 17, then 7, giving 7 singles and 2 large coins worth 27; totals
			// under 15 stay all singles.
			while (totalCoins >= 15) { // 5*10 + 5*1
				totalCoins -= 10;
				large++;
			}

			GameObject spawnedCoin = null;
			for (int i = 0; i < totalCoins; i++) {
				spawnedCoin = hero.ui.poolManager.PutCoinAtPosition(head.transform.position, 1).gameObject;
				Monster.MakeLootFly(spawnedCoin);
			}
			for (int j = 0; j < large; j++) {
				spawnedCoin = hero.ui.poolManager.PutCoinAtPosition(head.transform.position, 10).gameObject;
				Monster.MakeLootFly(spawnedCoin);
			}
		}

		// health
		if (!hero.ui.punisher.finalPunishments.NoHeartsFromSlainEnemies() && ChallengeManager.Get().currentChallenge.type != ChallengeType.OneHundredHealthChallenge) {
			// Three hearts drop only when the no-hearts punishment is off and the current
			// challenge is not the one-hundred-health challenge.
			for (int i = 0; i < 3; i++) {
				Heart h = (Heart)hero.ui.poolManager.PutHeartAtPosition(head.transform.position);
				Monster.MakeLootFly(h.gameObject);
			}
		}

		// ouch damage forever
		hero.ui.gameInfo.ExecuteHealthOnKillForAllHeroes();

		// The key drops regardless of the coin and heart conditions above.
		GameObject smallKeyGameObject = (GameObject)GameObject.Instantiate(prefabMaster.smallKey, head.transform.position, Quaternion.identity);
		smallKeyGameObject.GetComponent<SmallKey>().Init(hero);
		Monster.MakeLootFly(smallKeyGameObject);

		// Stops the AudioSource on the current level container before the fanfare plays.
		hero.levelCreator.currentLevelContainer.GetComponent<AudioSource>().Stop();
		hero.ui.vm.PlaySoundEffect(fanfare);

		if (hero.CanSubmitAchievements()) {
			hero.ui.achievementHelper.SendMessage("JazzaSlain");
		}
	}

	/// <summary>
	/// Flattens the boss to z = 0 and collapses both endpoints onto the current position, so Update
	/// holds it still until SetNewTargetPosition starts a new leg. The new attackSpeed only affects
	/// delays scheduled after this call.
	/// </summary>
	public void Init(Hero newHero) {
		hero = newHero;
		Vector3 v3 = transform.position;
		v3.z = 0f;
		transform.position = v3;
		origPosition = transform.position;
		targetPosition = transform.position;
		attackSpeed = hero.ui.punisher.finalPunishments.EnemiesAttackTwiceAsFast() ? .5f : 1f;
		Jazza jazza = this;
		jazza.enabled = true;
	}

	public void Update() {
		// SmoothStep eases in and out: at 25 % of the duration the boss has covered 0.25²·(3 −
		// 2·0.25) ≈ 15.6 % of the distance, and at 50 % exactly half.
		transform.position = Vector3.Lerp(origPosition, targetPosition, Mathf.SmoothStep(0f, 1f, ssh.GetPercentage()));
	}
	
	/// <summary>
	/// Re-running Init pins the boss where it stands and re-reads the attack-speed punishment
	/// whenever it becomes visible to a camera.
	/// </summary>
	public void OnBecameVisible() {
		Init(hero);
	}
	
	/// <summary>
	/// Picks the next target hero and waypoint, then reschedules itself: a 2–3 s glide followed by
	/// a 1.5–2.5 s rest. The chain ends only through CancelInvoke.
	/// </summary>
	public void SetNewTargetPosition() {
		if (hero == null) {
			hero = Hero.GetHero();
		}
		else if (hero.ui.gameInfo.heroes.Count > 1) {
			Hero newHero = hero.ui.gameInfo.heroes[UnityEngine.Random.Range(0, hero.ui.gameInfo.heroes.Count)];
			if (newHero.isAlive) {
				hero = newHero;
				ObjectAlwaysFacesHero bFaceH = (ObjectAlwaysFacesHero)GetComponent(typeof(ObjectAlwaysFacesHero));
				bFaceH.hero = this.hero;
			}
		}
		
		GameObject targetWaypoint = waypoints[UnityEngine.Random.Range(0, waypoints.Count)];
		targetPosition = targetWaypoint.transform.position;
		// Starting from the current position keeps the glide continuous from wherever the boss is.
		origPosition = transform.position;
		origPosition.z = 0;
		targetPosition.z = 0;
		ssh = SmoothStepHelper.CreateWithDuration(UnityEngine.Random.Range(2f, 3f));
		Invoke("SetNewTargetPosition", ssh.duration + UnityEngine.Random.Range(1.5f, 2.5f));
	}

	/// <summary>
	/// Called by JazzaSwapperOrb on contact, once directly and four more times through Invoke.
	/// </summary>
	public void EmitSwapperOrbExplosion() {
		swapperOrbExplosion.transform.position = hero.transform.position;
		swapperOrbExplosion.Emit(60);
	}

	void SetHeroRigidbodyDetectionMode(CollisionDetectionMode2D newMode) {
	}
	
	public void OnEnable () {
		// First attacks come at random offsets (glowball 2–3 s, volley 7–10 s, orb 2–7 s, each
		// times attackSpeed); each method then reschedules itself.
		Invoke ("LaunchGlowball", UnityEngine.Random.Range(2f, 3f)*attackSpeed);
		Invoke("PerformMassAttack", UnityEngine.Random.Range(7f, 10f) * attackSpeed);
		Invoke("CastSwapperOrb", UnityEngine.Random.Range (2f, 7f) * attackSpeed);
		Jazza jazza = (Jazza)GetComponent(typeof(Jazza));
		if (jazza.enabled && waypoints.Count > 0) {
			SetNewTargetPosition();
		}

		SetHeroRigidbodyDetectionMode(CollisionDetectionMode2D.Discrete);
	}
	
	public void PlayLaunchAudio () {
		launchGlowballSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		hero.ui.vm.PlaySoundEffect(launchGlowballSound);
	}
	
	public void CastSwapperOrb () {
		SpriteRenderer head_sr = (SpriteRenderer)head.GetComponent(typeof(SpriteRenderer));
		// Casts only while the head is visible to a camera and the hero is not stealthed, but the
		// next cast is scheduled either way.
		if (head_sr.isVisible && !hero.isStealthed) {
			hero.ui.vm.PlaySoundEffect(swapperOrbInitSound);
			JazzaSwapperOrb orb = ((GameObject)GameObject.Instantiate(swapperOrbPrefab, swapperOrbSpawnPoint.transform.position, Quaternion.identity)).GetComponent<JazzaSwapperOrb>();
			orb.Init(hero);
			orb.transform.parent = body.transform; // will not be facing hero correctly

			orb.jazza = this;
			// After a 1.5–2 s charge scaled by attackSpeed, BeginMoving enables the orb so its
			// Update starts chasing the hero.
			orb.Invoke("BeginMoving", UnityEngine.Random.Range(1.5f, 2f)*attackSpeed);
		}
		
		Invoke ("CastSwapperOrb", UnityEngine.Random.Range(6f, 10f)*attackSpeed);
	}
	
	public void LaunchGlowball () {
		// Unlike the volley and the orb, the single glowball fires whether or not the head is
		// visible.
		JazzaGlowball glowball = ((GameObject)GameObject.Instantiate(glowballPrefab, head.transform.position, Quaternion.identity)).GetComponent<JazzaGlowball>();
		// The back-reference gives the glowball Jazza's baseDamage and launchParticles.
		glowball.jazza = this;
		glowball.Init(hero);
		Vector3 v3 = BaseballGrenade.GetDesiredVelocity(glowball.transform.position, hero.transform.position, UnityEngine.Random.Range(1f, 1.5f));
		// Integer Random.Range(0, 2) yields 0 or 1, so half the glowballs use normal gravity and
		// the rest a random 0.5–1.5.
		if (UnityEngine.Random.Range(0, 2) == 0)
			glowball.thisRigidbody2D.gravityScale = 1f;
		else
			glowball.thisRigidbody2D.gravityScale = UnityEngine.Random.Range(0.5f, 1.5f);

		glowball.thisRigidbody2D.velocity = v3;
		hero.levelCreator.AddToCurrentLevel(glowball.gameObject);
		PlayLaunchAudio();
		Invoke ("LaunchGlowball", UnityEngine.Random.Range(2f, 3f)*attackSpeed);
	}

	public void OnDisable () {
		// Cancels every pending Invoke on this component, including the three attack loops, the
		// movement chain and queued swapper orb explosions.
		CancelInvoke();
		SetHeroRigidbodyDetectionMode(CollisionDetectionMode2D.Continuous);
	}
	
	public void PerformMassAttack () {
		SpriteRenderer head_sr = (SpriteRenderer)head.GetComponent(typeof(SpriteRenderer));
		if (head_sr.isVisible) {		
			for (int i = 0; i < 5; i++) {
				JazzaGlowball glowball = ((GameObject)GameObject.Instantiate(glowballPrefab, head.transform.position, Quaternion.identity)).GetComponent<JazzaGlowball>();
				glowball.jazza = this;
				glowball.Init(hero);
				
				if (UnityEngine.Random.Range(0, 2) == 0)
					glowball.thisRigidbody2D.gravityScale = 1f;
				else
					glowball.thisRigidbody2D.gravityScale = UnityEngine.Random.Range(0f, 1f);
				
				// Each of the five glowballs aims at a random point within 1.5 units of the hero
				// on each axis, spreading the volley.
				float offsetX = UnityEngine.Random.Range(-1.5f, 1.5f);
				float offsetY = UnityEngine.Random.Range(-1.5f, 1.5f);
				Vector3 v3 = BaseballGrenade.GetDesiredVelocity(glowball.transform.position, hero.transform.position + new Vector3(offsetX, offsetY, 0), UnityEngine.Random.Range(1f, 2f));
				glowball.thisRigidbody2D.velocity = v3;
				hero.levelCreator.AddToCurrentLevel(glowball.gameObject);
			}
			// Five launch sounds 0.1 s apart, one per glowball.
			PlayLaunchAudio();
			Invoke("PlayLaunchAudio", 0.1f);
			Invoke("PlayLaunchAudio", 0.2f);
			Invoke("PlayLaunchAudio", 0.3f);
			Invoke("PlayLaunchAudio", 0.4f);
		}
		
		Invoke("PerformMassAttack", UnityEngine.Random.Range(7f, 10f)*attackSpeed);
	}
}
