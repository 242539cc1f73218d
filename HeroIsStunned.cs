/*
 * Applies a stun that is ignored while one is already running or the hero cannot take damage. Stun
 * shortens the duration through passives, may drop a held flag banner, and starts vibration,
 * particles and an overlay. It schedules TurnOffStun and enables this component, so LateUpdate
 * holds a slumped pose and fades the overlay over the stun. TurnOffStun undoes the state,
 * straightens the neck and re-equips the current item.
 */
using UnityEngine;

public class HeroIsStunned : MonoBehaviour
{
	public GUITexture overlay;
	public SmoothStepHelper ssh;
	
	public void Stun (float duration)
	{
		Hero hero = GetComponent<Hero>();
		
		if (overlay == null)
		{
			overlay = hero.ui.stunOverlay;
		}
		
		duration = hero.passives.GetReducedStunDuration(duration);
		
		// The enabled flag doubles as "already stunned", so a second stun during one neither
		// extends nor restarts it.
		if (enabled == false && hero.CanTakeDamage())
		{
			MyUI ui = hero.ui;
			if (ui.bigBlackScreenOverlay.gameObject.activeSelf == false)
			{
				// A hero holding a flag banner is made to swap items, unless the big black screen
				// overlay is showing. If it was recorded, the item held before the flag comes
				// back. Otherwise items[0] and then the last item are equipped, which needs a
				// non-empty item list.
				FlagBanner flag = hero.inventory.equippedItem.GetComponent<FlagBanner>();
				if (flag != null)
				{
					if (hero.inventoryItemHeldBeforePickingUpFlag != null && hero.inventoryItemHeldBeforePickingUpFlag.gameObject != null)
					{
						hero.inventory.Equip(hero.inventoryItemHeldBeforePickingUpFlag.gameObject, true);
					}
					else
					{
						hero.inventory.Equip(hero.inventory.items[0].gameObject, false);
						hero.inventory.Equip(hero.inventory.items[hero.inventory.items.Count - 1].gameObject, true);
					}
				}
			}
			
			hero.vibrator.AddVibration(0.05f, duration);
			
			Invoke("TurnOffStun", duration);
			enabled = true;
			hero.isStunned = true;
			hero.ogreStunParticles.enableEmission = true;
			
			hero.ogreStunParticles.Play();
			
			ssh = SmoothStepHelper.CreateWithDuration(duration);
			
			Color defaultOverlayAlpha = overlay.color;
			// The overlay starts at alpha 0.1608, the same value LateUpdate fades from, so the
			// fade begins without a jump.
			defaultOverlayAlpha.a = 0.1608f;
			overlay.color = defaultOverlayAlpha;
			
			overlay.gameObject.SetActive(true);
			
			hero.ui.combatLog.AddEntry("You became stunned!");
		}
	}
	
	public void TurnOffStun ()
	{
		Hero hero = GetComponent<Hero>();
		
		hero.isStunned = false;
		enabled = false;
		
		// Only the neck is reset here. The arm angles set in LateUpdate are not restored by this
		// method.
		Vector3 stunRotation = hero.neck.transform.localEulerAngles;
		stunRotation.z = 0;
		hero.neck.transform.localEulerAngles = stunRotation;
		
		hero.ogreStunParticles.enableEmission = false;
		
		overlay.gameObject.SetActive(false);
		
		hero.ui.combatLog.AddEntry("Your stun wore off.");
		
		hero.GetComponent<Inventory>().Equip(hero.GetComponent<Inventory>().equippedItem.gameObject, false);
	}
	
	/// <summary>
	/// This runs after Update and animation each frame, so these fixed angles override the animated
	/// pose for as long as the stun lasts.
	/// </summary>
	public void LateUpdate ()
	{
		Hero hero = GetComponent<Hero>();
		
		Vector3 currentZ = hero.neck.transform.localEulerAngles;
		currentZ.z = -22.29f;
		hero.neck.transform.localEulerAngles = currentZ;
		
		Vector3 currentRightArmZ = hero.rightArm.transform.localEulerAngles;
		// 355.67 degrees equals −4.33, and the left arm's −355.67 equals +4.33, so the arms tilt
		// slightly in opposite directions.
		currentRightArmZ.z = 355.67f;
		hero.rightArm.transform.localEulerAngles = currentRightArmZ;
		
		Vector3 currentLeftArmZ = hero.leftArm.transform.localEulerAngles;
		currentLeftArmZ.z = -355.67f;
		hero.leftArm.transform.localEulerAngles = currentLeftArmZ;
		
		Vector3 currentLeftArmScale = hero.leftArm.transform.localScale;
		currentLeftArmScale.y = 1;
		hero.leftArm.transform.localScale = currentLeftArmScale;
		
		Color overlayColor = overlay.color;
		overlayColor.a = Mathf.SmoothStep(0.1608f, 0f, ssh.GetPercentage());
		overlay.color = overlayColor;
	}
}
