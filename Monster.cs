/*
 * Sets up, damages and kills enemies. InitMonster runs the type-specific Init, registers the
 * monster with the current level, may promote it to elite, then calls the instance Init.
 * DealDamage lowers health, drops crit and shrine coins, and plays hit effects. At zero health it
 * calls Slay, except for Zaerie, which starts its own explosion countdown instead. Slay unlocks an
 * elite chest, spawns coins, health drops, held loot and souls, releases gibs, runs per-type death
 * effects and destroys the object. The methods share the hero reference, health and maxHealth,
 * isAlive and onFire.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Monster : Creature {
	
	// prefabs for reference
	public GameObject bloodSplashPrefab;
	public GameObject bloodExplosionPrefab; // when they die
	
	public AudioClip deathSound;

	public GameObject heartPrefab;
	
	public MonsterType monsterType;
	
	public int level;
	
	public GameObject gibs;
	
	/// <summary>
	/// Filled by AddLoot, which keeps each entry inactive under this monster until Slay activates
	/// and launches it.
	/// </summary>
	public List<GameObject> loots = new List<GameObject>();
	
	/// <summary>
	/// Created in Start and parented here. Slay moves it to this monster's parent before the
	/// monster is destroyed, so the gibs outlive it.
	/// </summary>
	public GameObject spawnedGibContainer;
	
	public SpriteRenderer spriteRenderer;
	
	/// <summary>
	/// Damage stages chosen by UpdateSpriteForBlood. All four must be assigned, or the body sprite
	/// is never changed.
	/// </summary>
	public Sprite sprite_blood0;
	public Sprite sprite_blood1;
	public Sprite sprite_blood2;
	public Sprite sprite_blood3;
	
	public SpriteRenderer headRenderer;
	public Sprite headSprite;
	public Sprite headBloodSprite;
	
	/// <summary>
	/// Overwritten on every DealDamage call, so it holds only the most recent source.
	/// </summary>
	public GameObject lastDamageDealer;

	public AudioSource hitAudioSource;
	
	public GameObject monsterBodyCheck;
	
	public GameObject futureFloorCheck;
	
	public float baseMoveSpeed;
	
	public AudioSource exclamationSound;
	/// <summary>
	/// Set at the end of every Exclaim call, whether or not an exclamation was shown. Init sets it
	/// to -2, so with a 2 second cooldown the first exclamation can fire at Time.time 0.
	/// </summary>
	public float timeLastExclaimed;
	public GameObject redArrowPosition;
	
	/// <summary>
	/// Set only by InitMonster. Slay also reads it to enlarge the gib head.
	/// </summary>
	public bool isElite;
	public SpriteRenderer eliteGlow;
	public GameObject neck;
	
	public CreatureHealthBar eliteHealthBar;
	
	// for loot
	public TreasureChest eliteChest;
	
	public bool isForFinale;

	[Header("Is Stunned?")]
	public MonsterIsStunned monsterIsStunned;
	
	/// <summary>
	/// An existing fire is only told InvokeFlameOff and dotDamage is ignored. A new fire is
	/// parented to the sprite at local origin so it moves with the monster, and it is linked both
	/// ways before FlameOn.
	/// </summary>
	public void ApplyFireDot(int dotDamage, Hero h) {
		if (this.onFire != null) {
			this.onFire.InvokeFlameOff();
			return;
		}
		
		GameObject spawnedOnFire = (GameObject)GameObject.Instantiate(
			h.ui.prefabMaster.creatureOnFire);
		CreatureOnFire spawnedFire = spawnedOnFire.GetComponent<CreatureOnFire>();
		spawnedFire.damage = dotDamage;
		spawnedFire.transform.parent = this.spriteRenderer.transform;
		spawnedFire.transform.localPosition = Vector3.zero;
		this.onFire = spawnedFire;
		spawnedFire.creature = this;
		spawnedFire.FlameOn(h);
	}

	/// <summary>
	/// Static setup for a spawned monster. Types without a case here get no type-specific Init.
	/// </summary>
	public static void InitMonster(Monster monster, Hero hero, bool canBeElite) {
		// Zaerie can't become elite
		bool isZaerie = false;
		switch(monster.monsterType) {
		case MonsterType.Archer: 
			monster.GetComponent<Archer>().Init(hero);
			break;
		case MonsterType.Bloat: 
			monster.GetComponent<Bloat>().Init(hero);
			break;
		case MonsterType.Conductor: 
			monster.GetComponent<Conductor>().Init(hero);
			break;
		case MonsterType.FireMage: 
			monster.GetComponent<FireMage>().Init(hero);
			break;
		case MonsterType.Leaper: 
			monster.GetComponent<Leaper>().Init(hero);
			break;
		case MonsterType.Ogre: 
			monster.GetComponent<Ogre>().Init(hero);
			break;
		case MonsterType.Zaerie: 
			monster.GetComponent<Zaerie>().Init(hero);
			isZaerie = true;
			break;
		case MonsterType.FlailKnight:
			monster.GetComponent<FlailKnight>().Init(hero);
			break;
		case MonsterType.Feeler: 
			monster.GetComponent<Feeler>().Init(hero);
			break;
		}
		
		hero.levelCreator.AddToCurrentLevel(monster.gameObject);
		
		// Forced elites come from the dev console, finale monsters or the elite challenge. They
		// skip both the room-count gate and the random roll below.
		bool eliteForForceElites = hero.ui.devConsole.forceElites || monster.isForFinale || ChallengeManager.Get().currentChallenge.type == ChallengeType.EliteChallenge;
		
		if(canBeElite || eliteForForceElites){
		// Normal elites need at least three rooms across the current count and the previous game's
		// cleared rooms, e.g. 2 created + 1 cleared qualifies.
		if(hero.levelCreator.roomsCreated.Count + hero.levelCreator.roomsClearedInPreviousGame >= 3 || eliteForForceElites){		
		// One 10% roll per eligible monster.
		if((Random.Range( 0f,1f ) <= 0.10f) || eliteForForceElites ){
			// Bosses and Zaerie are never promoted, even when forcing is on.
			if(monster.GetComponent(typeof(Boss)) == null &&  !isZaerie ){
				monster.isElite = true;
				if(monster.neck != null)
					monster.neck.transform.localScale *= 1.5f;
				
				if(monster.eliteGlow != null)
					monster.eliteGlow.gameObject.SetActive(true);

				// Example: baseDamage 3 becomes 6, and maxHealth 20 becomes 180 with health
				// refilled to match.
				monster.baseDamage*=2;
				monster.maxHealth*=9;
				monster.health = monster.maxHealth;
				
				// eliteHealthBar, redArrowPosition and floatingTextSpawnPoint are used without
				// null checks, so any prefab that can become elite needs all three.
				monster.eliteHealthBar.gameObject.SetActive(true);
					
				// Lifts the exclamation anchor and the floating-text point by 0.43 units each.
				Vector3 tempRedArrowPos = monster.redArrowPosition.transform.localPosition;
				tempRedArrowPos.y+=0.43f;
				monster.redArrowPosition.transform.localPosition = tempRedArrowPos;
				
				Vector3 tempFloatPos = monster.floatingTextSpawnPoint.transform.localPosition;
				tempFloatPos.y+=0.43f;
				monster.floatingTextSpawnPoint.transform.localPosition = tempFloatPos;

			}
		}
		}}
		
		// Stacks with elite scaling: an elite under this flag ends at 81 times its base maxHealth.
		if (hero.ui.devConsole.tankyMonsters) {
			monster.maxHealth *= 9;
			monster.health = monster.maxHealth;
		}

		// Runs last, so Init's health check sees the scaled health.
		monster.Init(hero);
	}

	
	/// <summary>
	/// Gibs are created hidden-ready at spawn as a child. Slay later detaches and activates them.
	/// </summary>
	public void Start() {
		
		// spawn gibs
		if(this.gibs != null) {
			this.spawnedGibContainer = (GameObject)GameObject.Instantiate(this.gibs, this.transform.position, Quaternion.identity);
			this.spawnedGibContainer.transform.parent = this.transform;
		}	
	}
	
	/// <summary>
	/// isAlive is only ever set to true here, and only when health is positive.
	/// </summary>
	public void Init(Hero newHero) {
		timeLastExclaimed = -2f;
		timeLastHitByFire = -2f;
		if(health>0){
		isAlive = true;
		}
		
		Vector3 monsterScale = this.transform.localScale;
		// Random facing; x is forced to exactly 1 or -1, so any other prefab x scale is discarded.
		monsterScale.x = (Random.Range(0,2)==0)?1:-1;
		this.transform.localScale = monsterScale;
		
		this.hero = newHero;
		if (!this.gameObject.activeSelf) {
			this.gameObject.SetActive(true);
		}
	}

	//Check if hero is in stealth mode
	public void OnCollisionEnter2D(Collision2D coll){
		// Any physical contact with a stealthed hero breaks stealth.
		if(coll.gameObject.CompareTag("Hero")){
			Hero h = coll.gameObject.GetComponent<Hero>();
			if(h.isStealthed){
				h.stealthComponent.Unstealth();
			}
		}
	}

	// monster has spotted the hero!
	public void Exclaim()
	{
		// Feelers use a 1.5 second cooldown; all others use 2 seconds.
		float cooldown = 0f;
		Feeler feeler = (Feeler)GetComponent(typeof(Feeler));

		if(feeler !=null){
			cooldown = 1.5f;
		}else{
			cooldown = 2f;
		}

		// timeLastExclaimed is refreshed even when this check fails. A monster that calls Exclaim
		// every frame therefore only shows one exclamation after a quiet gap of at least the
		// cooldown.
		if(Time.time >= timeLastExclaimed + cooldown ) {
			Vector3 exclamationPosition = redArrowPosition.transform.position + new Vector3(0f,0.2f,0f);
			
			GameObject exclamationObject = 
				(GameObject)GameObject.Instantiate(
					hero.ui.prefabMaster.monsterExclamation,
					exclamationPosition,
					Quaternion.identity
				);
			// Registered with the current level like other spawned objects.
			hero.levelCreator.AddToCurrentLevel(exclamationObject);
			
			exclamationObject.GetComponent<MonsterExclamation>().monster = this;

			// play sound on top of flashing icon
			exclamationSound.pitch = UnityEngine.Random.Range(0.95f, 1.05f);
			hero.ui.vm.PlaySoundEffect(exclamationSound);
			// Small upward hop of 125 to 135 force, skipped for Zaerie and Feelers.
			if(this.GetComponent(typeof(Zaerie)) == null && feeler == null) {
				GetComponent<Rigidbody2D>().AddForce(new Vector2(0,UnityEngine.Random.Range(125f,135f)));
			}
			
			// The color comes from the monster's name, so same-named enemies share a log color.
			string enemyTextColorHex = CombatLog.GetHexColorFromString(this.gameObject.name);
			CombatLog combatLog = hero.ui.combatLog;
			string entry = "<color="+enemyTextColorHex+">"+this.gameObject.name+"</color> spotted you!";
			// don't double post
			if(combatLog.GetLastEntry() != entry) {
				combatLog.AddEntryWithTextures(entry,
					combatLog.GetTextureFromString( this.gameObject.name, 0),
					combatLog.monsterExclaimTexture, 
					combatLog.heroTextureLeft);
			}
		}
		
		timeLastExclaimed = Time.time;
	}
	
	/// <summary>
	/// Deactivated and parented so the loot stays hidden with the monster until Slay releases it.
	/// </summary>
	public void AddLoot(GameObject loot) {
		loot.SetActive(false);
		loot.transform.parent = this.transform;
		loots.Add(loot);
	}
	
	/// <summary>
	/// Objects without a Rigidbody2D are left untouched. The base sideways force is ±120 times 1 to
	/// 2, up to ±240.
	/// </summary>
	public static void MakeLootFly(GameObject lootObject, GameObject explosionProducer = null) {
		Rigidbody2D rb = lootObject.GetComponent<Rigidbody2D>();
		if(rb != null) {
				
			// tag balancing
			float xForce = UnityEngine.Random.Range(-120f, 120f) * UnityEngine.Random.Range(1f,2f);
			float yForceMax = 0f;
			// Tags not listed keep a vertical force of 0 and only move sideways.
			switch(lootObject.tag) {
				case "Gib":
					yForceMax = UnityEngine.Random.Range(450f, 550f);
					break;
				case "Coin":
					xForce*=0.8f;
					yForceMax = UnityEngine.Random.Range(150f, 200f);
					break;
				case "Heart":	
					xForce*=0.8f;
					yForceMax = UnityEngine.Random.Range(125f, 150f);
					break;
				case "SmallKey":	
					xForce*=2f;
					yForceMax = UnityEngine.Random.Range(400f, 500f);
					break;
				case "FlailKnightBall":	
					xForce*=0.8f;
					yForceMax = UnityEngine.Random.Range(200f, 250f);
					break;
				case "FlailKnightLink":	
					xForce*=0.8f;
					yForceMax = UnityEngine.Random.Range(200f, 250f);
					break;
			}
			
			// Matched by exact object name, so only a producer named Bloat doubles both axes.
			if(explosionProducer && (explosionProducer.name == "Bloat")) {
				xForce*=2f;
				yForceMax*=2f;
			}
		
			rb.AddForceAtPosition(
				new Vector2(		
					xForce, 
					yForceMax 
				), 
				lootObject.transform.position );
		}
	}
	
	// to be called whenever Monster's health is changed
	public void UpdateSpriteForBlood() {
		if(
			SettingsManager.Global.savedSettings.allowBlood && 
			spriteRenderer != null && 
			sprite_blood0 != null && 
			sprite_blood1 != null && 
			sprite_blood2 != null && 
			sprite_blood3 != null){
			
			// Float casts avoid integer division, which would give 0 for any health below max.
			float healthPercentage = ((float)health/(float)maxHealth);
			
			Sprite displaySprite = null;
			
			// Exact full health shows the clean sprite. With maxHealth 9: health 6 gives 0.6667
			// and blood1, health 3 gives 0.3333 and blood2, health 2 gives 0.222 and blood3.
			// Health above max also lands on blood1.
			if(health == maxHealth){
				// full health
				displaySprite = sprite_blood0;
			}else if(healthPercentage >= 0.666f){
				displaySprite = sprite_blood1;
			}else if(healthPercentage >= 0.333f){
				displaySprite = sprite_blood2;
			}else{
				displaySprite = sprite_blood3;
				// The head only changes in the lowest band and is never reset here. headRenderer
				// must be set whenever headBloodSprite is.
				if(headBloodSprite != null) {
					headRenderer.sprite = headBloodSprite;
				}
			}
			spriteRenderer.sprite = displaySprite;
		}
	}
	
	public void Slay(DamageImpactType impactType) {
		// Killing the elite releases its chest.
		if (this.eliteChest != null) {
			this.eliteChest.lockedByElite = false;
			this.eliteChest.bossParticles.enableEmission = false;
			
			this.eliteChest.bossParticlesFinale.Emit(100);
			
			this.hero.ui.vm.PlaySoundEffect(this.eliteChest.unbossedSound);
			
			this.eliteChest.unbossedGlow.gameObject.SetActive(true);
		}
		
		// face the right way for gibs
		if(this.transform.localScale.x >= 0) {
			this.transform.localScale = new Vector3(1,this.transform.localScale.y, this.transform.localScale.z);
		}else{
			this.transform.localScale = new Vector3(-1,this.transform.localScale.y, this.transform.localScale.z);
		}
		
		// Cleared before any drops, so DealDamage's isAlive check stops a second Slay.
		this.isAlive = false;
		this.hero.stats.enemiesSlain++;
		
		string enemyTextColorHex = CombatLog.GetHexColorFromString(this.gameObject.name);
		// Slay the beast
		this.hero.ui.combatLog.AddEntryWithTextures(
			"<color="+enemyTextColorHex+">"+this.gameObject.name+"</color> has been slain.",
			this.hero.ui.combatLog.skullTexture,
			this.hero.ui.combatLog.GetTextureFromString( this.gameObject.name, 0), 
			this.hero.ui.combatLog.skullTexture);	

		if (SettingsManager.Global.savedSettings.allowBlood) {
			this.hero.ui.bloodSplash.transform.position = this.transform.position;
			this.hero.ui.bloodSplash.Emit(Random.Range(45,56));
		}
		
		for(int i = 0; i < this.hero.ui.gameInfo.heroes.Count; i++){
			Hero eachHero = this.hero.ui.gameInfo.heroes[i];
			
			eachHero.vibrator.AddVibration(0.4f, 0.15f);
		
		}
		
		int coinGenerosity = 0;
		
		// Example: roll 7 + passives 5 = 12, doubled by the wealth shrine to 24, gives two
		// 10-value coins and four 1-value coins.
		if(!hero.ui.punisher.finalPunishments.NoCoinsFromSlainEnemies()) {
			//you're all getting 1-10 coins for slaying a monster
			// plus unique passive coin bonus
			coinGenerosity = Random.Range(1,11) + Coin.GetExtraCoinsFromAllHeroPassives(this.hero);

			if(ShrineEffectsManager.Global.wealthEffectIsActive) {
				coinGenerosity*=2;
			}
			
			int bigCoins = 0;
			for(; coinGenerosity >= 10; coinGenerosity-=10){
				bigCoins++;
			}
			GameObject spawnedCoin = null;
			for(int c = 0 ; c < coinGenerosity; c++) {
				spawnedCoin = this.hero.ui.poolManager.PutCoinAtPosition(this.transform.position, 1).gameObject;
				Monster.MakeLootFly(spawnedCoin);
			}
			
			for(int c = 0 ; c < bigCoins; c++){
				spawnedCoin = this.hero.ui.poolManager.PutCoinAtPosition(this.transform.position, 10).gameObject;
				Monster.MakeLootFly(spawnedCoin);
			}
		}
		
		// chance for 1 hp
		float extraHealthChance = 0;
		for(int i = 0; i < this.hero.ui.gameInfo.heroes.Count ;i++){
			Hero eachHero = this.hero.ui.gameInfo.heroes[i];
			extraHealthChance += eachHero.passives.GetExtraHealthDropChance();
		}
		
		// no drops in mode
		if( ChallengeManager.Get().currentChallenge.type != ChallengeType.OneHundredHealthChallenge) {

			// One drop kind is picked 50/50 and then rolled at 33.3% plus the bonus. A bonus of
			// 0.667 or more makes the roll always succeed.
			switch(Random.Range(0,2)){
				case 0:
					if(!hero.ui.punisher.finalPunishments.NoHeartsFromSlainEnemies())
						if(Random.Range(0f,1f) <= 0.333f+extraHealthChance) {
							Heart h = this.hero.ui.poolManager.PutHeartAtPosition(this.transform.position);
							
							MakeLootFly( h.gameObject);	
						}
					break;
				case 1:
					if(!hero.ui.punisher.finalPunishments.NoHealthGlobesFromSlainEnemies())
						if(Random.Range(0f,1f) <= 0.333f+extraHealthChance) {
							HealthGlobe g = this.hero.ui.poolManager.PutHealthGlobeAtPosition(this.transform.position);
							
							MakeLootFly(g.gameObject);
						}
					break;
			}
		}
		
		this.hero.ui.gameInfo.ExecuteHealthOnKillForAllHeroes();
		
		if(this.loots.Count > 0) {
			for(int i = 0; i < this.loots.Count; i++) {
				GameObject loot = this.loots[i];
				if(loot != null) {
					hero.levelCreator.AddToCurrentLevel(loot);
					// Keys are given the hero before activation.
					if(loot.CompareTag("SmallKey")) {
						loot.GetComponent<SmallKey>().Init(hero);
					}
					loot.SetActive(true);
					MakeLootFly(loot);
				}
			}
		}
		
		// sound!
		if(this.deathSound != null){
			// Death clip volume is a tenth of the sfx level.
			OneShotAudioPlayer.Global.PlayAudioClip( this.deathSound, this.hero.ui.vm.sfxLevel * 0.1f, this.hero );
		}		

		if(spawnedGibContainer) {
			if (SettingsManager.Global.savedSettings.allowBlood) {
				GibContainer gc = spawnedGibContainer.GetComponent<GibContainer>();
				// Moved to the monster's parent, because Destroy at the end would otherwise take
				// the gibs with it.
				gc.transform.parent = this.transform.parent;
				// reset gibs flips then fix theior transforms to match the monster scale
				Vector3 resetScale = gc.transform.localScale;
				resetScale.x = Mathf.Abs(resetScale.x);
				gc.transform.localScale = resetScale;
				if(this.transform.localScale.x < 0) {
					foreach(Transform pieceContainer in gc.transform){
						Vector3 pim = pieceContainer.transform.localScale;
						pim.x = -1;
						pieceContainer.localScale = pim;
					}
				}
				gc.hero = this.hero;
				
				if (this.isElite && gc.head != null) {
					gc.head.transform.localScale *= 1.5f;
				}
				
				gc.gameObject.SetActive(true);
				// Every child must have a Rigidbody2D. Pieces inherit the corpse's velocity before
				// the impact-specific push.
				foreach (Transform child in gc.transform) {
					Rigidbody2D piece = child.GetComponent<Rigidbody2D>();
					piece.velocity = this.GetComponent<Rigidbody2D>().velocity;
					
					switch (impactType) {
					// Explosions use the tag-based launch; a Gib tag gets 450 to 550 upward.
					case DamageImpactType.Explosion:
						MakeLootFly(piece.gameObject);
						break;

					case DamageImpactType.Melee:
					case DamageImpactType.Ranged:
					default:
						// The same random value drives the sideways push and the spin.
						float force = Random.Range(-80f,80f);
						piece.AddForce(new Vector2(force, Random.Range(80f,90f)));
						piece.AddTorque(force);
						break;
					}

					
					// Gibs of a burning monster ignite only if they have an OnFire child, and are
					// tinted charred.
					if (this.onFire != null) {
						Transform gibOnFireTrans = piece.transform.Find("OnFire");
						if (gibOnFireTrans != null) {
							GibOnFire gibOnFire = (GibOnFire)gibOnFireTrans.GetComponent(typeof(GibOnFire));
							gibOnFire.Engulf();
							SpriteRenderer pieceSpriteRenderer = (SpriteRenderer)piece.GetComponent(typeof(SpriteRenderer));
							pieceSpriteRenderer.color = GibOnFire.charredColor;
						}
					}
				}
			}
			// create fake gib container for inserting monster drops
			else {
				// With blood off no gibs appear. A tagged empty object marks the death spot, and a
				// smoke puff at the collider center replaces the gore.
				GameObject fakeGibContainer = new GameObject();
				fakeGibContainer.name = "FakeGibContainer";
				fakeGibContainer.tag = "FakeGibContainer";
				fakeGibContainer.AddComponent<FakeGibContainer>();
				fakeGibContainer.transform.parent = this.transform.parent;
				fakeGibContainer.transform.position = this.transform.position;

				BoxCollider2D collider = this.GetComponent<BoxCollider2D>();
				if (collider) {
					ParticleManager.Global.smokePuffs.transform.position = collider.bounds.center;
					ParticleManager.Global.smokePuffs.Emit(12);
				}
			}
		}
		
		switch(this.monsterType) {
			case MonsterType.Archer:
				Archer archer = (Archer)this.GetComponent(typeof(Archer));
				archer.RemoveFromCurrentRoomHiddenArchersList();
				break;
			case MonsterType.Bloat:
				this.hero.ui.bloatExplosionParticles.transform.position = this.transform.position;
				this.hero.ui.bloatExplosionParticles.Emit(100);
	
				// Collects colliders within 2.5 units on the fixed layer mask and pushes them with
				// twice baseDamage, passing whether this Bloat was burning.
				Collider2D[] hitColliders = Physics2D.OverlapCircleAll((Vector2)this.transform.position, 2.5f, 4334336);
				bool onFire = (this.onFire) ? true : false;
				PrefabMaster.PushRigidbodiesFromExplosion(hitColliders, this.gameObject, this.baseDamage*2, this.hero, false, this.iciclesAreActive, onFire);
				
				for(int i = 0; i < this.hero.ui.gameInfo.heroes.Count; i++) {
					Hero h = this.hero.ui.gameInfo.heroes[i];
					h.ShakeScreen();
					h.vibrator.AddVibration(0.4f, 0.1f);
				}
				
				hero.ui.soundHelper.bloatExplosionSound.pitch = UnityEngine.Random.Range(0.9f,1.1f);
				hero.ui.vm.PlaySoundEffect(hero.ui.soundHelper.bloatExplosionSound);
				
				this.hero.ui.prefabMaster.CreateBloodSplat(this.transform.position);
				this.hero.ui.prefabMaster.CreateBloodSplat(this.transform.position);
				
				break;
			case MonsterType.Conductor:
				this.hero.ui.conductorGhost.transform.position = this.transform.position;
				this.hero.ui.conductorGhost.Emit(30);
				break;
			case MonsterType.Zaerie:
				this.hero.ui.poolManager.PutZaerieExplosionAtPosition(this.transform.position);
				this.hero.ui.prefabMaster.CreateScorchMark(this.transform.position);
				break;
				
			case MonsterType.FlailKnight:
				// The ball becomes loose debris: logic disabled, layer 22, uniform scale from its
				// z, a fresh Rigidbody2D, its collider off, and removal once off screen.
				FlailKnight knight = (FlailKnight) this.GetComponent(typeof(FlailKnight));
				FlailKnightBall ball = knight.spinner.ball;
				ball.enabled = false;

				hero.levelCreator.AddToCurrentLevel(ball.gameObject);
				
				ball.gameObject.layer = 22;
				ball.transform.localScale = new Vector3(ball.transform.localScale.z, ball.transform.localScale.z, ball.transform.localScale.z);

				
				Rigidbody2D ballRB = ball.gameObject.AddComponent<Rigidbody2D>();
				ballRB.angularDrag = 1.2f;
				ballRB.mass = 0.8f;
				
				ball.GetComponent<CircleCollider2D>().enabled = false;
				ball.gameObject.AddComponent<DestroyWhenInvisible>();
				
				
				// Two calls add two independent random impulses, giving a stronger and more varied
				// launch.
				MakeLootFly(ball.gameObject);
				MakeLootFly(ball.gameObject);
	
				// Each chain link gets the same treatment at a fixed 2×2 scale.
				for(int i = 0; i < ball.flailKnight.spinner.links.Count;i++){
					GameObject link = ball.flailKnight.spinner.links[i];
					link.transform.localScale = new Vector3(2f, 2f, 1f);
					
					hero.levelCreator.AddToCurrentLevel(link);
					
					link.gameObject.layer = 22;
					
					Rigidbody2D linkRB = link.AddComponent<Rigidbody2D>();
					linkRB.angularDrag = 1.6f;
					linkRB.mass = 0.6f;

					link.AddComponent<DestroyWhenInvisible>();
					
					MakeLootFly(link);
					MakeLootFly(link);
				}
				
				break;
		}
		
		// add souls
		for(int heroI = 0; heroI < this.hero.ui.gameInfo.heroes.Count; heroI++) {
			Hero h = this.hero.ui.gameInfo.heroes[heroI];
			
			// Each hero gets 1 + extraSouls + gear_extraSouls souls. The first sits exactly on the
			// corpse; the rest are scattered within ±0.5 units, e.g. 2 extras give 3 souls.
			for(int i = 0; i < 1+h.passives.extraSouls+h.passives.gear_extraSouls; i++) {
				
				if(i == 0) {
					h.ui.poolManager.PutSoulAtPosition(transform.position, h);
				}else{
					h.ui.poolManager.PutSoulAtPosition(
						this.transform.position + (Vector3)new Vector2( UnityEngine.Random.Range(-0.5f, 0.5f), UnityEngine.Random.Range(-0.5f, 0.5f)),
						h);
				}
				
			}
		}
		
		// if it is on fire, remove it's fire
		if(this.onFire != null) {
			// The fire object is registered with the level, its emission stopped and its own
			// destroy invoked.
			hero.levelCreator.AddToCurrentLevel(this.onFire.gameObject);
			
			this.onFire.ps.enableEmission =false;
			this.onFire.InvokeDestroy();
		}
		
		FloatingText.CreateFloatingText(this.transform.position, this.gameObject.name+" slain!", Color.white, FloatingText.EnemySlainFontSize, hero);
		
		ShatterIcicles();
		
		// Unity destroys the object after the current frame, so the references used above stay
		// valid until then.
		Destroy(this.gameObject);
	}
	
	public void DealDamage(int amount, DamageImpactType impactType, GameObject damageDealer, bool isCrit = false, Hero dealtByHero = null) {
		
		// if dealt by hero isn't null, make it the hero affected (multi)
		if (dealtByHero != null) {
			// Switching hero makes the coins, sounds and any Slay below use the hero who landed
			// the hit.
			this.hero = dealtByHero;
		}
		
		this.lastDamageDealer = damageDealer;
		
		// Health is not clamped and may go negative. Damage and hit effects still apply when
		// isAlive is false.
		this.health -= amount; // ouch!
		
		if(isCrit || ShrineEffectsManager.Global.wealthEffectIsActive) {
			
			if (isCrit) {
				hero.ui.soundHelper.critSound.pitch = UnityEngine.Random.Range(0.9f,1.1f);
				hero.ui.vm.PlaySoundEffect(hero.ui.soundHelper.critSound);
			}
			
			// critical strike
			
			if(!hero.ui.punisher.finalPunishments.NoCoinsFromSlainEnemies()) {
				int coinGenerosity = 0;
				
				if(isCrit) {
					// A crit gives a tenth of a slay roll, rounded up: roll 7 + passives 5 = 12
					// gives 1.2, so 2 coins.
					coinGenerosity = Mathf.CeilToInt((Random.Range(1,11) + Coin.GetExtraCoinsFromAllHeroPassives(this.hero)) * 0.10f);
				}
				
				// shrine bonus
				if(ShrineEffectsManager.Global.wealthEffectIsActive) {
					// Without a crit, the wealth shrine alone gives a 50% chance of one coin and
					// nothing otherwise.
					if(Random.Range(0f,1f) <= 0.5f){
					//happy little bonus sometimes
						coinGenerosity++;
					}
				}
				
				// With both crit and shrine, the total is doubled after the bonus, e.g. 2 + 1 = 3
				// becomes 6.
				if(isCrit && ShrineEffectsManager.Global.wealthEffectIsActive) {
					coinGenerosity*=2;
				}
				
				int bigCoins = 0;
				for(; coinGenerosity >= 10; coinGenerosity-=10){
					bigCoins++;
				}
				GameObject spawnedCoin = null;
				for(int c = 0 ; c < coinGenerosity; c++) {
					spawnedCoin = this.hero.ui.poolManager.PutCoinAtPosition(this.transform.position, 1).gameObject;
					Monster.MakeLootFly(spawnedCoin);
				}
				
				for(int c = 0 ; c < bigCoins; c++){
					spawnedCoin = this.hero.ui.poolManager.PutCoinAtPosition(this.transform.position, 10).gameObject;
					Monster.MakeLootFly(spawnedCoin);
				}
			}
			
		}
		
		if (this.monsterType == MonsterType.Zaerie) {
			// Zaerie recoils at twice its speed, reversed.
			GetComponent<Rigidbody2D>().velocity *= -2;
		}
		
		// blood
		this.hero.ui.EmitBloodSplashAtPosition(this.transform.position);
		// Crits add a second splash.
		if(isCrit){
			this.hero.ui.EmitBloodSplashAtPosition(this.transform.position);
		}
		
		// blood for sprites
		this.UpdateSpriteForBlood();
		
		// flash and/or flinch
		MonsterIsFlinching2 flinchy = (MonsterIsFlinching2)GetComponent(typeof(MonsterIsFlinching2));
		if( flinchy != null){
			flinchy.Flinch();
		}

		//change pitch for the hit audio
		if (this.hitAudioSource != null) {
			hitAudioSource.enabled = true;
			hitAudioSource.pitch = UnityEngine.Random.Range(0.9f,1.1f);
			hero.ui.vm.PlaySoundEffect(hitAudioSource);
		} else {
			switch(this.monsterType) {
				case MonsterType.Bat:
					AudioSource.PlayClipAtPoint(this.gameObject.GetComponent<Bat>().squeal, this.transform.position );
					break;
				case MonsterType.Slime:
					AudioSource.PlayClipAtPoint(this.gameObject.GetComponent<Slime>().deathSound, this.transform.position );
					break;
				case MonsterType.Archer:
					Archer a = this.gameObject.GetComponent<Archer>();
					a.takingDamageAudioSource.enabled = true;
					a.takingDamageAudioSource.pitch = UnityEngine.Random.Range(0.8f,1.0f);
					hero.ui.vm.PlaySoundEffect(a.takingDamageAudioSource);
					break;
			}
		}
		
		this.hero.ui.prefabMaster.CreateBloodSplat(this.transform.position);
		
		switch(this.monsterType) {
			case MonsterType.Feeler:
				// Called directly so the Feeler reacts this frame.
				this.GetComponent<Feeler>().Update();
				break;
			case MonsterType.Conductor:
				Conductor conductor = (Conductor)this.GetComponent(typeof(Conductor));
				if (conductor != null) {
					if ((impactType == DamageImpactType.Melee) || (impactType == DamageImpactType.Ranged)) {
						conductor.sparksHit.Emit(18);
					}
				}
				break;
			case MonsterType.Zaerie:
				Zaerie zaerie = (Zaerie)this.GetComponent(typeof(Zaerie));
				
				// Smoke scales with remaining health from 30 at full, e.g. 10 of 20 health gives
				// 15.
				zaerie.healthSmoke.emissionRate = Mathf.RoundToInt( 30*((float)this.health/(float)this.maxHealth) );
				
				break;
		}
		
		// Only a living monster can die or flash, so hits after Slay or during Zaerie's countdown
		// stop here.
		if(this.isAlive) {
			
			if (this.monsterType == MonsterType.Feeler) {
				// A Feeler still retracting its tongue while pulling a hero is held at 1 health
				// instead of dying.
				if (this.health <= 0) {
					Feeler feeler = (Feeler)this.GetComponent(typeof(Feeler));
					if (feeler.state == FeelerState.RetractingTongue) {
						for(int i = 0; i < feeler.hero.ui.gameInfo.heroes.Count; i++){
							Hero h = feeler.hero.ui.gameInfo.heroes[i];
							if ((h.feelerPullingHero != null) && (h.feelerPullingHero == feeler)) {
								this.health = 1;
								break;
							}
						}
					}
				}
			}
			
			// die, or flash the sprites if still alive
			if(this.health <= 0){
				switch(this.monsterType) {
				case MonsterType.Zaerie:
					// Zaerie does not Slay immediately. It falls under gravity, spins away from
					// its facing and starts its explosion countdown.
					this.isAlive = false;

					Rigidbody2D rb = GetComponent<Rigidbody2D>();
					rb.gravityScale = 1;
					
					Zaerie z = (Zaerie)this.GetComponent(typeof(Zaerie));
					z.flame.enableEmission = false;

					this.hero.ui.vm.PlaySoundEffect(z.deathSound); // Posting here because otherwise the sound doesn't play for the full duration of the animation.
					
					MonsterAlwaysFacesHero mv = (MonsterAlwaysFacesHero)this.GetComponent(typeof(MonsterAlwaysFacesHero));
					mv.enabled = false;
					
					rb.AddForceAtPosition(new Vector2(0, 100), this.transform.position);
					rb.AddTorque((transform.localScale.x >= 0) ? UnityEngine.Random.Range(-90f, -180f) : UnityEngine.Random.Range(90f, 180f));
					
					z.BeginExplosionCountdown();
					break;
				default:
					this.Slay(impactType);
					break;
				}
			}else{
				// Surviving hits flash the sprites when the component exists.
				SpriteHitFlasher flasher = (SpriteHitFlasher)this.GetComponent(typeof(SpriteHitFlasher));
				if(flasher != null) {
					flasher.FlashSprites();
				}
			}
			
		}
	}
}
