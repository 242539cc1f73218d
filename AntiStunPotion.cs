/*
 * Lets the hero drink an anti-stun potion held in the right hand, using Consumable's hero and
 * quantity fields. Pressing attack without shielding, while the hero can act and the weapon wheel
 * is closed, uses one potion, strikes a drinking pose, starts the ring particles and sets a
 * five-minute buff end time. Releasing attack on a later frame restores the neck and then either
 * hands a depleted stack to the inventory or puts back the full sprite and resting pose. Init must
 * run before Update, because Update and ResetPositions read hero's limbs.
 */
using UnityEngine;

[System.Serializable]
public class AntiStunPotion : Consumable
{
	public static string fontColor = "#21a370";
	
	public AudioSource consumeSound;
	public Sprite defaultSprite;
	public Sprite emptySprite;
	public SpriteRenderer spriteRenderer;
	/// <summary>
	/// Set on the frame a potion is used and cleared once attack is released, so the release branch
	/// runs only once per drink.
	/// </summary>
	public bool beingDrunk;

	public void Awake()
	{
		gameObject.name = "Anti-stun Potion";
		spriteRenderer = (SpriteRenderer)GetComponent(typeof(SpriteRenderer));
	}

	public void Update()
	{
		// Skips all input while the game is paused, that is, while time scale is zero.
		if (Time.timeScale > 0.0f) {
			bool usePressed = HeroInput.GetActionDown(MimAction.Attack, hero);
			bool shield = HeroInput.GetAction(MimAction.ShieldBlock, hero); 

			// The quantity check stops a drink with an empty stack. The shield and weapon-wheel
			// checks keep the same attack button from drinking while those are in use.
			if (usePressed && !shield && hero.CanDoStuff() && !hero.ui.weaponWheel.IsActive() && quantity > 0) {
				beingDrunk = true;
				consumeSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
				hero.ui.vm.PlaySoundEffect(consumeSound);
				quantity--;
				if (quantity < 0) {
					quantity = 0;
				}
				hero.inventory.UpdateEquipmentText(false);
				spriteRenderer.sprite = emptySprite;
				// Drinking pose: both arms at full scale and raised, with the neck's CreatureNeck
				// turned off so the fixed neck angle set next is not overridden.
				hero.leftArm.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);
				Vector3 a = hero.leftArm.transform.localEulerAngles;
				a.z = 127.0f;
				hero.leftArm.transform.localEulerAngles = a;
				hero.rightArm.transform.localScale = new Vector3(1.0f, 1.0f, 1.0f);				
				Vector3 r = hero.rightArm.transform.localEulerAngles;
				r.z = 112.0f;
				hero.rightArm.transform.localEulerAngles = r;
				hero.neck.GetComponent<CreatureNeck>().enabled = false;
				Vector3 e = hero.neck.transform.localEulerAngles;
				e.z = 13.52539f;
				hero.neck.transform.localEulerAngles = e;
				transform.localPosition = new Vector3(0.1024722f, -0.6901571f, 0.0f);
				Vector3 s = transform.localEulerAngles;
				s.z = -14.5f;
				transform.localEulerAngles = s;
				transform.localScale = new Vector3(-0.33f, 0.33f, 1.0f);
				// Time.time is in seconds, so the buff ends 300 s, or five minutes, after
				// drinking. For example, drinking at Time.time 40 gives an end time of 340.
				hero.antiStunRings.enableEmission = true;
				hero.antiStunRingFlakes.enableEmission = true;
				hero.buffs.antiStunPotionEnabled = true;
				hero.buffs.antiStunPotionEndTime = Time.time + 300.0f; 
                FloatingText.CreateFloatingText(transform.position, "Unstunnable!", Color.white, FloatingText.PotionConsumptionFontSize, hero);
			} else if (beingDrunk && !HeroInput.GetAction(MimAction.Attack, hero)) {
				beingDrunk = false;
				
				CreatureNeck neck = hero.neck.GetComponent<CreatureNeck>();
				neck.enabled = true;
				
				// A stack that reaches zero goes to the inventory and keeps the empty sprite;
				// otherwise the full sprite and resting pose come back.
				if (quantity <= 0) {
					hero.inventory.ProcessDepletedConsumable();
				} else {
					spriteRenderer.sprite = defaultSprite;
					ResetPositions();
				}
			}
		}
	}

	public override void Init(Hero newHero)
	{
		// hero is only assigned the first time, so later Init calls keep the first hero they were
		// given.
		if (hero == null) {
			hero = newHero;
                gameObject.name = "Anti-stun Potion";
		}
		// Re-enables this component after the sorting layer and resting pose are set.
		spriteRenderer.sortingLayerName = "PathDwellers1";
		ResetPositions();
		AntiStunPotion potion = (AntiStunPotion)GetComponent(typeof(AntiStunPotion));
		potion.enabled = true;
	}

	/// <summary>
	/// Resting pose: sets the arm angles and y scales, and reparents the potion to the right arm so
	/// the local position and rotation set after it are relative to that arm.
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
