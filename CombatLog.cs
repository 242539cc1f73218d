/*
 * Keeps a capped list of timestamped combat events and draws them as a text column, a time column
 * and one icon per row. Callers add lines with AddEntry or AddEntryWithTextures, or rewrite the
 * newest line with EditLastEntry. Each of these redraws only while the log object is active, and
 * ShowCombatLog rebuilds everything when it opens. Static helpers turn creature, weapon and pickup
 * names into colored rich-text strings. The icon rows come from CombatLogController, which fills
 * iconGroups before the log is drawn.
 */
using UnityEngine;
using System.Collections.Generic;

public class CombatLog : MonoBehaviour {
	public GUIText thisGuiText;
	public Hero hero;
	public List<CombatLogEvent> events = new List<CombatLogEvent>();
	public GUITexture background;
	public int smallKeysObtained;
	/// <summary>
	/// Running coin total behind the newest merged pickup line; CoinTriggerHandler resets it
	/// whenever a new pickup line starts.
	/// </summary>
	public int coinsObtained;
	public GUIText times;
	/// <summary>
	/// While true, AddEntry stores nothing and returns null.
	/// </summary>
	public bool isLocked;
	public GameObject lastWeaponUsed; // the associated game object
	public GameObject lastGameObjectHit;
	public int weaponDamageDealt;
	public GameObject iconGroupPrefab;
	public List<CombatLogIconGroup> iconGroups = new List<CombatLogIconGroup>();
	public GameObject iconGroupContainer;

	public Texture acidCloudTrapTexture;
	public Texture acidCloudTexture;
	public Texture archerArrowTexture;
	public Texture archerTexture;
	public Texture archerTextureLeft;
	public Texture axeTexture;
	public Texture coinTexture;
	public Texture bloatTexture;
	public Texture conductorTexture;
	public Texture conductorTextureLeft;
	public Texture creatureFlameTexture;
	public Texture doorTexture;
	public Texture emeraldDaggerTexture;
	public Texture feelerTexture;
	public Texture fireMageTexture;
	public Texture fireMageTextureLeft;
	public Texture fireMageFlameBallTexture;
	public Texture flailKnightTexture;
	public Texture flamethrowerTexture;
	public Texture grenadeTexture;
	public Texture healthGlobeTexture;
	public Texture healthPotionTexture;
	public Texture heartTexture;
	public Texture heroTexture;
	public Texture heroTextureLeft;
	public Texture hydraTexture;
	public Texture iceWandTexture;
	public Texture jazzaTexture;
	public Texture katanaTexture;
	public Texture leaperTexture;
	public Texture leaperTextureLeft;
	public Texture lightningTexture;
	public Texture monsterExclaimTexture;
	public Texture mrBiggunsTexture;
	public Texture ogreTexture;
	public Texture pinwheelTexture;
	public Texture plusTexture;
	public Texture questGiverTexture;
	public Texture questGiverTextureLeft;
	public Texture rightArrowTexture;
	public Texture rocketLauncherTexture;
	public Texture shieldTexture;
	public Texture skullTexture;
	public Texture smallKeyTexture;
	public Texture soulTexture;
	public Texture spikedClubTexture;
	public Texture spikesTexture;
	public Texture stealthTexture;
	public Texture treasureChestTexture;
	public Texture vsyncTerminalTexture;
	public Texture wallTexture;
	public Texture waypointTexture;
	public Texture zaerieTexture;

	/// <summary>
	/// Passed as textureType to choose left-facing textures for creatures that have them; any other
	/// value picks the default texture.
	/// </summary>
	public static int TextureType_Left = 1;

	public static string WrapTextWithDamageReceivedColor(string t) { return "<color=#d80000>" + t + "</color>"; }

	/// <summary>
	/// Returns null for any name not listed in the switch.
	/// </summary>
	public Texture GetTextureFromString(string s, int textureType) {
		Texture texture = null;
		switch (s) {
			case "Hydra":
				texture = hydraTexture;
				break;
			case "Mr Bigguns":
				texture = mrBiggunsTexture;
				goto case "Archer";
			case "Archer":
				texture = (textureType == CombatLog.TextureType_Left ? archerTextureLeft : archerTexture);
				break;
			case "Bloat":
				texture = bloatTexture;
				break;
			case "Conductor":
				texture = (textureType == CombatLog.TextureType_Left ? conductorTextureLeft : conductorTexture);
				break;
			case "Feeler":
				texture = (textureType == CombatLog.TextureType_Left ? feelerTexture : feelerTexture);
				break;
			case "Flail Knight":
				texture = (textureType == CombatLog.TextureType_Left ? flailKnightTexture : flailKnightTexture);
				break;
			case "Fire Mage":
				texture = (textureType == CombatLog.TextureType_Left ? fireMageTextureLeft : fireMageTexture);
				break;
			case "Leaper":
				texture = (textureType == CombatLog.TextureType_Left ? leaperTextureLeft : leaperTexture);
				break;
			case "Ogre":
				texture = (textureType == CombatLog.TextureType_Left ? ogreTexture : ogreTexture);
				break;
			case "Zaerie":
				texture = (textureType == CombatLog.TextureType_Left ? zaerieTexture : zaerieTexture);
				break;
		}
		return texture;
	}

	/// <summary>
	/// Maps display names to each class's fontColor; any unlisted name falls back to white,
	/// #ffffff.
	/// </summary>
	public static string GetHexColorFromString(string s) {
		string hex = string.Empty;
		switch (s) { // pickups
			case "Health Globe":   hex = HealthGlobe.fontColor;   break;
			case "Health Potion":  hex = HealthPotion.fontColor;  break;
			case "Anti-stun Potion": hex = AntiStunPotion.fontColor; break;
			// monsters
			case "Hydra":          hex = Hydra.fontColor;          break;
			case "Mr Bigguns":     hex = RhinoCatBoss.fontColor;   break;
			case "Archer":         hex = Archer.fontColor;         break;
			case "Bloat":          hex = Bloat.fontColor;          break;
			case "Conductor":      hex = Conductor.fontColor;      break;
			case "Feeler":         hex = Feeler.fontColor;         break;
			case "Fire Mage":      hex = FireMage.fontColor;       break;
			case "Flail Knight":   hex = FlailKnight.fontColor;    break;
			case "Leaper":         hex = Leaper.fontColor;         break;
			case "Ogre":           hex = Ogre.fontColor;           break;
			case "Zaerie":         hex = Zaerie.fontColor;         break;
			// weapons
			case "Axe":            hex = Axe.fontColor;            break;
			case "Emerald Dagger": hex = EmeraldDagger.fontColor;  break;
			case "Flamethrower":   hex = Flamethrower.fontColor;   break;
			case "Grenades":       hex = BaseballGrenade.fontColor;break;
			case "Ice Wand":       hex = IceWand.fontColor;        break;
			case "Katana":         hex = Katana.fontColor;         break;
			case "Rocket Launcher":hex = RocketLauncher.fontColor; break;
			case "Spiked Club":    hex = SpikedClub.fontColor;     break;
			// characters
			case "Lady Tallowmere":hex = QuestGiver.fontColor;     break;
			case "Versionia":      hex = Versionia.fontColor;      break;
			// misc
			case "Spike Trap":     hex = Spikes.fontColor;         break;
			default:               hex = "#ffffff"; break;
		}
		return hex;
	}

	/// <summary>
	/// Wraps the name in a rich-text color tag using the color looked up for that same name.
	/// </summary>
	public static string FormatStringWithColorTag(string s) {
		string hex = GetHexColorFromString(s);
		if (hex.Length > 0) {
			return "<color=" + hex + ">" + s + "</color>";
		}
		return s;
	}

	/// <summary>
	/// Both accessors need at least one event; on an empty list the index is -1 and List throws
	/// ArgumentOutOfRangeException.
	/// </summary>
	public string GetLastEntry() { return events[events.Count - 1].description; }
	public CombatLogEvent GetLastEvent() { return events[events.Count - 1]; }

	/// <summary>
	/// Runs after each single add, so removing the one oldest entry keeps the list at 50 or fewer,
	/// one per icon group CombatLogController creates.
	/// </summary>
	public void TruncateEntries() {
		if (events.Count > 50) {
			events.RemoveAt(0);
		}
	}

	public CombatLogEvent AddEntry(string description) {
		if (!isLocked) {
			CombatLogEvent combatLogEvent = new CombatLogEvent();
			combatLogEvent.description = description;
			// The saved-game offset keeps timestamps counting on from earlier play instead of
			// restarting at zero each level.
			combatLogEvent.time = Time.timeSinceLevelLoad;
			if (hero != null) {
				combatLogEvent.time += hero.timeElapsedFromPreviousSavedGame;
			}
			events.Add(combatLogEvent);

			TruncateEntries();

			// Redraws only while the log is visible; entries added while hidden appear when
			// ShowCombatLog rebuilds the text.
			if (gameObject != null && gameObject.activeSelf) {
				UpdateGUIText();
			}
			return combatLogEvent;
		} else {
			return null;
		}
	}

	/// <summary>
	/// Builds on AddEntry, so a locked log returns null and stores no texture. On success the event
	/// keeps texture1 as its row icon, and its other two texture slots are cleared.
	/// </summary>
	public CombatLogEvent AddEntryWithTextures(string description, Texture texture1, Texture texture2 = null, Texture texture3 = null) {
		CombatLogEvent combatLogEvent = AddEntry(description);
		if (combatLogEvent != null) {
			combatLogEvent.texture1 = texture1;
			combatLogEvent.texture2 = null;
			combatLogEvent.texture3 = null;
		}

		if (gameObject != null && gameObject.activeSelf) {
			UpdateGUIText();
		}
		return combatLogEvent;
	}

	/// <summary>
	/// Used to merge repeated pickups into one line. It rewrites the newest event's text and moves
	/// its timestamp to the current level time.
	/// </summary>
	public void EditLastEntry(string newDescription) {
		CombatLogEvent combatLogEvent = GetLastEvent();
		combatLogEvent.description = newDescription;
		combatLogEvent.time = Time.timeSinceLevelLoad;

		if (gameObject.activeSelf) {
			UpdateGUIText();
		}
	}

	public void ShowCombatLog() {
		hero.ui.cornerGUIs.SetActive(false);
		
		Rect pixelInset = background.pixelInset;
		// Sizes the background to the current screen on every show, so it still covers the screen
		// after a resolution change.
		pixelInset.height = Screen.height;
		pixelInset.width = Screen.width;
		background.pixelInset = pixelInset;

		// Rebuilds the text before activating, because AddEntry skipped the redraw while the log
		// was hidden.
		UpdateGUIText();
		gameObject.SetActive(true);
	}
	
	public void HideCombatLog() {
		hero.ui.cornerGUIs.SetActive(true);
		gameObject.SetActive(false);
	}
	
	/// <summary>
	/// Rebuilds both columns from scratch, one description line and one time line per event, oldest
	/// first, each preceded by a newline.
	/// </summary>
	public void UpdateGUIText() {
		thisGuiText.text = string.Empty;
		times.text = string.Empty;
		// Icon groups are indexed in reverse. With 3 events, the oldest uses group 2 and the
		// newest uses group 0, which CombatLogController places lowest, at y 21.
		int i = events.Count - 1;
		foreach (CombatLogEvent c in events) {
			thisGuiText.text += "\n" + c.description;

			if (c.description.Length > 0) { // if this is not a "blank" event (that is, after adding an action break)
				HoursMinsSecs hms = HoursMinsSecs.CreateFromFloat(c.time);

				// Each part is zero-padded to two digits, so 1 h 2 min 5 s reads 01:02:05; values
				// of two or more digits are left unchanged.
				string hourString = hms.hours.ToString();
				if (hourString.Length == 1) { hourString = "0" + hourString; }

				string minString = hms.mins.ToString();
				if (minString.Length == 1) { minString = "0" + minString; }

				string secString = hms.secs.ToString();
				if (secString.Length == 1) { secString = "0" + secString; }

				times.text += "\n" + hourString + ":" + minString + ":" + secString;
			} else {
				// A blank event still adds an empty time line, so the two columns stay aligned row
				// for row.
				times.text += "\n";
			}

			CombatLogIconGroup combatLogIconGroup = iconGroups[i];

			// texture 1
			if (c.texture1 != null) {
				combatLogIconGroup.icon1.texture = c.texture1;
				if (!combatLogIconGroup.icon1.gameObject.activeSelf) { combatLogIconGroup.icon1.gameObject.SetActive(true); }
			} else {
				if (combatLogIconGroup.icon1.gameObject.activeSelf) { combatLogIconGroup.icon1.gameObject.SetActive(false); }
			}

			i--;
		}
	}
}
