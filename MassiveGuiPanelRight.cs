/*
 * Fills the right-hand details panel of the massive GUI with text for the item selected in the
 * current category. UpdateDetails first anchors the GUIText near the top-left of the background.
 * It then builds the text in layers: the item's own detail text, a per-item variant (settings
 * bars, stat or trait tables), then achievement and challenge text, which overwrite what came
 * before. An icon, if any, and the final line spacing nudge the text's offset. Two-column tables
 * stay on the GUIText pair and hide the canvas text; everything else is copied into a UI Text on
 * the canvas, and the GUIText is disabled.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Linq;
using UnityEngine.UI;

[System.Serializable]
public class MassiveGuiPanelRight : MassiveGuiPanel {

	/// <summary>
	/// Label column, and for single-column items the text that gets copied onto the canvas.
	/// </summary>
	public GUIText text;
	/// <summary>
	/// Value column, shown only for the stats and traits tables and positioned relative to text.
	/// </summary>
	public GUIText text2;
	public GUITexture picture;
	public Hero hero;
	/// <summary>
	/// Holds the UI Text that displays the details whenever the two-column layout is not in use.
	/// </summary>
	public RectTransform canvasTextRectTransform;
	public UnityEngine.UI.Image canvasImage;

	/// <summary>
	/// Hides the canvas text along with the panel, since it lives on a separate object; the checks
	/// skip this when the reference is missing.
	/// </summary>
	public void OnDisable()
	{
		if( canvasTextRectTransform != null && canvasTextRectTransform.gameObject != null ){
			canvasTextRectTransform.gameObject.SetActive( false );
		}
	}

	public void OnEnable(){
		canvasTextRectTransform.gameObject.SetActive( true );
	}

	/// <summary>
	/// Call again whenever the selection or hero changes; text's offset is recomputed from the
	/// background on every call.
	/// </summary>
	public void UpdateDetails( Hero newHero )
	{
		hero = newHero;

		Vector2 offset = text.pixelOffset;
		// Puts the top-left of the text 20 px in from the background's left edge and 20 px below
		// its top, since GUI pixel y grows upward.
		offset.x = background.pixelInset.x + 20;
		offset.y = background.pixelInset.y + background.pixelInset.height - 20;
		text.pixelOffset = offset;

		// The icon is hidden by default and is only shown again below when the item has an icon
		// texture.
		picture.gameObject.SetActive( false );

		if( massiveGui.currentCategory.selectedItem != null ){
			text.text = massiveGui.currentCategory.selectedItem.detailText;
			// Default spacing; the offset correction further down depends on the final lineSpacing
			// value.
			text.lineSpacing = 1f;
			text2.gameObject.SetActive( false );

			// Shared loop counter for the bar-drawing branches.
			int i = 0;
			// Settings items rewrite the whole text from the stored preference instead of using
			// detailText.
			if( massiveGui.currentCategory.selectedItem == massiveGui.upDownNavigatesWeaponWheelPanelItem ){
				text.text = "When pressing Up or Down to quickly switch items, use the ";
				if( PlayerPrefs.GetInt( "UpDownNavigatesWeaponWheel" ) == 1 ){
					text.text += "<color=#00deff>Weapon Wheel's item order</color>.";
				} else {
					text.text += "<color=#00deff>default inventory's item order</color>.";
				}

			} else if( massiveGui.currentCategory.selectedItem == massiveGui.autoSelectControllerInputPanelItem ){
				text.text = "During a singleplayer game, automatically select which input device type to use: ";
				if( AutomaticDeviceSelectionManager.Global.SettingValue == 1 ){
					text.text += "<color=#05cb00>On</color>";
				} else {
					text.text += "<color=#cb0000>Off</color>";
				}

			} else if( massiveGui.currentCategory.selectedItem == massiveGui.aboutPanelItem ){
				text.lineSpacing = 1.6f;

			} else if( massiveGui.currentCategory.selectedItem == massiveGui.decalLimitPanelItem ){
				// Draws a ten-square bar: filled squares up to the notch count, the rest drawn
				// black. With 4 notches the bar shows four filled and six black squares, and the
				// limit reads 200 (50 per notch).
				int notches = PlayerPrefs.GetInt( "DecalLimitNotches" );
				text.text += "\n\n - [ ";
				for( i = 0; i < 10; i++ ){
					if( i < notches ){
						text.text += "■";
					} else {
						text.text += "<color=#000000>■</color>";
					}
				}
				text.text += " ] +";
				text.text += "\n\u00A0\nMax visible Decals & Body Parts: <color=#00deff>" + notches * 50 + "</color>\n\u00A0\nDecals & Body Parts consist of blood splats, scorch marks, and the remains of your enemies.\n\u00A0\nIf your framerate is stuttering, try lowering the limit.";

			} else if( massiveGui.currentCategory.selectedItem == massiveGui.musicPanelItem ){
				// Same ten-square bar, filled up to the current music level.
				text.text += "\n\n - [ ";
				for( i = 0; i < 10; i++ ){
					if( i < massiveGui.hero.ui.vm.musicLevel ){
						text.text += "■";
					} else {
						text.text += "<color=#000000>■</color>";
					}
				}
				text.text += " ] +";

			} else if( massiveGui.currentCategory.selectedItem == massiveGui.soundEffectsPanelItem ){
				text.text += "\n\n - [ ";
				for( i = 0; i < 10; i++ ){
					if( i < massiveGui.hero.ui.vm.sfxLevel ){
						text.text += "■";
					} else {
						text.text += "<color=#000000>■</color>";
					}
				}
				text.text += " ] +";

			} else if( massiveGui.currentCategory.selectedItem == massiveGui.statsPanelItem ){
				// Labels and values are collected in parallel lists and written to text and text2,
				// so each value lands on the same line as its label.
				List<string> keys = new List<string>();
				List<string> values = new List<string>();

				text.text += "\n";
				text2.text = "\n";

				keys.Add( "Attacks blocked" );
				values.Add( NumberHelper.NumberFormat( hero.stats.shieldBlocks ) );

				keys.Add( "Attacks performed" );
				values.Add( NumberHelper.NumberFormat( hero.stats.attacksPerformed ) );

				keys.Add( "Chests opened" );
				values.Add( NumberHelper.NumberFormat( hero.stats.treasureChestsOpened ) );

				keys.Add( "Coins earned" );
				values.Add( NumberHelper.NumberFormat( hero.stats.coinsEarned ) );

				keys.Add( "Coins spent" );
				values.Add( NumberHelper.NumberFormat( hero.stats.coinsSpent ) );

				keys.Add( "Damage dealt" );
				values.Add( NumberHelper.NumberFormat( hero.stats.damageDealt ) );

				keys.Add( "Damage received" );
				values.Add( NumberHelper.NumberFormat( hero.stats.damageTaken ) );

				keys.Add( "Enemies slain" );
				values.Add( NumberHelper.NumberFormat( hero.stats.enemiesSlain ) );

				keys.Add( "Jumps performed" );
				values.Add( NumberHelper.NumberFormat( hero.stats.jumps ) );

				// Five more rows appear only when the screen is taller than 600 px.
				if( Screen.height > 600 ){
					keys.Add( "Health recovered" );
					values.Add( NumberHelper.NumberFormat( hero.stats.healthRecovered ) );

					keys.Add( "Items from chests" );
					values.Add( NumberHelper.NumberFormat( hero.stats.itemsGainedFromChests ) );

					keys.Add( "Items purchased" );
					values.Add( NumberHelper.NumberFormat( hero.stats.itemsPurchased ) );

					keys.Add( "Items sold" );
					values.Add( NumberHelper.NumberFormat( hero.stats.itemsSold ) );

					keys.Add( "Souls acquired" );
					values.Add( NumberHelper.NumberFormat( hero.stats.soulsEarned ) );
				}

				// An empty key writes a bare newline, matching the empty value in text2, so a
				// spacer row keeps both columns aligned.
				foreach( string _string in keys ){
					if( _string.Length > 0 ){
						text.text += "\n    " + _string + ":";
					} else {
						text.text += "\n";
					}
				}
				foreach( string _string in values ){
					text2.text += "\n" + _string;
				}

				text.lineSpacing = 1.25f;
				text2.lineSpacing = 1.25f;
				// text2 starts at text's offset and is moved 190 px right, giving a fixed column
				// for the numbers.
				text2.pixelOffset = text.pixelOffset;
				Vector2 text2PixelOffset = text2.pixelOffset;
				text2PixelOffset.x += 190;
				text2.pixelOffset = text2PixelOffset;
				text2.gameObject.SetActive( true );

			} else if( massiveGui.currentCategory.selectedItem == massiveGui.traitsPanelItem ){
				List<string> keys = new List<string>();
				List<string> values = new List<string>();

				text.text += "\n";
				// The value column starts with two newlines here, against one for the stats table.
				text2.text = "\n\n";

				keys.Add( "Max health" );
				values.Add( "" + hero.maxHealth );

				keys.Add( "Base damage" );
				// Each trait shown is the base value plus the matching gear bonus, so base damage
				// 5 with +3 from gear reads "+8".
				values.Add( "+" + (hero.baseDamage + hero.passives.gear_baseDamage) );

				keys.Add( "Coin find" );
				values.Add( "+" + (hero.passives.extraCoins + hero.passives.gear_extraCoins) );

				keys.Add( "Crit chance" );
				values.Add( "+" + (hero.passives.critChance + hero.passives.gear_critChance) + "%" );

				keys.Add( "Health find" );
				values.Add( "+" + (hero.passives.extraHealthDropChance + hero.passives.gear_extraHealthDropChance) + "%" );

				keys.Add( "Health regen" );
				values.Add( "+" + (hero.passives.healthRegen + hero.passives.gear_healthRegen) );

				keys.Add( "Stun durations" );
				values.Add( "-" + (hero.passives.reducedStunDuration + hero.passives.gear_reducedStunDuration) + "%" );

				keys.Add( "Health on kill" );
				values.Add( "+" + (hero.passives.healthOnKill + hero.passives.gear_healthOnKill) );

				if( Screen.height > 600 ){
					// The empty key/value pair is a spacer row between the traits and the
					// resistances.
					keys.Add( "" );
					values.Add( "" );

					keys.Add( "Physical resist" );
					// Every resistance adds the general resistAll bonus, from both passives and
					// gear, to its specific value.
					values.Add( "" + (hero.passives.physicalResistance + hero.passives.resistAll + hero.passives.gear_physicalResistance + hero.passives.gear_resistAll) );

					keys.Add( "Acid resist" );
					values.Add( "" + (hero.passives.acidResistance + hero.passives.resistAll + hero.passives.gear_acidResistance + hero.passives.gear_resistAll) );

					keys.Add( "Fire resist" );
					values.Add( "" + (hero.passives.fireResistance + hero.passives.resistAll + hero.passives.gear_fireResistance + hero.passives.gear_resistAll) );

					keys.Add( "Lightning resist" );
					values.Add( "" + (hero.passives.lightningResistance + hero.passives.resistAll + hero.passives.gear_lightningResistance + hero.passives.gear_resistAll) );
				}

				foreach( string _string in keys ){
					if( _string.Length > 0 ){
						text.text += "\n    " + _string + ":";
					} else {
						text.text += "\n";
					}
				}
				foreach( string _string in values ){
					text2.text += "\n" + _string;
				}

				text.lineSpacing = 1.25f;
				text2.lineSpacing = 1.25f;
				text2.pixelOffset = text.pixelOffset;
				Vector2 text2PixelOffset = text2.pixelOffset;
				text2PixelOffset.x += 165;
				text2.pixelOffset = text2PixelOffset;
				text2.gameObject.SetActive( true );

			} else {
				// Values of 0.5 or less are treated as unset and keep the default spacing of 1.
				if( massiveGui.currentCategory.selectedItem.descriptionLineSpacing > 0.5f ){
					text.lineSpacing = massiveGui.currentCategory.selectedItem.descriptionLineSpacing;
					text2.lineSpacing = massiveGui.currentCategory.selectedItem.descriptionLineSpacing;
				}
			}

			LocalAchievement localAchievement = null;

			// A negative index means the item has no achievement.
			if( massiveGui.currentCategory.selectedItem.localAchievementIndex >= 0 ){
				localAchievement = LocalAchievementManager.Get().achievements[massiveGui.currentCategory.selectedItem.localAchievementIndex];

				System.DateTime dateTime = LocalAchievementManager.GetDateTimeFromUnixTimestamp( localAchievement.timeAchieved );
				// Achievement text replaces everything built above. A timeAchieved below 1 reads
				// as not yet earned; otherwise the Unix time is shown as day, full month name and
				// year in upper case.
				string newText = string.Format("<size=20>{0}</size>\n\n<size=12>{1}</size>\n\n<size=16><color=#e3e3e3>{2}</color></size>",
					localAchievement.title,
					localAchievement.timeAchieved < 1 ? "<color=#a47400>NOT YET EARNED</color>" : "<color=#0094b4>EARNED ON " + dateTime.ToString("dd MMMM yyyy").ToUpper() + "</color>",
					localAchievement.description
				);

				text.text = newText;

				canvasImage.sprite = localAchievement.sprite;

				// The image is only toggled when its state differs: it stays shown while
				// achievement items are selected and is hidden for others.
				if( canvasImage.gameObject.activeSelf == false ){
					canvasImage.gameObject.SetActive( true );
				}
			} else if( canvasImage.gameObject.activeSelf == true ){
				canvasImage.gameObject.SetActive( false );
			}

			Challenge challenge = massiveGui.currentCategory.selectedItem.challenge;

			// Challenge text is assigned after the achievement text, so it wins if an item has
			// both.
			if( challenge.type != ChallengeType.None ){
				System.DateTime dateTime = LocalAchievementManager.GetDateTimeFromUnixTimestamp( challenge.timeAchieved );
				// The leaderboard sentence is added only when an object tagged IS_STEAM or IS_IOS
				// exists in the scene.
				string leaderboardDisclaimer = GameObject.FindWithTag("IS_STEAM") != null || GameObject.FindWithTag("IS_IOS") != null ? " Leaderboard submissions will be restricted to the specific leaderboard for this " + StringManager.Challenge + "." : string.Empty;
				string stringToAppend = "<size=15><color=#7c7570>Selecting this " + StringManager.Challenge + " will begin a new game. Achievements will not be earned during a " + StringManager.Challenge + " run." + leaderboardDisclaimer + "</color></size>";

				string newText = string.Format("{0}\n\n{1}\n\n{2}\n\n{3}\n\n{4}",
					"<size=28><color=" + challenge.titleHexColor + ">" + challenge.title + "</color></size>",
					"<size=14>HIGHEST ROOM REACHED: <color=" + challenge.titleHexColor + ">" + challenge.highestRoomReached + "</color></size>",
					"<size=12>" + (challenge.timeAchieved < 1 ? "<color=#a47400>NOT YET COMPLETED</color>" : "<color=#0094b4>COMPLETED ON " + dateTime.ToString("dd MMMM yyyy").ToUpper() + "</color>") + "</size>",
					challenge.description,
					stringToAppend
				);

				text.text = newText;
			}

			GameObject goInfoButton = massiveGui.currentCategory.selectedItem.correspondingGameObject;

			MassiveGuiPanelItemVars infoButton = null;

			if( goInfoButton != null ){
				infoButton = goInfoButton.GetComponent<MassiveGuiPanelItemVars>();
			}

			// With an icon, the picture sits 8 px (20 − 12) from the background's left edge, with
			// its top at the text's offset. The text then shifts right by the icon width minus 10
			// px and down 5 px.
			if( infoButton != null && infoButton.iconTexture != null ){
				picture.texture = infoButton.iconTexture;
				picture.gameObject.SetActive( true );

				if( picture.texture != null ){
					Rect r = picture.pixelInset;

					r.x = massiveGui.rightPanel.background.pixelInset.x + 20 - 12;
					r.y = text.pixelOffset.y - picture.pixelInset.height;

					picture.pixelInset = r;

					Vector2 offset2 = text.pixelOffset;
					offset2.x += picture.pixelInset.width + 2 - 12;
					offset2.y -= 5;
					text.pixelOffset = offset2;
				}
			}

			// These checks match only values equal to these exact literals. Each spacing lifts
			// both columns by its own amount: 5, 7 or 12 px.
			if( text.lineSpacing == 1.25f ){
				Vector2 offset2 = text.pixelOffset;
				offset2.y += 5;
				text.pixelOffset = offset2;

				Vector2 text2Offset = text2.pixelOffset;
				text2Offset.y += 5;
				text2.pixelOffset = text2Offset;
			} else if( text.lineSpacing == 1.4f ){
				Vector2 offset2 = text.pixelOffset;
				offset2.y += 7;
				text.pixelOffset = offset2;

				Vector2 text2Offset = text2.pixelOffset;
				text2Offset.y += 7;
				text2.pixelOffset = text2Offset;
			} else if( text.lineSpacing == 1.6f ){
				Vector2 offset2 = text.pixelOffset;
				offset2.y += 12;
				text.pixelOffset = offset2;

				Vector2 text2Offset = text2.pixelOffset;
				text2Offset.y += 12;
				text2.pixelOffset = text2Offset;
			}

			// Re-enables the GUIText, which the canvas branch below disables each time it shows
			// single-column text.
			if( text.enabled == false ){
				text.enabled = true;
			}

			// text2 is active only when a stats or traits table is being shown.
			if( text2.gameObject.activeSelf == true ){
				//shut off the canvas rect transform when showing the two-column GUIText layout
				if( canvasTextRectTransform.gameObject.activeSelf == true ){
					canvasTextRectTransform.gameObject.SetActive( false );
				}

			} else {
				// The canvas text is aligned to the GUIText's screen rect: its left edge at the
				// text's x, and its y 14 px above the background's bottom.
				Rect backgroundScreenRect = background.GetScreenRect();
				Rect screenRect = text.GetScreenRect();

				Vector2 pos = canvasTextRectTransform.anchoredPosition;
				pos.x = screenRect.min.x;
				pos.y = backgroundScreenRect.min.y + 14;
				canvasTextRectTransform.anchoredPosition = pos;

				// Width is the background width minus the text's inset from the background's left
				// edge and an 18 px margin; height is the background height minus 36. For example,
				// a 400 px background with text 28 px in gives a width of 354.
				int textOffset = (int) (screenRect.min.x - backgroundScreenRect.min.x);

				Vector2 sizeDelta = canvasTextRectTransform.sizeDelta;
				sizeDelta.x = backgroundScreenRect.width - textOffset - 18;
				sizeDelta.y = backgroundScreenRect.height - 36;
				canvasTextRectTransform.sizeDelta = sizeDelta;

				UnityEngine.UI.Text uiText = (UnityEngine.UI.Text) canvasTextRectTransform.GetComponent( typeof( UnityEngine.UI.Text ) );
				uiText.text = (string) text.text;
				uiText.lineSpacing = text.lineSpacing;

				// Achievement items move the canvas text 107 px right and make it 100 px narrower,
				// leaving room for the achievement image.
				if( localAchievement != null ){
					Vector2 achievementPos = canvasTextRectTransform.anchoredPosition;
					achievementPos.x += 107;
					canvasTextRectTransform.anchoredPosition = achievementPos;

					Vector2 achievemenSizeDelta = canvasTextRectTransform.sizeDelta;
					achievemenSizeDelta.x -= 100;
					canvasTextRectTransform.sizeDelta = achievemenSizeDelta;
				}

				//the canvas text is shown instead of the GUIText
				text.enabled = false;

				if( canvasTextRectTransform.gameObject.activeSelf == false ){
					// Before activation, the text is parked at y −9000 so it is not drawn at an
					// old position; a later UpdateDetails call places it.
					Vector2 posAntiFlicker = canvasTextRectTransform.anchoredPosition;
					posAntiFlicker.y = -9000;
					canvasTextRectTransform.anchoredPosition = posAntiFlicker;

					canvasTextRectTransform.gameObject.SetActive( true );
				}
			}

		} else {
			// For an empty category, the message is copied to the canvas text, but no visibility
			// is changed here.
			text.text = "This category is empty.";


			UnityEngine.UI.Text uiText = (UnityEngine.UI.Text) canvasTextRectTransform.GetComponent( typeof( UnityEngine.UI.Text ) );
			uiText.text = (string) text.text;
			uiText.lineSpacing = text.lineSpacing;
		}
	}
}
