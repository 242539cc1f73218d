/*
 * Lays out and labels the rows of a left-side menu panel built from GUIText and GUITexture
 * elements. CreateItem instantiates a row from itemPrefab under a category, adds it to that
 * category's items, selects it if it is the first, and shows an icon when the linked object
 * supplies one. UpdateItemPositions then walks the current category's items to size and stack each
 * row inside the panel background and give it a page number. It then rebuilds the text of the rows
 * on the selected item's page, shows only those rows, and draws one dot per page in pageIndicator.
 * Row text is reset from textOrig on every call, so the method can run again after items,
 * selection or settings change without markup piling up.
 */
using UnityEngine;


[System.Serializable]
public class MassiveGuiPanelLeft:MassiveGuiPanel
{
	public MassiveGuiPanelItemSelector selector;
	public GameObject itemPrefab;
	public AudioSource itemSelectSound;
	public AudioSource itemUpDownSound;
	public AudioSource backSound;
	/// <summary>
	/// Shows one dot per page under the list, with the selected page's dot bright and the rest
	/// grey.
	/// </summary>
	public GUIText pageIndicator;
	
	/// <summary>
	/// Works in two passes. The first pass sizes, stacks and pages every item in the current
	/// category. The second pass runs only when the category has a selected item. It rebuilds the
	/// text of each item on that item's page, adds status marks and compare arrows, and hides every
	/// item on other pages.
	/// </summary>
	public void UpdateItemPositions()
	{
		// Update page indicator position

		Vector2 pOffset = pageIndicator.pixelOffset;
		// Pins the indicator 17 pixels above the background's bottom edge and centres it
		// horizontally on the background's screen rect.
		pOffset.y = background.pixelInset.y + 17.0f;
		pOffset.x = background.GetScreenRect().center.x;
		pageIndicator.pixelOffset = pOffset;

		// Stays -1 until the first item is laid out, then holds the page-size limit for the rest
		// of the loop.
		int itemsPerPage = -1;
		int itemSpacing = 5;
		int upDownPadding = 2;
		// z is the row number within the current page and drives the vertical position; it
		// restarts at 0 on each new page.
		int z = 0;
		int page = 0;
		int itemIndexOnPage = 0;
		int index = 0;
		for(int i = 0; i < massiveGui.currentCategory.items.Count; i++)
		{
			MassiveGuiPanelItem go = massiveGui.currentCategory.items[i];
			go.page = page;
			// Resetting to the original text drops markup added by an earlier call, so marks and
			// arrows are never appended twice.
			go.text.text = go.textOrig;
			go.textShadow.text = go.textOrig;
			
			Rect rect = go.background.pixelInset;
			// Insets the row by spacing plus padding on each side: a background 300 wide gives
			// rows 286 wide, starting 7 pixels in from its left edge.
			rect.width = background.pixelInset.width - itemSpacing * 2 - upDownPadding * 2;
			rect.x = background.pixelInset.x + itemSpacing + upDownPadding;
			go.background.pixelInset = rect;
			
			// Find the height of each item ...
			int itemHeightPlusSpace = (int)(go.background.pixelInset.height + itemSpacing);
			
			// Position each item based on the height ...
			rect = go.background.pixelInset;
			// Stacks rows downward from the background's top edge. With the background at y 0 and
			// height 400 and rows 40 high, the first row lands at 400 - 45 - 2 = 353 and the
			// second at 308.
			rect.y = background.pixelInset.y + background.pixelInset.height - (z + 1) * itemHeightPlusSpace - upDownPadding;
			rect.width = Mathf.RoundToInt(go.background.pixelInset.width);
			rect.height = Mathf.RoundToInt(go.background.pixelInset.height);
			go.background.pixelInset = rect;
			
			// Find the amount of items per page
			if(itemsPerPage == -1)
			{
				// Computed once, from the first item's height, and then reused for every later
				// item.
				itemsPerPage = Mathf.FloorToInt((background.pixelInset.height - 55.25f - 15 * 1) / (go.background.pixelInset.height + upDownPadding) - 1);
			}
			
			// z is raised only after this row is positioned, so the first row of each page uses z
			// = 0 and sits at the top.
			z++;
			
			// Position GUIText ...
			Vector2 textPOffset = go.text.pixelOffset;
			// Text sits 16 pixels in from the row's left edge and 21 pixels above its bottom edge.
			textPOffset.x = go.background.pixelInset.x + 16;
			textPOffset.y = go.background.pixelInset.y + 21;
			go.text.pixelOffset = textPOffset;
			
			// Position GUITextShadow ...
			Vector2 textPOffsetShadow = go.textShadow.pixelOffset;
			// The shadow is set 1 pixel right of the text and 2 pixels below it. The icon and
			// line-spacing nudges below move the text and the shadow by the same amounts, so this
			// gap is kept.
			textPOffsetShadow.x = go.text.pixelOffset.x + 1;
			textPOffsetShadow.y = go.text.pixelOffset.y - 2;
			go.textShadow.pixelOffset = textPOffsetShadow;

			// The icon is activated by CreateItem only when the linked object supplies an icon
			// texture; the text then shifts 20 pixels right and 1 pixel up to clear it.
			if(go.icon.gameObject.activeSelf)
			{
				// Move text over to make room for icon ...
				Vector2 poTxt = go.text.pixelOffset;
				poTxt.x += 20;
				go.text.pixelOffset = poTxt;
				Vector2 poTxtShadow = go.textShadow.pixelOffset;
				poTxtShadow.x += 20;
				go.textShadow.pixelOffset = poTxtShadow;

				poTxt = go.text.pixelOffset;
				poTxt.y += 1;
				go.text.pixelOffset = poTxt;
				poTxtShadow = go.textShadow.pixelOffset;
				poTxtShadow.y += 1;
				go.textShadow.pixelOffset = poTxtShadow;

				// Position icon textures ...
				Rect rectIcon = go.icon.pixelInset;
				rectIcon.x = go.background.pixelInset.x + 3;
				rectIcon.y = go.background.pixelInset.y + 6;
				go.icon.pixelInset = rectIcon;

				Rect rectIconShadow = go.iconShadow.pixelInset;
				// The icon shadow is placed 10 pixels left of the icon and 10 pixels below it.
				rectIconShadow.x = go.icon.pixelInset.x - 10;
				rectIconShadow.y = go.icon.pixelInset.y - 10;
				go.iconShadow.pixelInset = rectIconShadow;
			}

			// The text's lineSpacing picks an extra upward nudge. At 0.8 the nudge is 11 pixels,
			// except for return-to-parent rows. At 1.05 it is 12 pixels for rows with a linked
			// object and 1 pixel for the others.
			if(go.text.lineSpacing == 0.8f)
			{
				if(go.action != MassiveGuiPanelItemAction.ReturnToParentMenu)
				{
					Vector2 poTxt = go.text.pixelOffset;
					poTxt.y += 11;
					go.text.pixelOffset = poTxt;
					Vector2 poTxtShadow = go.textShadow.pixelOffset;
					poTxtShadow.y += 11;
					go.textShadow.pixelOffset = poTxtShadow;
				}
			}
			else if(go.text.lineSpacing == 1.05f)
			{
				if(go.correspondingGameObject != null)
				{
					Vector2 poTxt = go.text.pixelOffset;
					poTxt.y += 12;
					go.text.pixelOffset = poTxt;
					Vector2 poTxtShadow = go.textShadow.pixelOffset;
					poTxtShadow.y += 12;
					go.textShadow.pixelOffset = poTxtShadow;
				}
				else
				{
					Vector2 poTxt = go.text.pixelOffset;
					poTxt.y += 1;
					go.text.pixelOffset = poTxt;
					Vector2 poTxtShadow = go.textShadow.pixelOffset;
					poTxtShadow.y += 1;
					go.textShadow.pixelOffset = poTxtShadow;
				}
			}

			// Set page ...
			index++;
			// go.page was assigned before this check, so the row that pushes z past the limit
			// still belongs to the current page. With itemsPerPage 4, the rows at indices 0 to 4
			// land on page 0 and the row at index 5 opens page 1, so each page holds itemsPerPage
			// + 1 rows.
			if(z > itemsPerPage)
			{
				page++;
				z = 0;
			}
		}
		
		int selectedPage = 0;
		// With no selected item, no row is shown or hidden here and the page indicator is simply
		// cleared.
		if(massiveGui.currentCategory.selectedItem != null)
		{
			selectedPage = massiveGui.currentCategory.selectedItem.page;
			
			foreach(MassiveGuiPanelItem go in massiveGui.currentCategory.items)
			{
				// Only rows on the selected item's page are relabelled and activated; all other
				// rows are deactivated further down.
				if(go.page == selectedPage)
				{
					//	So what we do in this ForEach is loop through all the items on the current page. We should first check if this item is one
					//	of the special items that allows for auto-equipping. We check that here and modify the text of the item accordingly,
					//	because since then we almost completely delete the item in all its states from the MassiveGuiPanelLeft. This means
					//	all changes to the colors and whether or not that item is selected go straight to the garbage.

					//	For this reason, we need to, every time we "run" through this foreach loop over the current page's items, we need to
					//	check which item is selected for auto-equipping, so that we can color and position accordingly.

					if(go.action == MassiveGuiPanelItemAction.SelectAttributeForItemComparison)
					{
						// PlayerPrefs.GetInt returns 0 for a missing key, so an unsaved choice
						// reads as the enum value 0.
						EquipmentAttributeType savedAttributeAutoEquip = (EquipmentAttributeType)PlayerPrefs.GetInt("ChosenItemComparisonAttributeType");
						
						string goText = string.Empty;
						string goShadowText = string.Empty;
						
						// The chosen attribute gets a green bullet in the text and a plain bullet
						// in the shadow.
						if(savedAttributeAutoEquip == go.autoEquip_EquipmentAttributeType)
						{
							goText 		= "<color=#05cb00>•</color> " + go.defaultTextString;
							goShadowText = "• " + go.defaultTextString;
						}
						else
						{
							goText 		= go.defaultTextString;
							goShadowText = goText;
						}

						if(go.text.text != goText)
						{
							go.text.text = goText;
							go.textShadow.text = goShadowText;
						}
					}
					if(go.action == MassiveGuiPanelItemAction.ToggleAutoEquipOnOrOff)
					{
						// Shows On only when the stored value is exactly 1; a missing key reads 0
						// and shows Off.
						if(PlayerPrefs.GetInt("AutoEquipBetterLoot") == 1)
						{
							go.text.text = 			"Auto-equip better loot: On";
							go.textShadow.text = 	"Auto-equip better loot: On";
						}
						else
						{
							go.text.text = 			"Auto-equip better loot: Off";
							go.textShadow.text = 	"Auto-equip better loot: Off";
						}
					}

					//	Make modifications (coloring, cutting off, etc.) to the text in the forest green GUIText items ...
					// Cut off text ...
					while(go.text.GetScreenRect().xMax > go.background.GetScreenRect().xMax - 7.0f && go.text.text.Length >= 5)
					{
						// Trims the text until its right edge is at least 7 pixels inside the row,
						// stopping once fewer than 5 characters remain. The first pass drops one
						// character and adds "...", for example "Longsword" becomes "Longswor...".
						// Each later pass drops the three dots plus one more character and adds
						// the dots back, so "Longswor..." becomes "Longswo...".
						if(go.text.text.Substring(go.text.text.Length - 3) == "...")
						{
							go.text.text = go.text.text.Substring(0, go.text.text.Length - 4) + "...";
						}
						else
						{
							go.text.text = go.text.text.Substring(0, go.text.text.Length - 1) + "...";
						}
					}
					
					go.textShadow.text = go.text.text;
					
					// Color green items ...
					if(go.action == MassiveGuiPanelItemAction.ToggleAutoEquipOnOrOff)
					{
						// These replacements match only untruncated text. A cut-off label keeps
						// its plain On or Off.
						go.text.text = go.text.text.Replace("Auto-equip better loot: On", "Auto-equip better loot: <color=#05cb00>On</color>");
						go.text.text = go.text.text.Replace("Auto-equip better loot: Off", "Auto-equip better loot: <color=#cb0000>Off</color>");
					}
					else if(go.action == MassiveGuiPanelItemAction.SetAntiAliasing)
					{
						if(PlayerPrefs.GetInt("AntiAliasingAmount") == go.antiAliasingAmount)
						{
							// The bullet marks the entry whose amount equals the stored
							// AntiAliasingAmount.
							go.text.text = "<color=#05cb00>•</color> " + go.antiAliasingAmount + "x Anti-aliasing";
						}
						else
						{
							go.text.text = go.antiAliasingAmount + "x Anti-aliasing";
						}

						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.UseKeyboard)
					{
						// Each input-device row gets a bullet when the hero's current input type
						// matches that row.
						if(massiveGui.hero.GetPlayerInputType() == LocalCoopSetupInputType.Keyboard)
						{
							go.text.text = "<color=#05cb00>•</color> Keyboard & Mouse";
						}
						else
						{
							go.text.text = "Keyboard & Mouse";
						}

						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.UseXboxGamepad)
					{
						if(massiveGui.hero.GetPlayerInputType() == LocalCoopSetupInputType.Xbox)
						{
							go.text.text = "<color=#05cb00>•</color> Xbox Gamepad";
						}
						else
						{
							go.text.text = "Xbox Gamepad";
						}

						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.UsePlayStationGamepad)
					{
						if(massiveGui.hero.GetPlayerInputType() == LocalCoopSetupInputType.PlayStation)
						{
							go.text.text = "<color=#05cb00>•</color> PlayStation Gamepad";
						}
						else
						{
							go.text.text = "PlayStation Gamepad";
						}

						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.AllowVibration)
					{
						int heroIndex = massiveGui.hero.ui.gameInfo.heroes.IndexOf(massiveGui.hero);
						string txt = "Allow Controller Vibration";
						// The vibration setting is stored per hero under a key built from the
						// hero's index in the heroes list; index 1 reads "Hero1_AllowVibration".
						if(PlayerPrefs.GetInt("Hero" + heroIndex + "_AllowVibration") == 1)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> " + txt;
						}
						else
						{
							go.text.text = txt;
						}
						
						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.InvertDPadXAxis)
					{
						if(massiveGui.hero.input.invertDPadXAxis)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> Invert D-Pad X Axis";
						}
						else
						{
							go.text.text = "Invert D-Pad X Axis";
						}
						
						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.InvertDPadYAxis)
					{
						if(massiveGui.hero.input.invertDPadYAxis)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> Invert D-Pad Y Axis";
						}
						else
						{
							go.text.text = "Invert D-Pad Y Axis";
						}
						
						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.InvertThumbstickXAxis)
					{
						if(massiveGui.hero.input.invertThumbstickXAxis)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> Invert Thumbstick X Axis";
						}
						else
						{
							go.text.text = "Invert Thumbstick X Axis";
						}
						
						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.InvertThumbstickYAxis)
					{
						if(massiveGui.hero.input.invertThumbstickYAxis)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> Invert Thumbstick Y Axis";
						}
						else
						{
							go.text.text = "Invert Thumbstick Y Axis";
						}
						
						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.ToggleXInput)
					{
						// A missing EnableXInput key reads 0, so the checkmark is left off.
						if(PlayerPrefs.GetInt("EnableXInput") == 1)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> Enable XInput";
						}
						else
						{
							go.text.text = "Enable XInput";
						}
					}
					else if(go.localAchievementIndex >= 0)
					{
						// The achievement is looked up by index. CreateItem sets
						// localAchievementIndex to -1, so rows that never get a valid index skip
						// this branch.
						LocalAchievement localAchievement = LocalAchievementManager.Get().achievements[go.localAchievementIndex];
						if(localAchievement.timeAchieved >= 1)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> " + localAchievement.title;
						}
						else
						{
							go.text.text = localAchievement.title;
						}

						go.textShadow.text = go.text.text;
					}
					else if(go.challenge.type != ChallengeType.None)
					{
						if(go.challenge.timeAchieved > 1)
						{
							// The challenge label always ends with the highest room reached in
							// square brackets; a later step colours that bracketed part white.
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> " + go.challenge.title + " [" + go.challenge.highestRoomReached + "]";
						}
						else
						{
							go.text.text = go.challenge.title + " [" + go.challenge.highestRoomReached + "]";
						}

						go.textShadow.text = go.text.text;
					}
					else if(go.useMobileScreenSize)
					{
						// The stored size is rounded before it is compared with the current screen
						// width and height, and before it is shown as "width × height".
						if(Mathf.RoundToInt(go.mobileScreenSize.x) == Screen.width && Mathf.RoundToInt(go.mobileScreenSize.y) == Screen.height)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> " + Mathf.RoundToInt(go.mobileScreenSize.x) + " × " + Mathf.RoundToInt(go.mobileScreenSize.y);
						}
						else
						{
							go.text.text = Mathf.RoundToInt(go.mobileScreenSize.x) + " × " + Mathf.RoundToInt(go.mobileScreenSize.y);
						}

						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.ToggleFpsCounter)
					{
						if(FpsManager.CounterIsEnabled)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> Show Framerate";
						}
						else
						{
							go.text.text = "Show Framerate";
						}
					}
					else if(go.action == MassiveGuiPanelItemAction.SetTargetFps_NegativeOne)
					{
						// A target frame rate of -1 is labelled Maximum.
						if(Application.targetFrameRate == -1)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> Target Framerate: Maximum";
						}
						else
						{
							go.text.text = "Target Framerate: Maximum";
						}
					}
					else if(go.action == MassiveGuiPanelItemAction.SetTargetFps_Thirty)
					{
						if(Application.targetFrameRate == 30)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> Target Framerate: 30 FPS";
						}
						else
						{
							go.text.text = "Target Framerate: 30 FPS";
						}
					}
					else if(go.action == MassiveGuiPanelItemAction.SetTargetFps_Sixty)
					{
						if(Application.targetFrameRate == 60)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> Target Framerate: 60 FPS";
						}
						else
						{
							go.text.text = "Target Framerate: 60 FPS";
						}
					}
					else if(go.action == MassiveGuiPanelItemAction.SetResolution)
					{
						// A resolution row is checked when both its width and its height equal the
						// current screen size.
						if(Screen.height == go.resolution.height && Screen.width == go.resolution.width)
						{
							go.text.text = "<color=#05cb00>" + Symbols.Checkmark + "</color> " + go.resolutionString;
						}
						else
						{
							go.text.text = go.resolutionString;
						}
					}
					else if(go.action == MassiveGuiPanelItemAction.ToggleScorchMarks)
					{
						// Scorch marks count as on unless the key exists and holds 0, so a missing
						// key shows On.
						if(PlayerPrefs.HasKey("AllowScorchMarks") && PlayerPrefs.GetInt("AllowScorchMarks") == 0)
						{
							go.text.text = "Scorch Marks: <color=#cb0000>Off</color>";
						}
						else
						{
							go.text.text = "Scorch Marks: <color=#05cb00>On</color>";
						}
						
						go.textShadow.text = go.text.text;
					}
					else if(go.action == MassiveGuiPanelItemAction.ToggleAllowBlood)
					{
						if(SettingsManager.Global.savedSettings.allowBlood)
						{
							go.text.text = "Blood: <color=#05cb00>Enabled</color>";
						}
						else
						{
							go.text.text = "Blood: <color=#cb0000>Disabled</color>";
						}
					}
					else if(go.action == MassiveGuiPanelItemAction.ChangeMobileMovementType)
					{
						// Only the Slider and Static types set a label; any other value leaves the
						// text from earlier in this pass.
						if(SettingsManager.Global.savedSettings.mobileMovementTouchType == MobileMovementTouchType.Slider)
						{
							go.text.text = "Movement Type: <color=#05cb00>Slider</color>";
						}
						else if(SettingsManager.Global.savedSettings.mobileMovementTouchType == MobileMovementTouchType.Static)
						{
							go.text.text = "Movement Type: <color=#05cb00>Static</color>";
						}
					}

					// Cut off text ...
					while(go.text.GetScreenRect().xMax > go.background.GetScreenRect().xMax - 7.0f && go.text.text.Length >= 5)
					{
						// Runs the cut-off again, because the marks and colour tags added above
						// can widen the text past the row edge.
						if(go.text.text.Substring(go.text.text.Length - 3) == "...")
						{
							go.text.text = go.text.text.Substring(0, go.text.text.Length - 4) + "...";
						}
						else
						{
							go.text.text = go.text.text.Substring(0, go.text.text.Length - 1) + "...";
						}
					}
					
					// Branches above that do not copy to the shadow rely on this copy.
					go.textShadow.text = go.text.text;

					// Change color of shadow to black ...
					go.textShadow.text = go.textShadow.text.Replace("<color=#05cb00>", "<color=#000000>");
					go.textShadow.text = go.textShadow.text.Replace("<color=#cb0000>", "<color=#000000>");
					go.textShadow.text = go.textShadow.text.Replace("<color=#ff00cc>", "<color=#000000>");
					
					if(go.textColor != null)
					{
						// Wraps the whole label in the item's own colour; inner colour tags keep
						// their own colours inside it.
						go.text.text = "<color=" + go.textColor + ">" + go.text.text + "</color>";
					}
					if(go.challenge.type != ChallengeType.None)
					{
						// True when the text holds at least one '['. Opening white at the first
						// bracket and closing it at the end colours the room number white.
						if(go.text.text.Split(new char[] { '[' }).Length - 1 >= 1)
						{
							go.text.text = go.text.text.Replace("[", "<color=#ffffff>[");
							go.text.text += "</color>";
						}
					}
					
					if(go.subtextString != null)
					{
						// The subtext is added after the cut-off, so it is never truncated; it
						// sits on its own line in smaller yellow text.
						go.text.text += "\n<size=12><color=#fcff00>" + go.subtextString + "</color></size>";
						go.textShadow.text += "\n<size=12>" + go.subtextString + "</size>";
					}

					// Removes the colour from any arrow in the shadow, so the arrow takes the
					// shadow's colour.
					go.textShadow.text = go.textShadow.text.Replace("<color=#00af08>▲</color>", "▲");
					go.textShadow.text = go.textShadow.text.Replace("<color=#b60000>▼</color>", "▼");
					
					//	Add an indicator to save whether we're more or less likely to want the item you're viewing, or better than the item you 
					//	currently have equipped, or the item you would replace ...
					if(go.correspondingGameObject != null)
					{
						bool equipped = false;
						InventoryItem invItem = go.correspondingGameObject.GetComponent<InventoryItem>();
						Weapon2 weapon = go.correspondingGameObject.GetComponent<Weapon2>();
						Shield shield = go.correspondingGameObject.GetComponent<Shield>();
						Hat hat = go.correspondingGameObject.GetComponent<Hat>();
						Outfit outfit = go.correspondingGameObject.GetComponent<Outfit>();
						EquipmentAttributes ea = go.correspondingGameObject.GetComponent<EquipmentAttributes>();
						
						// betterOrWorseValue picks the mark added after the label: 1 gives a green
						// up arrow, -1 a red down arrow and 2 an orange dash. 0 and -10 add no
						// mark.
						go.betterOrWorseValue = 0;
						int onlyEffectingOneAttribute = 0;

						if(invItem != null)
						{
							// An item that is already equipped gets no comparison and is tagged
							// [Equipped] below instead.
							if(massiveGui.hero.inventory.equippedItem == invItem)
							{
								equipped = true;
							}
							else if(weapon != null && weapon != massiveGui.hero.inventory.equippedItem)
							{
								EquipmentAttributes heroItemEa = null;
								// When equipping a weapon with the same tag as the held one, the
								// compare is made against the held weapon's attributes.
								if(go.action == MassiveGuiPanelItemAction.Equip && weapon.gameObject.tag == massiveGui.hero.inventory.equippedItem.gameObject.tag)
								{
									heroItemEa = ((InventoryItem)massiveGui.hero.inventory.equippedItem).gameObject.GetComponent<EquipmentAttributes>();
								}
								
								//	Because we actually allow the two-handed weapons (stuff like Spear and Halberd) to be dual-wielded, we need to change
								//	the lookup through your inventory for a better item if you already have one equipped.
								int weaponsWithSameNameInInventory = 0;
								// Otherwise the compare is made against the best same-tag
								// inventory item by the chosen comparison value. The count tracks
								// how many items tie for that best value. For example, two
								// same-tag items both scoring 12 leave the count at 2.
								if(heroItemEa == null)
								{
									foreach(InventoryItem iItem in massiveGui.hero.inventory.items)
									{
										if(iItem.gameObject.tag == weapon.gameObject.tag)
										{
											EquipmentAttributes comparableEquipmentAttribute = iItem.gameObject.GetComponent<EquipmentAttributes>();
											if(heroItemEa == null)
											{
												heroItemEa = comparableEquipmentAttribute;
												weaponsWithSameNameInInventory = 1;
											}
											else if(comparableEquipmentAttribute.GetValueOfChosenItemComparisonEquipmentAttributeType() > heroItemEa.GetValueOfChosenItemComparisonEquipmentAttributeType())
											{
												heroItemEa = comparableEquipmentAttribute;
												weaponsWithSameNameInInventory = 1;
											}
											else if(heroItemEa != null && comparableEquipmentAttribute.GetValueOfChosenItemComparisonEquipmentAttributeType() == heroItemEa.GetValueOfChosenItemComparisonEquipmentAttributeType())
											{
												weaponsWithSameNameInInventory++;
											}
										}
									}
								}

								if(heroItemEa != null)
								{
									go.betterOrWorseValue = HeroEquipmentText.GetBetterOrWorseIndicatorValue(go.betterOrWorseValue, heroItemEa, ea, ref onlyEffectingOneAttribute);
								}
								else
								{
									// No same-tag item to compare against, so the weapon counts as
									// an upgrade.
									go.betterOrWorseValue = 1;
								}

								if(go.action == MassiveGuiPanelItemAction.Equip && weapon.gameObject.tag != ((InventoryItem)massiveGui.hero.inventory.equippedItem).gameObject.tag)
								{
									// Equipping a weapon of another tag shows no arrow.
									go.betterOrWorseValue = -10;
								}

								int amtOnlyArrows = 1;
								// A neutral result against a best value shared by more than one
								// item turns into the dash.
								if(weaponsWithSameNameInInventory > amtOnlyArrows && go.betterOrWorseValue == 0)
								{
									go.betterOrWorseValue = 2;
								}
							}
						}
						else if(shield != null)
						{
							if(massiveGui.hero.shield == shield)
							{
								equipped = true;
							}
							else
							{
								// A shield, hat or outfit that compares as neutral also shows the
								// dash.
								go.betterOrWorseValue = HeroEquipmentText.GetBetterOrWorseIndicatorValue(go.betterOrWorseValue, massiveGui.hero.shield.GetComponent<EquipmentAttributes>(), ea, ref onlyEffectingOneAttribute);
								if(go.betterOrWorseValue == 0)
								{
									go.betterOrWorseValue = 2;
								}
							}
						}
						else if(hat != null)
						{
							if(massiveGui.hero.hat == hat)
							{
								equipped = true;
							}
							else if(massiveGui.hero.hat != null)
							{
								go.betterOrWorseValue = HeroEquipmentText.GetBetterOrWorseIndicatorValue(go.betterOrWorseValue, massiveGui.hero.hat.GetComponent(typeof(EquipmentAttributes)) as EquipmentAttributes, ea, ref onlyEffectingOneAttribute);
								if(go.betterOrWorseValue == 0)
								{
									go.betterOrWorseValue = 2;
								}
							}
							else if(massiveGui.hero.hat == null)
							{
								// A hat always counts as an upgrade when the hero wears none.
								go.betterOrWorseValue = 1;
							}
						}
						else if(outfit != null)
						{
							if(massiveGui.hero.outfit == outfit)
							{
								equipped = true;
							}
							else
							{
								go.betterOrWorseValue = HeroEquipmentText.GetBetterOrWorseIndicatorValue(go.betterOrWorseValue, massiveGui.hero.outfit.GetComponent(typeof(EquipmentAttributes)) as EquipmentAttributes, ea, ref onlyEffectingOneAttribute);
								if(go.betterOrWorseValue == 0)
								{
									go.betterOrWorseValue = 2;
								}
							}
						}

						// When selling, an up arrow is hidden. When buying, only the up arrow is
						// kept. In other actions the dash is hidden.
						if(go.action == MassiveGuiPanelItemAction.Sell)
						{
							if(go.betterOrWorseValue == 1)
							{
								go.betterOrWorseValue = -10;
							}
						}
						else if(go.action == MassiveGuiPanelItemAction.Purchase)
						{
							if(go.betterOrWorseValue == -1 || go.betterOrWorseValue == 0 || go.betterOrWorseValue == 2)
							{
								go.betterOrWorseValue = -10;
							}
						}
						else
						{
							if(go.betterOrWorseValue == 2)
							{
								go.betterOrWorseValue = -10;
							}
						}

						string sizeText;

						// Marks are drawn at size 14 in Windows and macOS players and editors, and
						// at 13 on other platforms.
						if(Application.platform == RuntimePlatform.WindowsPlayer || Application.platform == RuntimePlatform.WindowsEditor || Application.platform == RuntimePlatform.OSXPlayer || Application.platform == RuntimePlatform.OSXEditor)
						{
							sizeText = "14";
						}
						else
						{
							sizeText = "13";
						}
						
						if(go.betterOrWorseValue == 1)
						{
							go.text.text += " <size=" + sizeText + "><color=#00af08>▲</color></size>";
							go.textShadow.text += " <size=" + sizeText + ">▲</size>";
						}
						else if(go.betterOrWorseValue == -1)
						{
							go.text.text += " <size=" + sizeText + "><color=#b60000>▼</color></size>";
							go.textShadow.text += " <size=" + sizeText + ">▼</size>";
						}
						else if(go.betterOrWorseValue == 2)
						{
							go.text.text += " <size=" + sizeText + "><color=#e18400>–</color></size>";
							go.textShadow.text += " <size=" + sizeText + ">–</size>";
						}
						
						if(equipped)
						{
							// A space goes before the tag only when stars is above 0; CreateItem
							// sets stars from the item's rarity.
							if(go.stars > 0)
							{
								go.text.text += " ";
								go.textShadow.text += " ";
							}
							
							// The shadow gets the same tag without colour, so it stays the shadow
							// colour.
							go.text.text += "<size=12><color=" + massiveGui.equippedColor + ">[Equipped]</color></size>";
							go.textShadow.text += "<size=12>[Equipped]</size>";
						}
					}
					
					go.gameObject.SetActive(true);
				}
				else
				{
					go.gameObject.SetActive(false);
				}
			}
			
			// The page count comes from the last item's page, so the list must not be empty here.
			// A last page of 2 gives three dots.
			int totalPages = (massiveGui.currentCategory.items[massiveGui.currentCategory.items.Count - 1].page + 1);
			pageIndicator.text = string.Empty;
			if(totalPages > 1)
			{
				for(int i = 0; i < totalPages; i++)
				{
					if(i == selectedPage)
					{
						pageIndicator.text += "• ";
					}
					else
					{
						pageIndicator.text += "<color=#545454>•</color> ";
					}
				}
			}

		}
		else
		{
			pageIndicator.text = string.Empty;
		}
	}

	/// <summary>
	/// Builds one row from itemPrefab, which must carry a MassiveGuiPanelItem component. It parents
	/// the row to the category's transform and adds it to category.items. Screen placement comes
	/// later from UpdateItemPositions, which should run after rows are added.
	/// </summary>
	public MassiveGuiPanelItem CreateItem(string itemName, string itemNameColor, string detailText, GameObject correspondingObject, MassiveGuiCategory category, Hero cgoBelongsToHero = null)
	{
		Transform parent = category.transform;
		MassiveGuiPanelItem goright = ((GameObject)Object.Instantiate(itemPrefab)).GetComponent<MassiveGuiPanelItem>();
		goright.transform.parent = parent;
		Vector3 goRightVector = goright.transform.localPosition;
		// Only the local y is zeroed; the row's on-screen place is set through pixelInset, not
		// through the transform.
		goRightVector.y = 0;
		goright.transform.localPosition = goRightVector;

		goright.stars = 0;
		// -1 keeps the row out of the achievement branch of UpdateItemPositions.
		goright.localAchievementIndex = -1;

		MassiveGuiPanelItemVars itemVars = null;
		int pLeftItemRarity = 1;
		EquipmentAttributes comparableEquipmentAttribute = null;
		if(correspondingObject != null)
		{
			comparableEquipmentAttribute = correspondingObject.GetComponent<EquipmentAttributes>();
			if(comparableEquipmentAttribute != null)
			{
				// Rarity also becomes the star count, which decides the space before the
				// [Equipped] tag.
				pLeftItemRarity = comparableEquipmentAttribute.rarity;
				goright.stars = comparableEquipmentAttribute.rarity;
			}
		}

		int rarityBackgroundIndex = pLeftItemRarity - 1;
		// Caps the index at the last colour, so rarity 7 with 5 colours would give index 4.
		if(rarityBackgroundIndex > massiveGui.panelItemBackgroundRarityColors.Count - 1)
		{
			rarityBackgroundIndex = massiveGui.panelItemBackgroundRarityColors.Count - 1;
		}
		
		rarityBackgroundIndex = 0;

		// The colour is read at the index set to 0 just above, so each row takes the first colour
		// in the list.
		goright.background.color = massiveGui.panelItemBackgroundRarityColors[rarityBackgroundIndex];

		goright.correspondingGameObject = correspondingObject;
		goright.SetText(itemName, itemNameColor);
		goright.detailText = detailText;
		category.items.Add(goright);
		
		// The first row added to an empty category becomes its selected item. UpdateItemPositions
		// needs a selected item to show any page.
		if(category.items.Count == 1)
		{
			category.SetSelectedItem(goright);
		}
		
		if(correspondingObject != null)
		{
			itemVars = correspondingObject.GetComponent<MassiveGuiPanelItemVars>();
			if(itemVars != null)
			{
				// Activating the icon makes UpdateItemPositions move the text right to make room
				// for it.
				if(itemVars.iconTexture != null)
				{
					goright.icon.texture = itemVars.iconTexture;
					goright.icon.gameObject.SetActive(true);
				}
			}
		}

		return goright;
	}
}
