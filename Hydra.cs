/*
 * Drives one Hydra boss. On start it sets its attack speed from the active punishments, and each
 * frame in multiplayer it retargets the rightmost living hero. On death it drops loot, disables
 * its head, nostril, flinch and body scripts, scatters its rigidbodies or hides them behind smoke,
 * and sprays blood. Several Hydras share a HydraManager, and the chests, souls and achievement
 * come only when the manager reports none alive. UpdateSpritesForBlood, called by HydraBody on
 * each hit, swaps body and head art by health band.
 */
using UnityEngine;
using System;

[System.Serializable]
public class Hydra : Boss {

	public HydraHead head;

	public ParticleSystem bloodSplash;
	public ParticleSystem vomitExplosion;
	public SpriteRenderer[] bodySpriteRenderers;
	public Sprite[] bodySprites;
	public Sprite[] headSprites;

	public float attackSpeed;
	/// <summary>
	/// HydraBody compares this with 1, 2 and 3 when deciding whether a head hit flinches.
	/// </summary>
	public int number;

	/// <summary>
	/// Time of the last rate-limited flinch, written by HydraBody.
	/// </summary>
	public float timeLastFlinched;

	public static string fontColor = "#849862";

	public void Start() {
		this.gameObject.name = "Hydra";
		// 0.5 under the enemies-attack-twice-as-fast punishment, otherwise 1.
		this.attackSpeed = this.hero.ui.punisher.finalPunishments.EnemiesAttackTwiceAsFast() ? 0.5f : 1;
	}

	public void Update() {
		// With several heroes, targets the living hero furthest to the right; if none is alive,
		// the previous target is kept.
		if (this.hero.ui.gameInfo.heroes.Count > 1) {
			Hero furthestRightHeroAlive = null;
			foreach (Hero hero in this.hero.ui.gameInfo.heroes) {
				if (hero.isAlive) {
					if (furthestRightHeroAlive == null || hero.transform.position.x > furthestRightHeroAlive.transform.position.x) {
						furthestRightHeroAlive = hero;
					}
				}
			}
			if (furthestRightHeroAlive != null) {
				this.hero = furthestRightHeroAlive;
			}
		}
	}

	public override void Slay()
	{
		base.Slay();

		this.hero.ui.combatLog.AddEntryWithTextures("You destroyed one of the <color=" + Hydra.fontColor + ">Hydra's Heads</color>.", this.hero.ui.combatLog.skullTexture, null, null);

		this.hero.stats.enemiesSlain++;

		this.isAlive = false;

		Destroy(this.healthBar.gameObject);

		this.head.deathSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
		this.hero.ui.vm.PlaySoundEffect(this.head.deathSound);

		if (this.hero.ui.punisher.finalPunishments.NoCoinsFromSlainEnemies() == false) {
			// While the amount is 15 or more, 10 is moved into one value-10 coin; the rest drop as
			// value-1 coins. 22 becomes one value-10 coin and twelve value-1 coins, while 14 stays
			// fourteen value-1 coins.
			int amount = UnityEngine.Random.Range(12, 23) + Coin.GetExtraCoinsFromAllHeroPassives(this.hero);
			int copper = 0;
			while (amount >= 15) {
				copper++;
				amount -= 10;
			}
			
			GameObject coin = null; 
			for (int i = 0; i < amount; i++) {
				coin = this.hero.ui.poolManager.PutCoinAtPosition(this.head.transform.position, 1).gameObject;
				Monster.MakeLootFly(coin, null);
			}
			for (int i = 0; i < copper; i++) {
				coin = this.hero.ui.poolManager.PutCoinAtPosition(this.head.transform.position, 10).gameObject;
				Monster.MakeLootFly(coin, null);
			}
		}

		// No heart drops under that punishment or during the hundred-health challenge.
		if (this.hero.ui.punisher.finalPunishments.NoHeartsFromSlainEnemies() == false && ChallengeManager.Get().currentChallenge.type != ChallengeType.OneHundredHealthChallenge) {
			Heart heart = this.hero.ui.poolManager.PutHeartAtPosition(this.head.transform.position);
			Monster.MakeLootFly(heart.gameObject, null);
		}

		this.hero.ui.gameInfo.ExecuteHealthOnKillForAllHeroes();

		// Joints, heads, head movers, flinch scripts, nostrils and bodies are disabled and their
		// pending Invoke calls cancelled, so no scheduled behaviour runs on the broken-up Hydra.
		HingeJoint2D[] hingeJoint2ds = this.transform.GetComponentsInChildren<HingeJoint2D>();
		foreach (HingeJoint2D hingeJoint in hingeJoint2ds) {
			hingeJoint.enabled = false;
		}

		HydraHead[] heads = this.transform.GetComponentsInChildren<HydraHead>();
		foreach (HydraHead head in heads) {
			head.CancelInvoke();
			head.enabled = false;
			foreach (HydraHeadMover mover in head.headMovers) {
				mover.CancelInvoke();
				mover.enabled = false;
			}
			head.jaw.sr.transform.parent = this.transform;
		}

		HydraHeadFlinch[] flinches = this.transform.GetComponentsInChildren<HydraHeadFlinch>();
		foreach (HydraHeadFlinch flinch in flinches) {
			flinch.CancelInvoke();
			flinch.enabled = false;
		}

		HydraNostril[] nostrils = this.transform.GetComponentsInChildren<HydraNostril>();
		foreach (HydraNostril nostril in nostrils) {
			nostril.CancelInvoke();
			nostril.enabled = false;

			ParticleSystem ps = nostril.GetComponent<ParticleSystem>();
			ps.enableEmission = false;
		}

		HydraBodyBase[] bodies = this.transform.GetComponentsInChildren<HydraBodyBase>();
		foreach (HydraBodyBase body in bodies) {
			body.CancelInvoke();
			body.enabled = false;
		}

		// With blood on, each rigidbody becomes a dynamic gib thrown upward with a random push and
		// spin; with blood off it is hidden behind smoke and sparks instead.
		Rigidbody2D[] rigidbodies = this.transform.GetComponentsInChildren<Rigidbody2D>();
		foreach (Rigidbody2D rb in rigidbodies) {
			if (SettingsManager.Global.savedSettings.allowBlood) {
				rb.gameObject.tag = "Gib";
				rb.gameObject.layer = 22;
				float randX = UnityEngine.Random.Range(-500f, 500f);
				float randY = UnityEngine.Random.Range(300f, 500f);
				
				Rigidbody2D rbody = rb.GetComponent<Rigidbody2D>();
					rbody.isKinematic = false;
					rbody.mass = 2;
					rbody.angularDrag = 0.15f;
				rbody.AddForce(new Vector2(randX, randY));
				rbody.AddTorque(UnityEngine.Random.Range(-90f, 90f));
			} else {
				ParticleManager.Global.smokePuffs.transform.position = rb.transform.position;
				ParticleManager.Global.smokePuffs.Emit(30);
				ParticleManager.Global.familyFriendlyHitSparks.transform.position = rb.transform.position;
				ParticleManager.Global.familyFriendlyHitSparks.Emit(45);
				rb.gameObject.SetActive(false);
			}
		}

		ParticleSystem[] particleSystems = this.transform.GetComponentsInChildren<ParticleSystem>();
		foreach (ParticleSystem ps in particleSystems) {
			ParticleSystem bloodPS = ps.GetComponent<ParticleSystem>();

			// Only the systems named BloodSpoutA and BloodSpoutB fire; each also moves the vomit
			// burst to itself and leaves a splat tinted with the blood colour. Every other
			// particle system stops emitting.
			if (ps.gameObject.name == "BloodSpoutA" || ps.gameObject.name == "BloodSpoutB") {
				bloodPS.Play();
				bloodPS.Emit(UnityEngine.Random.Range(30, 51));
				this.vomitExplosion.transform.position = ps.transform.position;
				this.vomitExplosion.Emit(UnityEngine.Random.Range(55, 76));
				GameObject bloodSplat = this.hero.ui.prefabMaster.CreateBloodSplat(ps.transform.position);
				if (bloodSplat) {
					bloodSplat.GetComponent<SpriteRenderer>().color = this.bloodColor;
				}
			} else {
				bloodPS.enableEmission = false;
			}
		}

		HydraManager manager = GameObject.FindGameObjectWithTag("HydraManager").GetComponent<HydraManager>();
		// Fight-wide rewards are given only when the Hydra that dies is the last one alive.
		if (manager.HydrasAreAlive() == false) {

			this.OpenTreasureChests();
			
			this.hero.ui.combatLog.AddEntry("The Hydra has been slain.");
			this.hero.eventsCompleted++;
			
			foreach (Hero hero in this.hero.ui.gameInfo.heroes) {
				// Each hero gets 6 souls plus the extra-soul passives of this Hydra's target hero.
				// The first soul lands on the Hydra and the rest within 1 unit of it on each axis.
				for (int i = 0; i < (6 + this.hero.passives.extraSouls + this.hero.passives.gear_extraSouls); i++) {
					if (i == 0) {
						this.hero.ui.poolManager.PutSoulAtPosition(this.transform.position, hero);
					} else {
						this.hero.ui.poolManager.PutSoulAtPosition(this.transform.position + new Vector3(UnityEngine.Random.Range(-1f, 1f), UnityEngine.Random.Range(-1f, 1f)), hero);
					}
				}
			}

			if (this.hero.CanSubmitAchievements()) {
				this.hero.ui.achievementHelper.SendMessage("HydraSlain");
			}
		}
		
	}

	public void UpdateSpritesForBlood() {
		if (SettingsManager.Global.savedSettings.allowBlood) {
			// Full health uses index 0, at least 66% uses 1, at least 33% uses 2, and anything
			// lower uses 3. With max 300, health 200 gives 0.667 and index 1, and 150 gives index
			// 2. Both sprite arrays need four entries, and nothing changes while blood is off.
			float healthPercent = (this.health * 1f) / this.maxHealth;
			Sprite bodySpriteToUse = null;
			if (this.health == this.maxHealth) {
				bodySpriteToUse = this.bodySprites[0];
				this.head.GetComponent<SpriteRenderer>().sprite = this.headSprites[0];
			} else if (healthPercent >= 0.66f) {
				bodySpriteToUse = this.bodySprites[1];
				this.head.GetComponent<SpriteRenderer>().sprite = this.headSprites[1];
			} else if (healthPercent >= 0.33f) {
				bodySpriteToUse = this.bodySprites[2];
				this.head.GetComponent<SpriteRenderer>().sprite = this.headSprites[2];
			} else {
				bodySpriteToUse = this.bodySprites[3];
				this.head.GetComponent<SpriteRenderer>().sprite = this.headSprites[3];
			}
			foreach (SpriteRenderer sr in this.bodySpriteRenderers) {
				sr.sprite = bodySpriteToUse;
			}
		}
	}

}
