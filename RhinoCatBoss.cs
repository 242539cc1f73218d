/*
 * Runs the boss fight. Start picks the attack speed, then Init sets health scaled by hero count
 * and schedules the first attack. Attacks chain through Invoke: PerformRandomAttack either leaps
 * at the target and LeapTowardsStartingPosition leaps back, or turns away, ShootSpikes fires
 * projectiles and AlwaysFaceHero turns back; both branches reschedule PerformRandomAttack. A
 * hero's attack or block calls it at once. Damage refreshes blood sprites and health tiers, which
 * advance an optional quest giver's conversation. Slay drops loot and shuts the fight down.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class RhinoCatBoss : Boss {
	
	// Setup
	public Vector3 startingPosition;
	public RhinoCat rhinoCat;
	/// <summary>
	/// Each spike renderer's position and rotation is where one projectile spawns.
	/// </summary>
	public List<SpriteRenderer> spikes = new List<SpriteRenderer>();
	public GameObject spikeProjectilePrefab;
	public AudioSource shootSpikesSound;
	/// <summary>
	/// OnCollisionEnter2D tests these points with OverlapPoint to decide whether a collision is a
	/// landing.
	/// </summary>
	public List<GameObject> feetFloorCheckers = new List<GameObject>();
	public AudioSource feetLandingSound;
	public ParticleSystem jumpParticles;
	public ParticleSystem landingParticles;
	/// <summary>
	/// Set from the spike choice until AlwaysFaceHero. While it is set, no new attack, leap or
	/// leap-back happens.
	/// </summary>
	public bool isDoingShootingSequence;
	public ParticleSystem bloodSplash;
	public SpriteRenderer body;
	public SpriteRenderer head;
	public AudioSource squealSound;
	public RhinoCatTail tail;
	public AudioSource deathSound;
	public ParticleSystem bodyBloodSplash1;
	public ParticleSystem bodyBloodSplash2;
	public ParticleSystem bodyBloodSplash3;
	public ParticleSystem headBloodSplash1;
	public ParticleSystem headBloodSplash2;
	public ParticleSystem headBloodSplash3;
	/// <summary>
	/// Indexed by tier 0 to 3, so both lists need four entries when blood is allowed.
	/// </summary>
	public List<Sprite> bodySprites = new List<Sprite>();
	public List<Sprite> headSprites = new List<Sprite>();
	public QuestGiver ladyT;
	
	// State
	public int healthTier;
	/// <summary>
	/// Multiplies attack delays: 0.5 turns the first attack's 1 to 2 s wait into 0.5 to 1 s.
	/// </summary>
	public float attackSpeed;

	public static string fontColor = "#e49600";

	public void Start ()
	{
		hero = Hero.GetHero();
		attackSpeed = hero.ui.punisher.finalPunishments.EnemiesAttackTwiceAsFast() ? 0.5f : 1f;
		Init();
	}

	public bool hasBeenInitialised;
	public void Init ()
	{
		hasBeenInitialised = true;
		startingPosition = transform.position;
		LevelCreator levelCreator = hero.levelCreator;
		baseDamage = levelCreator.biggunsStats.damage;
		// Health scales with hero count; a base of 500 with two heroes gives 1000.
		maxHealth = levelCreator.biggunsStats.health * hero.ui.gameInfo.heroes.Count;
		health = maxHealth;
		gameObject.tag = "Boss";
		RhinoCatBoss bossScript = GetComponent(typeof(RhinoCatBoss)) as RhinoCatBoss;
		bossScript.enabled = true;
		healthTier = 0;
		
		if (ladyT != null)
		{
			ladyT.conversation.Advance();
		}
		
		// Starts the attack chain; every later step reschedules the next.
		Invoke("PerformRandomAttack", UnityEngine.Random.Range(1f, 2f) * attackSpeed);
	}
	
	public void OnDisable ()
	{
		// Dropping all pending invokes and the shooting flag lets OnEnable start a fresh chain.
		CancelInvoke();
		isDoingShootingSequence = false;
	}
	
	public void OnEnable ()
	{
		// OnEnable runs before Start on first activation, and Init schedules the first attack
		// itself, so this only restarts the chain on later re-enables.
		if (hasBeenInitialised)
		{
			Invoke("PerformRandomAttack", UnityEngine.Random.Range(1.75f, 2f) * attackSpeed);
		}
	}
	
	public void UpdateSpritesForBlood()
	{
		if (SettingsManager.Global.savedSettings.allowBlood)
		{
			// Float division; 600 of 900 gives 0.667, which is tier 1.
			float healthPercent = health / (maxHealth * 1f);
			int tierIndex = 0;
			// Full health is checked first, so an undamaged boss shows tier 0 with no blood.
			if (health == maxHealth)
			{
				tierIndex = 0;
				SetHealthTier(0);
			}else if (healthPercent >= 0.666f)
			{
				tierIndex = 1;
				// Emitters from earlier tiers stay on. At zero health, DealDamage has already run
				// Slay, which turned them off; this guard stops them being switched back on.
				if (health > 0)
				{
					bodyBloodSplash1.enableEmission = true;
					headBloodSplash1.enableEmission = true;
				}
				SetHealthTier(1);
			}else if (healthPercent >= 0.333f)
			{
				tierIndex = 2;
				if (health > 0)
				{
					bodyBloodSplash2.enableEmission = true;
					headBloodSplash2.enableEmission = true;
				}
				SetHealthTier(2);
			}else
			{
				tierIndex = 3;
				if (health > 0)
				{
					bodyBloodSplash3.enableEmission = true;
					headBloodSplash3.enableEmission = true;
				}
				SetHealthTier(3);
			}
			
			body.sprite = bodySprites[tierIndex];
			head.sprite = headSprites[tierIndex];
		}
	}

	public void SetHealthTier (int newTier)
	{
		// Advances only on a rise, and once per call; a jump straight from tier 0 to 3 advances
		// once.
		if (newTier > healthTier && ladyT != null)
		{
			ladyT.conversation.Advance();
		}
		healthTier = newTier;
	}
	
	public override void Slay()
	{
		base.Slay ();
		hero.ui.combatLog.AddEntry(string.Concat("Mr Bigguns has been slain!"));
		hero.stats.enemiesSlain++;
		isAlive = false;
		OpenTreasureChests();
		hero.ui.homeTownManager.biggunsIsDead = true;
		gameObject.layer = 22;
		// Only direct children get layer 22; deeper descendants keep their layers, apart from the
		// tail, which is set separately.
		foreach (Transform child in transform)
		{
			child.gameObject.layer = 22;
		}
		tail.gameObject.layer = 22;
		// Only active sprite renderers are found, since inactive children are skipped by default.
		foreach (SpriteRenderer spriteRenderer in GetComponentsInChildren<SpriteRenderer>())
		{
			spriteRenderer.gameObject.GetComponent<SpriteRenderer>().sortingLayerName = "GroundObjects3";
		}
		RhinoCatBoss bossScript = GetComponent(typeof(RhinoCatBoss)) as RhinoCatBoss;
		bossScript.enabled = false;
		// Stops any pending leap or attack so the dead boss does not act.
		CancelInvoke();
		ObjectAlwaysFacesHero facingScript = GetComponent(typeof(ObjectAlwaysFacesHero)) as ObjectAlwaysFacesHero;
		facingScript.enabled = false;
		hero.ui.vm.PlaySoundEffect(deathSound);
		bodyBloodSplash1.enableEmission = false;
		bodyBloodSplash2.enableEmission = false;
		bodyBloodSplash3.enableEmission = false;
		headBloodSplash1.enableEmission = false;
		headBloodSplash2.enableEmission = false;
		headBloodSplash3.enableEmission = false;
		
		// Soul loot.
		foreach (Hero h in hero.ui.gameInfo.heroes)
		{
			// Each hero gets 6 souls plus extra counts read from the currently targeted hero. The
			// first lands on the boss; the rest scatter within plus or minus one unit.
			for (int i = 0; i < 6 + hero.passives.extraSouls + hero.passives.gear_extraSouls; i++)
			{
				if (i == 0)
				{
					hero.ui.poolManager.PutSoulAtPosition(transform.position, h);
				}else
				{
					hero.ui.poolManager.PutSoulAtPosition(transform.position + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)), h);
				}
			}
		}

		// Coin loot.
		if (!hero.ui.punisher.finalPunishments.NoCoinsFromSlainEnemies())
		{
			// The integer Range gives 12 to 22 before extras. The loop turns tens into big coins
			// until under 15; 27 becomes two tens and seven ones.
			int amount = UnityEngine.Random.Range(12, 23) + Coin.GetExtraCoinsFromAllHeroPassives(hero);
			int numberOfBigVals = 0;
			while (amount >= 15)
			{
				numberOfBigVals++;
				amount -= 10;
			}

			GameObject loot = null;

			for (int i = 0; i < amount; i++)
			{
				loot = hero.ui.poolManager.PutCoinAtPosition(transform.position, 1).gameObject;
				Monster.MakeLootFly(loot);
			}

			for (int i = 0; i < numberOfBigVals; i++)
			{
				loot = hero.ui.poolManager.PutCoinAtPosition(transform.position, 10).gameObject;
				Monster.MakeLootFly(loot);
			}

		}
					
		// Three hearts drop unless a punishment forbids them or the current challenge is
		// OneHundredHealthChallenge.
		if (!hero.ui.punisher.finalPunishments.NoHeartsFromSlainEnemies() && ChallengeManager.Get().currentChallenge.type != ChallengeType.OneHundredHealthChallenge)
		{
			// Add hearts
			for (int i = 0; i < 3; i++)
			{
				var heartObj = hero.ui.poolManager.PutHeartAtPosition(transform.position);
				Monster.MakeLootFly(heartObj.gameObject);
			}
		}

		hero.ui.gameInfo.ExecuteHealthOnKillForAllHeroes();

		// Add key
		GameObject keyObj = Instantiate(hero.ui.prefabMaster.smallKey, transform.position, Quaternion.identity) as GameObject;
		keyObj.GetComponent<SmallKey>().Init(hero);
		Monster.MakeLootFly(keyObj);
		keyObj = Instantiate(hero.ui.prefabMaster.smallKey, transform.position, Quaternion.identity) as GameObject;
		keyObj.GetComponent<SmallKey>().Init(hero);
		Monster.MakeLootFly(keyObj);

		PolygonCollider2D collider = tail.GetComponent<PolygonCollider2D>();
		collider.enabled = false;
		
		Vector3 bossScale = transform.localScale;
		// Negating the y scale turns the corpse upside down.
		bossScale.y *= -1f;
		transform.localScale = bossScale;
		
		RhinoCatHead headScript = head.GetComponent(typeof(RhinoCatHead)) as RhinoCatHead;
		headScript.enabled = false;
		
		tail.enabled = false;
		Destroy(healthBar);
		
		if (ladyT != null)
		{
			// Setting nextSentence to the last index before Advance jumps ladyT's dialogue
			// straight to its final line.
			ladyT.conversation.nextSentence = ladyT.conversation.sentences.Count - 1;
			ladyT.conversation.Advance();
			ladyT.cageUnlockTrigger.SetActive(true);
		}
	}

	public void Update ()
	{
		bool anyHeroPressedAttack = false;
		bool anyHeroPressedBlock = false;
		// The loop variable shadows the hero field. Each eligible hero's input overwrites both
		// flags, and the loop breaks on the first hero with a press, so that press is kept.
		foreach (var hero in hero.ui.gameInfo.heroes)
		{
			if (hero.CanDoStuff())
			{
				// Attack counts on release, while ShieldBlock counts on press.
				anyHeroPressedAttack = HeroInput.GetActionUp(MimAction.Attack, hero);
				anyHeroPressedBlock = HeroInput.GetActionDown(MimAction.ShieldBlock, hero);
				
				if (anyHeroPressedAttack || anyHeroPressedBlock)
				{
					break;
				}
			}
		}
		
		if (anyHeroPressedAttack || anyHeroPressedBlock)
		{
			// Outside the shooting sequence, this drops the pending schedule and picks a new
			// attack and target straight away.
			PerformRandomAttack();
		}
	}
	
	public void PerformRandomAttack ()
	{
		if (!isDoingShootingSequence)
		{
			// Only one Invoke chain may run; any pending leap-back or attack is dropped before
			// choosing again.
			CancelInvoke();
			
			// TEH HOW STUFF:
			// Basically I'm retargeting the boss using this method so holding shield will cancel his attack.
			
			// Only pick a random hero if there's multiple heroes in the game.
			if (hero.ui.gameInfo.heroes.Count > 1)
			{
				// Pick a random target
				
				hero = hero.ui.gameInfo.heroes[UnityEngine.Random.Range(0, hero.ui.gameInfo.heroes.Count)];
				ObjectAlwaysFacesHero facingScript = GetComponent(typeof(ObjectAlwaysFacesHero)) as ObjectAlwaysFacesHero;
				facingScript.hero = hero;
			}

			// A stealthed target always gets the spike sequence; otherwise Range(0, 2) gives 0 or
			// 1 with equal chance.
			int randChance = hero.isStealthed ? 1 : UnityEngine.Random.Range(0, 2);
			
			switch (randChance)
			{
			// Charge hero
			case 0:
			{
				LeapTowardsHero();
				break;
			}

			// Perform spike sequence.
			case 1:
			{
				isDoingShootingSequence = true;
				TurnAwayFromHero();
				// After turning away, spikes fire at twice the flip duration and the boss faces
				// the hero again at three times it.
				Invoke("ShootSpikes", ObjectIsFlipping.monsterDuration * 2f);
				Invoke("AlwaysFaceHero", ObjectIsFlipping.monsterDuration * 3f);
				break;
			}
			}
		}
	}
	
	public void LeapTowardsHero ()
	{
		ObjectIsFlipping flippingScript = GetComponent(typeof(ObjectIsFlipping)) as ObjectIsFlipping;
		float time = 0f;
		// While flipping, shooting, or with a stealthed target, no leap happens and time stays 0,
		// but the leap-back is still scheduled so the chain continues.
		if (!flippingScript.enabled && !isDoingShootingSequence && !hero.isStealthed)
		{
			time = UnityEngine.Random.Range(1f, 2f) * attackSpeed;
			GetComponent<Rigidbody2D>().velocity = BaseballGrenade.GetDesiredVelocity(transform.position, hero.transform.position, time);
			DoJumpEffects();
		}

		// attackSpeed scales this delay on top of the flight time. With flight time 1.5 and speed
		// 1, the delay is (3 + 0.4) = 3.4 s. With speed 0.5, flight time falls to 0.5 to 1 s; at
		// 0.75 the delay is (1.5 + 0.4) × 0.5 = 0.95 s.
		Invoke("LeapTowardsStartingPosition", (time * 2 + UnityEngine.Random.Range(0.3f, 0.5f)) * attackSpeed);
	}
	
	public void LeapTowardsStartingPosition ()
	{
		ObjectIsFlipping flippingScript = GetComponent(typeof(ObjectIsFlipping)) as ObjectIsFlipping;
		if (!flippingScript.enabled && !isDoingShootingSequence)
		{
			// The return flight time is 1 to 2 s and is not scaled by attackSpeed.
			GetComponent<Rigidbody2D>().velocity = BaseballGrenade.GetDesiredVelocity(transform.position, startingPosition, UnityEngine.Random.Range(1f, 2f));
			DoJumpEffects();
		}
		// Always rescheduled, even when the leap was skipped, so the chain never stops.
		Invoke("PerformRandomAttack", UnityEngine.Random.Range(.75f, 1f) * attackSpeed);
	}

	public void ShootSpikes ()
	{
		foreach (var spike in spikes)
		{
			// Create the projectile
			RhinoCatSpikeProjectile newSpike = ((GameObject)Instantiate(spikeProjectilePrefab, spike.transform.position, spike.transform.rotation)).GetComponent<RhinoCatSpikeProjectile>();
			// Each projectile is registered with the current level.
			hero.levelCreator.AddToCurrentLevel(newSpike.gameObject);
			newSpike.Init(baseDamage, hero);
		}
		
		shootSpikesSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		hero.ui.vm.PlaySoundEffect(shootSpikesSound);
	}

	public void OnCollisionEnter2D (Collision2D coll)
	{
		ObjectIsFlipping flippingScript = GetComponent(typeof(ObjectIsFlipping)) as ObjectIsFlipping;
		if (!flippingScript.enabled)
		{
			foreach (var checker in feetFloorCheckers)
			{
				// A collision counts as a landing only if some checker point overlaps a collider;
				// the break keeps the effects to once per collision.
				if (Physics2D.OverlapPoint(checker.transform.position) != null)
				{
					feetLandingSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
					if (hero == null)
					{
						hero = Hero.GetHero();
					}
					hero.ui.vm.PlaySoundEffect(feetLandingSound);
					hero.ShakeScreen();
					landingParticles.Emit(45);
					break;
				}
			}
		}
	}
	
	public void DoJumpEffects ()
	{
		rhinoCat.jumpSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		hero.ui.vm.PlaySoundEffect(rhinoCat.jumpSound);
		// Unparenting makes the rotation and scale resets world values unaffected by the boss's
		// flip. Reparenting after the burst makes the emitter follow the boss again.
		jumpParticles.transform.parent = null;
		jumpParticles.transform.rotation = Quaternion.identity;
		jumpParticles.transform.localScale = new Vector3(1f, 1f, 1f);
		jumpParticles.Emit(35);
		jumpParticles.transform.parent = transform;
	}

	public void TurnAwayFromHero ()
	{
		ObjectAlwaysFacesHero facingScript = GetComponent(typeof(ObjectAlwaysFacesHero)) as ObjectAlwaysFacesHero;
		facingScript.enabled = false;
		ObjectIsFlipping flippingScript = GetComponent(typeof(ObjectIsFlipping)) as ObjectIsFlipping;
		// Flips toward a point 10 units on the side away from the hero.
		flippingScript.FlipTowardsX(hero.transform.position.x >= transform.position.x ? transform.position.x - 10 : transform.position.x + 10);
	}
	
	public void AlwaysFaceHero ()
	{
		ObjectAlwaysFacesHero facingScript = GetComponent(typeof(ObjectAlwaysFacesHero)) as ObjectAlwaysFacesHero;
		facingScript.enabled = true;
		isDoingShootingSequence = false;
		Invoke("PerformRandomAttack", UnityEngine.Random.Range(.75f, 1f) * attackSpeed);
	}
}
