/*
 * Lets the hero drink a health potion held in the right hand, using Consumable's hero and quantity
 * fields. An attack press, without shielding and with the weapon wheel closed, does nothing but an
 * error sound and screen shake at full health. Otherwise it spawns a healing effect on the hero,
 * or shows a refusal when a punishment or the hundred-health challenge forbids potions. In both
 * cases it uses one potion and strikes the drinking pose. Releasing attack on a later frame
 * restores the neck and then either hands a depleted stack to the inventory or restores the sprite
 * and resting pose.
 */
using UnityEngine;

[System.Serializable]
public class HealthPotion : Consumable
{
	public static string fontColor = "#de4d50";

	public AudioSource consumeSound;
	public GameObject healthPotionEffectPrefab;
	public Sprite defaultSprite;
	public Sprite emptySprite;
	public bool beingDrunk;
	
	public void Awake()
	{
		gameObject.name = "Health Potion";
	}
	
	public void Update()
	{
		if (Time.timeScale > 0.0f) {
			bool usePressed = HeroInput.GetActionDown(MimAction.Attack, hero);
			bool shield = HeroInput.GetAction(MimAction.ShieldBlock, hero); 

			if (usePressed && !shield && hero.CanDoStuff() && !hero.ui.weaponWheel.IsActive() && quantity > 0) {
				// At full health no potion is used and beingDrunk stays false.
				if (hero.health < hero.maxHealth) {
					consumeSound.pitch =  UnityEngine.Random.Range(0.9f, 1.1f);

					// A refused drink still uses one potion and plays the drinking pose, because
					// the steps after this if/else run in both cases.
					if (hero.ui.punisher.finalPunishments.NoHealingPotions() || ChallengeManager.Get().currentChallenge.type == ChallengeType.OneHundredHealthChallenge) {
						hero.ui.vm.PlaySoundEffect(hero.keyRequiredSound);
						hero.ShakeScreen();
                        FloatingText.CreateFloatingText(transform.position, "No healing potions allowed!", Color.white, FloatingText.PotionConsumptionFontSize, hero);
					} else { 
						hero.ui.vm.PlaySoundEffect(consumeSound);
						// The effect is parented to the hero, and its hero is assigned before its
						// Init is called.
						HealthPotionEffect healthEffect = ((GameObject)Instantiate(healthPotionEffectPrefab)).GetComponent<HealthPotionEffect>();
						healthEffect.transform.parent = hero.transform;
						healthEffect.hero = hero;
						healthEffect.Init();
                        FloatingText.CreateFloatingText(transform.position, "Restoring health...", Color.white, FloatingText.PotionConsumptionFontSize, hero);
					}
					beingDrunk = true;
					quantity--;
					
					if (quantity < 0) {
						quantity = 0;
					}
					hero.inventory.UpdateEquipmentText(false);
					
					SpriteRenderer spriteRenderer = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
					spriteRenderer.sprite = emptySprite;
					// Same drinking pose as the anti-stun potion: both arms raised and the neck's
					// CreatureNeck turned off so the fixed neck angle holds.
					hero.leftArm.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
					Vector3 o = hero.leftArm.transform.localEulerAngles;
					o.z = 127.0f;
					hero.leftArm.transform.localEulerAngles = o;
					hero.rightArm.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);				
					Vector3 ol = hero.rightArm.transform.localEulerAngles;
					ol.z = 112.0f;
					hero.rightArm.transform.localEulerAngles = ol;
					hero.neck.GetComponent<CreatureNeck>().enabled = false;
					Vector3 p = hero.neck.transform.localEulerAngles;
					p.z = 13.52539f;
					hero.neck.transform.localEulerAngles = p;
					transform.localPosition = new Vector3(0.1024722f, -0.6901571f, 0.0f);
					Vector3 q = transform.localEulerAngles;
					q.z = -14.5f;
					transform.localEulerAngles = q;
					transform.localScale = new Vector3(-0.33f, 0.33f, 1.0f);
				} else {
					hero.ui.vm.PlaySoundEffect(hero.keyRequiredSound);
					hero.ShakeScreen();
				}
			} else if (beingDrunk && !HeroInput.GetAction(MimAction.Attack, hero)) {
				
				beingDrunk = false;
				
				CreatureNeck neck = hero.neck.GetComponent<CreatureNeck>();
				neck.enabled = true;
				
				// A stack that reaches zero goes to the inventory and keeps the empty sprite;
				// otherwise the full sprite and resting pose come back.
				if (quantity <= 0) {
					hero.inventory.ProcessDepletedConsumable();
				} else {
					SpriteRenderer spriteRenderer = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
					spriteRenderer.sprite = defaultSprite;
					ResetPositions();
				}
			}
		}
	}

	public override void Init(Hero newHero)
	{
		// Unlike the anti-stun potion, this overwrites hero on every call.
		hero = newHero;
		gameObject.name = "Health Potion";
		SpriteRenderer spriteRenderer = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
		spriteRenderer.sortingLayerName = "PathDwellers1";
		ResetPositions();
		HealthPotion potion = (HealthPotion)GetComponent(typeof(HealthPotion));
		potion.enabled = true;
	}

	/// <summary>
	/// Resting pose: sets the arm angles and y scales, and reparents the potion to the right arm so
	/// the local values set after it are relative to that arm.
	/// </summary>
	public override void ResetPositions()
	{
		Vector3 r = hero.rightArm.transform.localEulerAngles;
		r.z = 69.0f;
		hero.rightArm.transform.localEulerAngles = r;
		Vector3 g = hero.rightArm.transform.localScale; 
		g.y = 1.0f;
		hero.rightArm.transform.localScale = g;
		Vector3 l = hero.leftArm.transform.localEulerAngles;
		l.z = 64.24059f;
		hero.leftArm.transform.localEulerAngles = l;
		Vector3 h = hero.leftArm.transform.localScale; 
		h.y = 0.75f;
		hero.leftArm.transform.localScale = h;
		transform.parent = hero.rightArm.transform;
		transform.localScale = new Vector3(0.33f, 0.33f, 1.0f);
		Vector3 po = transform.localEulerAngles;
		po.z = -69.0f;
		transform.localEulerAngles = po;
		transform.localPosition = new Vector3(0.1601632f, -0.5847154f, 0.0f);
	}		
}
