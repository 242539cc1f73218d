/*
 * A spinning coin pickup whose value heroes collect through CoinTriggerHandler and which plays a
 * sound when it bounces off blocks. Init must run before the coin shows. It stores the hero and
 * value, scales the coin, registers it with the current level, resets pickup and sound state, then
 * activates it. Two sound paths share canPlaySound and hasBeenPickedUp: OnCollisionEnter2D here,
 * and a CoinCollisionHandler component that AddCollisionHandler attaches.
 */
using UnityEngine;

public class Coin : MonoBehaviour {
	public AudioSource spawnSound;
	public AudioClip pickupSound;
	public float spinSpeed;
	public SpriteRenderer spriteRenderer;
	public GameObject pickupSparklesPrefab;
	public bool hasBeenPickedUp;
	public AudioSource hitBlockSound;
	public float timeLastPlayedHitBlockSound;
	public bool canPlaySound;
	public Hero hero;
	public int value;
	public Rigidbody2D thisRigidbody2D;
	public AudioSource thisAudioSource;
	public static string fontColor = "#fbd85a";

	/// <summary>
	/// Sums both coin bonuses over every hero in the game, not only the one passed in; heroes with
	/// 1 and 2 extra coins give 3.
	/// </summary>
	public static int GetExtraCoinsFromAllHeroPassives(Hero hero) {
		int extraCoins = 0;
		for (int i = 0; i < hero.ui.gameInfo.heroes.Count; i++) {
			Hero h = hero.ui.gameInfo.heroes[i];
			extraCoins += h.passives.extraCoins;
			extraCoins += h.passives.gear_extraCoins;
		}
		return extraCoins;
	}

	public void Init(Hero newHero, int newValue) {
		this.hero = newHero;

		value = newValue;
		// A value of 1 gives scale (0.5, 0.6, 1); any other value doubles every axis, giving (1,
		// 1.2, 2).
		transform.localScale = (value == 1 ? new Vector3(0.5f, 0.6f, 1) : new Vector3(0.5f, 0.6f, 1) * 2);

		canPlaySound = true;

		hero.levelCreator.AddToCurrentLevel(gameObject);

		hasBeenPickedUp = false;
		spinSpeed = Random.Range(180f, 270f);

		// Starting at -2 lets the first block hit sound at once, because any Time.time of 0 or
		// more is already past -2 + 0.3.
		timeLastPlayedHitBlockSound = -2f;

		AddCollisionHandler();

		gameObject.SetActive(true);
	}

	public void Update() {
		if (spriteRenderer.isVisible) {
			spriteRenderer.transform.Rotate(0, (spinSpeed) * Time.deltaTime, 0);
		}
	}

	public void OnCollisionEnter2D(Collision2D coll) {
		// Throttles the block-hit sound to at most one every 0.3 seconds, and only while the coin
		// is on screen and not yet collected.
		if (Time.time >= timeLastPlayedHitBlockSound + 0.3f && canPlaySound) {
			if (coll.gameObject.CompareTag("Block") && spriteRenderer.isVisible && !hasBeenPickedUp) { // whether the player can see it or not
				hero.ui.vm.PlaySoundEffect(hero.ui.soundHelper.coinHitBlockSound);
				timeLastPlayedHitBlockSound = Time.time;
			}
		}
	}

	/// <summary>
	/// A coin re-enabled after OnDisable stays silent for one second. Init sets canPlaySound before
	/// activating, so a fresh Init skips this delay.
	/// </summary>
	public void OnEnable() { if (!canPlaySound) { Invoke("EnableSound", 1); } }
	public void EnableSound() { canPlaySound = true; }

	public void OnDisable() { thisRigidbody2D.Sleep(); canPlaySound = false; thisAudioSource.playOnAwake = false; }

	public void AddCollisionHandler() {
		// The null check keeps a second handler from being added when the coin's delayed re-add
		// runs while one is still attached.
		if (GetComponent<CoinCollisionHandler>() == null) {
			CoinCollisionHandler cch = gameObject.AddComponent<CoinCollisionHandler>();
			cch.coin = this;
		}
	}
}
