/*
 * Shows the binding of one MimAction in the edit-controls menu. UpdateText runs on every enable.
 * It writes a fixed label for the reset-to-defaults entry. For a keyboard player it asks the
 * matching HeroInputOption for its display name and appends the mouse alternative for attack,
 * block, item cycling and the weapon wheel; for other input types it leaves the text as it is.
 * GetDisplayName and GetHeroInputOption share one action-to-option mapping, the first against a
 * given hero and the second against editControls.hero.
 */
using UnityEngine;

public class KeybindOption : MonoBehaviour {
	public KeyBind keyBind;
	public MimAction mimAction;
	public KeyBind player1ControllerKeyBind;
	public GUIText buttonIcon;
	public EditControls editControls;

	public void OnEnable () {
		UpdateText();
	}

	/// <summary>
	/// Returns null for any action not listed in the switch.
	/// </summary>
	public string GetDisplayName(Hero hero) {
		string displayName = null;
		switch (mimAction) {
		case MimAction.MoveLeft:
			displayName = hero.input.moveLeft.GetDisplayName(hero);
			break;
		case MimAction.MoveRight:
			displayName = hero.input.moveRight.GetDisplayName(hero);
			break;
		case MimAction.Interact:
			displayName = hero.input.interact.GetDisplayName(hero);
			break;
		case MimAction.Jump:
			displayName = hero.input.jump.GetDisplayName(hero);
			break;
		case MimAction.Attack:
			displayName = hero.input.attack.GetDisplayName(hero);
			break;
		case MimAction.ShieldBlock:
			displayName = hero.input.block.GetDisplayName(hero);
			break;
		case MimAction.PrevItem:
			displayName = hero.input.prevItem.GetDisplayName(hero);
			break;
		case MimAction.NextItem:
			displayName = hero.input.nextItem.GetDisplayName(hero);
			break;
		case MimAction.ShowInventory:
			displayName = hero.input.showInventory.GetDisplayName(hero);
			break;
		case MimAction.CombatLog:
			displayName = hero.input.combatLog.GetDisplayName(hero);
			break;
		case MimAction.ShowWeaponWheel:
			displayName = hero.input.showWeaponWheel.GetDisplayName(hero);
			break;
		case MimAction.DevConsole:
			displayName = hero.input.devConsole.GetDisplayName(hero);
			break;
		}
		
		return displayName;
	}

	/// <summary>
	/// Returns the HeroInputOption for mimAction on the menu's hero, or null for an action outside
	/// the switch.
	/// </summary>
	public HeroInputOption GetHeroInputOption() {
		HeroInputOption hio = null;
		switch (mimAction) {
		case MimAction.MoveLeft:
			hio = editControls.hero.input.moveLeft;
			break;
		case MimAction.MoveRight:
			hio = editControls.hero.input.moveRight;
			break;
		case MimAction.Interact:
			hio = editControls.hero.input.interact;
			break;
		case MimAction.Jump:
			hio = editControls.hero.input.jump;
			break;
		case MimAction.Attack:
			hio = editControls.hero.input.attack;
			break;
		case MimAction.ShieldBlock:
			hio = editControls.hero.input.block;
			break;
		case MimAction.PrevItem:
			hio = editControls.hero.input.prevItem;
			break;
		case MimAction.NextItem:
			hio = editControls.hero.input.nextItem;
			break;
		case MimAction.ShowInventory:
			hio = editControls.hero.input.showInventory;
			break;
		case MimAction.CombatLog:
			hio = editControls.hero.input.combatLog;
			break;
		case MimAction.ShowWeaponWheel:
			hio = editControls.hero.input.showWeaponWheel;
			break;
		case MimAction.DevConsole:
			hio = editControls.hero.input.devConsole;
			break;
		}
		
		return hio;
	}

	public void UpdateText () {
		
		// The reset entry gets its fixed label before any input check, whatever mimAction holds.
		if (keyBind == KeyBind.ResetToDefaults) {
			this.GetComponent<GUIText>().text = "Reset to defaults";
		}
		else if(editControls.hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard) { //only display keyboard shortcuts for player1
			if (GetComponent<GUIText>().material != null) {
				editControls.hero.ui.fontManager.AssignMaterialToGuiText(null, GetComponent<GUIText>());
			}
			// Keyboard labels are text only, so any button icon is hidden.
			if (buttonIcon != null) {
				buttonIcon.gameObject.SetActive(false);
			}
			GetComponent<GUIText>().text = GetDisplayName(editControls.hero);
			
			// Example: an Attack binding displays as the key's display name followed by " /
			// Left-click"; actions outside this switch show the name alone.
			switch (mimAction) {
			case MimAction.Attack:
				GetComponent<GUIText>().text += " / Left-click";
				break;
			case MimAction.ShieldBlock:
				GetComponent<GUIText>().text += " / Right-click";
				break;
			case MimAction.PrevItem:
				GetComponent<GUIText>().text += " / Mousewheel Up";
				break;
			case MimAction.NextItem:
				GetComponent<GUIText>().text += " / Mousewheel Down";
				break;
			case MimAction.ShowWeaponWheel:
				GetComponent<GUIText>().text += " / Mousewheel Button";
				break;
			}

		}
	}
}
