/*
 * Carries a weapon that deals no damage but reacts with a "Meow" sound and floating text. The meow
 * comes on a repeating 4 to 6 second timer, partway through a shield raise, and on each Attack
 * press. Raising the shield eases the neck upward over neckUpDuration, and lowering it snaps the
 * neck back. While the weapon is held and the game is unpaused, the hero's small keys are pinned
 * at 99.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class MrBiggunsWeapon : Weapon2
{
	public static string fontColor = "#d5bdaf";
	
	public override void Awake()
	{
		name = "MrBiggunsWeapon";
		
		// Starts the meow timer. Each Meow reschedules itself, so it repeats for as long as this
		// component keeps running.
		Invoke("Meow", Random.Range(4.0f, 6.0f));
	}
	
	public List<CircleCollider2D> circles = new List<CircleCollider2D>();
	
	public Hero hero;
	public GameObject point;
	
	// note: all Mr Biggun's stuff doesn't need to have fancy positioning
	// because it's all carried by the hero
	public CircleCollider2D bigCircle;
	public CircleCollider2D smallCircle;
	public GameObject biggunsNeck;
	public Vector3 biggunsNeckPositionNormal;
	public Vector3 biggunsNeckPositionUp;
	public GameObject biggunsHead;
	public SmoothStepHelper sshNeck;
	
	public bool shieldIsRaised = false;
	public float neckUpDuration;
	public bool beingSqueezed = false;
	
	public void Meow()
	{
		equipSound.pitch = Random.Range(0.9f, 1.1f);
		hero.ui.vm.PlaySoundEffect(equipSound);
		FloatingText.CreateFloatingText(biggunsNeck.transform.position, "Meow", Color.white, FloatingText.EnemySlainFontSize - 2, hero);
		
		// Cancels every pending Invoke on this component before rescheduling, so a meow triggered
		// early replaces the waiting timer instead of adding another.
		CancelInvoke();
		Invoke("Meow", Random.Range(4.0f, 6.0f));
	}
	
	public void LateUpdate()
	{
		if (hero != null)
		{
			// if Paused, don't do these updates
			if (Time.timeScale > 0)
			{
				// in case one of the other arms is attached to the helmet
				transform.localPosition = localPosition;
				
				if (hero.shield.IsRaised())
				{
					if (!shieldIsRaised)
					{
						shieldIsRaised = true;
						
						// A new easing helper is created only on the frame the shield goes up.
						// Later frames read its progress.
						sshNeck = SmoothStepHelper.CreateWithDuration(neckUpDuration);
						
						Invoke("Meow", neckUpDuration * 0.65f);
						
						biggunsNeck.transform.localPosition = biggunsNeckPositionUp;
					}
					
					Vector3 bigNeckPosition = biggunsNeck.transform.localPosition;
					// Only y is eased, from 0 up to the raised height. The x and z come from the
					// raised position set on the first frame.
					bigNeckPosition.y = Mathf.SmoothStep(0, biggunsNeckPositionUp.y, sshNeck.GetPercentage());
					biggunsNeck.transform.localPosition = bigNeckPosition;
				}
				else
				{
					shieldIsRaised = false;
					
					biggunsNeck.transform.localPosition = biggunsNeckPositionNormal;
				}
				
				// Writes 99 and refreshes the collectables text only when the count differs, so
				// the UI update does not run every frame.
				if (hero.smallKeys != 99)
				{
					hero.smallKeys = 99;
					hero.UpdateCollectablesText();
				}
				
				if (hero.isAlive)
				{
					bool heroIsPressingTrigger = HeroInput.GetActionDown(MimAction.Attack, hero);
					bool heroIsPressingBlock = HeroInput.GetAction(MimAction.ShieldBlock, hero);
					
					// A press always meows, even while blocking or with the weapon wheel open.
					if (heroIsPressingTrigger)
					{
						beingSqueezed = true;
						Meow();
					}

					if (heroIsPressingTrigger && !heroIsPressingBlock && hero.CanDoStuff() && !hero.ui.weaponWheel.IsActive())
					{
					}
					else if (beingSqueezed && !HeroInput.GetAction(MimAction.Attack, hero))
					{
						beingSqueezed = false;
						
						creaturesAttacked.Clear();
						
						ResetHeroArmPositions();
						
						hasHitSomethingSolid = false;
					}
				}
			}
		}
	}
	
	public override void ResetHeroArmPositions()
	{
		Vector3 heroArmEulerAngles = hero.rightArm.transform.localEulerAngles;
		heroArmEulerAngles.z = 46.2798f;
		hero.rightArm.transform.localEulerAngles = heroArmEulerAngles;
		
		Vector3 heroOffhandEulerAngles = hero.leftArm.transform.localEulerAngles;
		heroOffhandEulerAngles.z = 56.14f;
		hero.leftArm.transform.localEulerAngles = heroOffhandEulerAngles;
		
		Vector3 biggunsWeaponEulerAngles = transform.localEulerAngles;
		biggunsWeaponEulerAngles.z = -90;
		transform.localEulerAngles = biggunsWeaponEulerAngles;
		
		Vector3 heroLeftArmLocalScale = hero.leftArm.transform.localScale;
		heroLeftArmLocalScale.y = 1;
		hero.leftArm.transform.localScale = heroLeftArmLocalScale;
		
		transform.localScale = new Vector3(0.2073303f, 0.2073303f, 1);
	}
	
	public override void Init(Hero newHero)
	{
		this.hero = newHero;
		
		// Poses the arms before reactivating the object, so the pose is already set when the
		// weapon appears.
		ResetHeroArmPositions();
		
		// we can turn this off if it's just equipment being worn, and turn it back on when picking it up
		if (!gameObject.activeSelf)
		{
			gameObject.SetActive(true);
		}
	}
}
