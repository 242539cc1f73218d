// The pause menu's frame and canvas parts, the controls screen (Edit Controls) and the other scene objects the menu's code binds.
using UnityEngine;
using UnityEngine.UI;
using static GameAssets;

public static class MenuScene
{
	/// <summary>
	/// Adds the pause menu's frame, the right panel's canvas parts, the input helpers and the Edit
	/// Controls screen to the UI that DungeonScene.Build is filling.
	/// </summary>
	public static void AddTo(MyUI ui)
	{
		// The hero is found by its Hero tag, so it must exist before this runs; with no such
		// object, FindWithTag returns null and GetComponent throws.
		Hero h = GameObject.FindWithTag("Hero").GetComponent<Hero>();
		MassiveGui m = ui.massiveGui;
		Transform t = m.transform;
		m.borderTop = Texture("BorderTop", t); m.borderRight = Texture("BorderRight", t);
		m.borderBottom = Texture("BorderBottom", t); m.borderLeft = Texture("BorderLeft", t);
		m.innerShadowTop = Texture("InnerShadowTop", t); m.innerShadowRight = Texture("InnerShadowRight", t);
		m.innerShadowBottom = Texture("InnerShadowBottom", t); m.innerShadowLeft = Texture("InnerShadowLeft", t);
		m.outerShadowTop = Texture("OuterShadowTop", t); m.outerShadowRight = Texture("OuterShadowRight", t);
		m.outerShadowBottom = Texture("OuterShadowBottom", t); m.outerShadowLeft = Texture("OuterShadowLeft", t);
		m.cornerShadowTopRight = Texture("CornerShadowTopRight", t); m.cornerShadowBottomRight = Texture("CornerShadowBottomRight", t);
		m.cornerShadowBottomLeft = Texture("CornerShadowBottomLeft", t); m.cornerShadowTopLeft = Texture("CornerShadowTopLeft", t);
		// Both panels get the same eight border and shadow GUITextures under their own objects.
		foreach (MassiveGuiPanel p in new MassiveGuiPanel[] { m.leftPanel, m.rightPanel })
		{
			Transform pt = p.transform;
			p.borderTop = Texture("BorderTop", pt); p.borderRight = Texture("BorderRight", pt);
			p.borderBottom = Texture("BorderBottom", pt); p.borderLeft = Texture("BorderLeft", pt);
			p.shadowTop = Texture("ShadowTop", pt); p.shadowRight = Texture("ShadowRight", pt);
			p.shadowBottom = Texture("ShadowBottom", pt); p.shadowLeft = Texture("ShadowLeft", pt);
		}
		// The canvas text and image live under the new canvas, not under the right panel, and both
		// start hidden.
		RectTransform ct = m.rightPanel.canvasTextRectTransform = Add<RectTransform>("MenuCanvasText", ui.newCanvas.transform);
		ct.gameObject.AddComponent<Text>();
		ct.gameObject.AddComponent<MassiveGuiRightPanelCanvasText>().massiveGui = m;
		ct.gameObject.SetActive(false);
		m.rightPanel.canvasImage = Add<Image>("MenuCanvasImage", ui.newCanvas.transform);
		m.rightPanel.canvasImage.gameObject.SetActive(false);

		// The axis helper goes onto the hero's own object and links back to the hero.
		h.inputAxisHelper = h.gameObject.AddComponent<HeroInputAxisHelper>();
		h.inputAxisHelper.hero = h;
		Add<AutomaticDeviceSelectionManager>("AutomaticDeviceSelectionManager", ui.transform);
		PlayerColumnManager pc = ui.playerColumnManager = Add<PlayerColumnManager>("PlayerColumnManager", ui.transform);
		pc.container = Obj("Container", pc.transform);
		pc.gameObject.SetActive(false);
		ui.editControlsCloseSound = Sound("EditControlsClose", ui.transform);
		ui.editControls = EditControls(ui);
	}

	/// <summary>
	/// Builds the inactive Edit Controls screen: one KeybindOption for each listed action, then one
	/// more for reset, all stored in keybindOptions in that order.
	/// </summary>
	static EditControls EditControls(MyUI ui)
	{
		EditControls e = Add<EditControls>("EditControls", ui.transform);
		e.gameObject.SetActive(false);
		Transform t = e.transform;
		e.title = Text("Title", t);
		e.title.text = "Edit controls";
		e.toChangeMessage = Text("ToChangeMessage", t);
		e.arrow = Texture("Arrow", t);
		e.moveArrowSound = Sound("MoveArrow", t); e.preChangeSound = Sound("PreChange", t);
		e.cancelSound = Sound("Cancel", t); e.applySound = Sound("Apply", t);
		e.resetSound = Sound("Reset", t); e.errorSound = Sound("Error", t);
		// Rows in KeyBind's order, which has SwitchInventoryType (no row) after NextItem.
		MimAction[] actions = { MimAction.MoveLeft, MimAction.MoveRight, MimAction.Jump, MimAction.Interact, MimAction.Attack, MimAction.ShieldBlock,
			MimAction.PrevItem, MimAction.NextItem, MimAction.CombatLog, MimAction.ShowInventory, MimAction.ShowWeaponWheel, MimAction.DevConsole };
		// The loop runs actions.Length + 1 = 13 times; the extra last pass makes the
		// ResetToDefaults row.
		for (int i = 0; i <= actions.Length; i++)
		{
			// Each row's object is named after the action's enum name, e.g. "MoveLeft", or
			// "ResetToDefaults" for the last row.
			KeybindOption o = Text(i < actions.Length ? actions[i].ToString() : "ResetToDefaults", t).gameObject.AddComponent<KeybindOption>();
			o.editControls = e;
			// Action rows get an action, a controller bind and a button icon; the reset row gets
			// only keyBind = ResetToDefaults.
			if (i < actions.Length)
			{
				o.mimAction = actions[i];
				// From i = 8 on, one is added to skip SwitchInventoryType: NextItem (i = 7) gets
				// MoveLeft + 7, and CombatLog (i = 8) gets MoveLeft + 9.
				o.player1ControllerKeyBind = KeyBind.Player1_Controller_MoveLeft + i + (i < 8 ? 0 : 1);
				o.buttonIcon = Text("ButtonIcon", o.transform);
			}
			else o.keyBind = KeyBind.ResetToDefaults;
			e.keybindOptions.Add(o);
		}
		// devConsole2 is the DevConsole action's row, index 11, not the reset row after it;
		// devConsole1 is a separate label.
		e.devConsole2 = e.keybindOptions[actions.Length - 1].gameObject;
		e.devConsole1 = Text("DevConsoleLabel", t).gameObject;
		e.devConsole1.GetComponent<GUIText>().text = "Developer Console";
		return e;
	}
}
