using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Switches between the touch UI and gamepad input, depending on which the player used last.
/// </summary>
public class MobileInputTypeHandler : MonoBehaviour
{
	public Hero hero;

	public GameObject mobileStuffContainer;
	public GameObject mobilePauseIcon;

	public void Start()
	{
		// Kept only on iOS, or on Android that is not a Fire TV. Elsewhere the component destroys
		// itself.
		if (GameObject.FindWithTag("IS_IOS") != null ||
			(GameObject.FindWithTag("IS_ANDROID") != null) && GameObject.FindWithTag("IS_AMAZON_FIRE_TV") == null)
		{
			// Do nothing. Good!
		}
		else
			Destroy(gameObject);
	}

	public void Update()
	{
		// If the user is touching the screen the mobile ui should be activated.
		if (Input.touches.Length > 0)
		{
			ActivateTouchScreen();
		}
		// Otherwise, if the user presses anything else, the mobile UI should become invisible.
		else if (HeroInput.AnyActionDown(hero))
		{
			ActivateController();
		}
	}

	public void ActivateTouchScreen()
	{
		hero.mobileInputType = MobileInputType.Touch;

		if (!mobileStuffContainer.activeSelf)
		{
			mobileStuffContainer.SetActive(true);
			// Player numbers start at 1, so the array index is number - 1.
			hero.ui.gameInfo.PlayerInputTypes[hero.player.number - 1] = LocalCoopSetupInputType.Keyboard;
            mobilePauseIcon.SetActive(true);
        }
        // This activates potential items but allows the player to use controls before hitting the screen
        if (hero.ui.editControls.gameObject.activeSelf)
            hero.ui.editControls.userTouchedTheScreen = true;
	}

	public void ActivateController()
	{
		// The input type is set before the null check, so it is recorded even when the container
		// is missing.
		hero.mobileInputType = MobileInputType.Controller;

		// Without a container there is nothing to switch, so this handler turns itself off.
		if (mobileStuffContainer == null)
		{
			Debug.LogWarning("Warning: " + transform.parent.gameObject.name + "'s MobileInputTypeHandler has no mobileStuffContainer assigned");
			this.GetComponent<MobileInputTypeHandler>().enabled = false;
			return;
		}

		// The container's active state marks the current mode, so the switching work below runs
		// once per change, not every frame.
		if (mobileStuffContainer.activeSelf)
		{
			mobileStuffContainer.SetActive(false);
			hero.ui.gameInfo.PlayerInputTypes[hero.player.number - 1] = LocalCoopSetupInputType.Xbox;

			hero.ui.weaponWheel.mobileShowWheel = false;
			// The shield flags are cleared so that no touch button stays held after the touch UI
			// is hidden.
			hero.mobileButtonArea.shield = false;
			hero.mobileButtonArea.shieldDown = false;
			hero.mobileButtonArea.shieldUp = false;

			// The flag makes sure the edit controls panel item is created at most once.
			if (!hero.ui.massiveGui.editControlsItemHasBeenCreatedForMobile)
			{
				hero.ui.massiveGui.editControlsItemHasBeenCreatedForMobile = true;
				hero.ui.massiveGui.CreatePanelItemForEditControls();
			}
		}
	}
}
