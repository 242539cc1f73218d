/*
 * Turns a list of player-selectable punishments into toggleable entries in a GUI category, and
 * mirrors their on/off state into a serializable Punishments object that other code queries. Init
 * builds one panel item per punishment and restores saved state from PlayerPrefs through
 * TogglePunishment. Only after that does it set areEnabled. TogglePunishment copies a punishment's
 * isEnabled into its matching flag, writes it back to PlayerPrefs and recounts activeCount over
 * the Punisher's whole list. UpdateConversation, UpdatePunishmentItems and UpdateBreadcrumb then
 * reshape the dialogue, the item actions and the category title from that shared state.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Punisher : MonoBehaviour {
	public Hero hero;
	public MassiveGuiCategory punishmentsCat;
	public List<Punishment> punishments = new List<Punishment>();
	/// <summary>
	/// TogglePunishment counts over this object's punisher.punishments, so that reference has to
	/// lead back to a list holding these same punishments.
	/// </summary>
	public Punishments finalPunishments;
	public string deactivatedColor;
	public Texture massiveGuiIconTexture;
	public Conversation conversation;
	
	/// <summary>
	/// Rewrites the dialogue from activeCount. With any punishment active it sets two lines. With
	/// none it sets three lines ending in a hint to come back after dying, and clears the
	/// conversation's ending. Sentences 0 and 1 are written in place, so the conversation must
	/// already hold at least two.
	/// </summary>
	public void UpdateConversation() {
		if (finalPunishments.activeCount>0) {
			conversation.sentences[0].words = "My punishments are yours for the keeping!";
			conversation.sentences[0].vocalPlays = 6;
			conversation.sentences[1].words = "You must die if you want to change them.";
			conversation.sentences[1].vocalPlays = 8;
		}
		else {
			conversation.sentences[0].words = "You ran off without any punishments?";
			conversation.sentences[0].vocalPlays = 6;
			conversation.sentences[1].words = "You disappoint me, mortal.";
			conversation.sentences[1].vocalPlays = 4;
			if (conversation.sentences.Count==2) {
				conversation.sentences.Add(new ConversationSentence());
			}
			// Copies the talking point from sentence 0 of hero.ui.punisher's conversation, so the
			// appended third line is spoken from the same point.
			conversation.sentences[2].talkingPoint = hero.ui.punisher.conversation.sentences[0].talkingPoint;
			conversation.sentences[2].words = "If you change your mind, see me after your next death.";
			conversation.sentences[2].vocalPlays = 10;
			conversation.ending = null;
		}
	}

	/// <summary>
	/// Builds the category, then one item per punishment in list order. The list must be non-empty,
	/// because items[0] is selected after the loop.
	/// </summary>
	public void Init(Hero newHero) {
		hero = newHero;
		punishmentsCat = hero.ui.massiveGui.CreateCategory("Punishments", "The Punisher") as MassiveGuiCategory;
		punishmentsCat.gameObject.name = "Punishments_Cat";
		punishmentsCat.iconTexture = massiveGuiIconTexture;
		punishmentsCat.titleTextXOffset = 44;
		punishmentsCat.titleIconXOffset = -4;
		// While loading, TogglePunishment still writes each value with PlayerPrefs.SetInt but
		// skips SavePlayerPrefs, so there is no separate save per restored punishment. The flag is
		// cleared again after the loop.
		finalPunishments.dontSavePrefs = true;
		foreach (Punishment punishment in punishments) {
			// Only a stored value of exactly 1 turns a punishment on. A missing key or a 0 leaves
			// isEnabled as serialized and does not call TogglePunishment.
			if (PlayerPrefs.HasKey(punishment.prefName) && (PlayerPrefs.GetInt(punishment.prefName)==1)) {
				punishment.isEnabled = true;
				finalPunishments.TogglePunishment(punishment);
			}
			string color = punishment.isEnabled ? "#ffffff" : deactivatedColor;
			string f = punishment.isEnabled ? "<color=#05cb00>" + Symbols.Checkmark + "</color> " : string.Empty;
			MassiveGuiPanelItem item = hero.ui.massiveGui.leftPanel.CreateItem(f + punishment.description, color, punishment.description+".", null, punishmentsCat) as MassiveGuiPanelItem;
			item.action = MassiveGuiPanelItemAction.TogglePunishment;
			item.actionText = punishment.isEnabled ? "Deactivate" : "Activate";
			item.mobileActionText = item.actionText;
			item.punishment = punishment;
		}
		finalPunishments.dontSavePrefs = false;
		punishmentsCat.SetSelectedItem(punishmentsCat.items[0]);
		UpdateBreadcrumb();
		finalPunishments.areEnabled = true;
	}

	/// <summary>
	/// Toggling stays available only while at most one room exists and the run was not loaded from
	/// a save; otherwise every item loses its action and its texts are blanked. For example, a
	/// fresh run with roomsCreated.Count 1 keeps the Activate/Deactivate labels, while a second
	/// room or any loaded save locks them.
	/// </summary>
	public void UpdatePunishmentItems() {
		foreach (MassiveGuiPanelItem item in punishmentsCat.items) {
			if ((hero.levelCreator.roomsCreated.Count <= 1) && !hero.wasLoadedFromSave) {
				// Allow toggling punishments
				item.actionText = item.punishment.isEnabled ? "Deactivate" : "Activate";
				item.mobileActionText = item.actionText;
			}
			else {
				// Disallow toggling punishments
				item.action = MassiveGuiPanelItemAction.None;
				item.actionText = string.Empty;
				item.mobileActionText = string.Empty;
			}
		}
		// Update the selected punishment item
		if (punishmentsCat.selectedItem!=null) {
			punishmentsCat.SetSelectedItem(punishmentsCat.selectedItem);
		}
	}
	
	/// <summary>
	/// Counts enabled punishments straight from the list and pluralises the title: 0 gives "0
	/// punishments active", 1 gives "1 punishment active", and 3 gives "3 punishments active".
	/// </summary>
	public void UpdateBreadcrumb() {
		int activePunishments = 0;
		foreach (Punishment p in punishments) {
			if (p.isEnabled) {
				activePunishments++;
			}
		}
		punishmentsCat.breadcrumbName = "The Punisher  –  "+activePunishments+" punishment"+(activePunishments==1 ? string.Empty : "s")+" active";
	}
	
}

[Serializable]
public class Punishments {
	public Punisher punisher;
	public bool areEnabled;
	public bool enemiesAttackTwiceAsFast;
	public bool enemiesDealDoubleDamage;
	public bool healthRegenIsNulled;
	public bool itemRaritiesForcedToBasic;
	public bool noAntiStunPotions;
	public bool noHealingPotions;
	public bool noCoinsFromSlainEnemies;
	public bool noHealingFromLadyTallowmere;
	public bool noHealthGlobesFromSlainEnemies;
	public bool noHeartsFromSlainEnemies;
	public bool noMerchants;
	public bool noTreasureChests;
	public bool resistancesAreNulled;
	public bool roomsContainDoubleEnemies;
	public bool noRedLevelUpVials;
	public bool noGreenLevelUpVials;
	public bool noPurpleLevelUpVials;
	public int activeCount;
	public bool dontSavePrefs;
	
	/// <summary>
	/// Flips nothing itself. It copies punishment.isEnabled into the flag for punishment.type, so
	/// the caller sets isEnabled first. A type with no case still gets its pref written and the
	/// count refreshed.
	/// </summary>
	public void TogglePunishment(Punishment punishment) {
		switch (punishment.type) {
			case PunishmentType.EnemiesAttackTwiceAsFast: enemiesAttackTwiceAsFast = punishment.isEnabled; break;
			case PunishmentType.EnemiesDealDoubleDamage: enemiesDealDoubleDamage = punishment.isEnabled; break;
			case PunishmentType.HealthRegenIsNulled: healthRegenIsNulled = punishment.isEnabled; break;
			case PunishmentType.ItemRaritiesForcedToBasic: itemRaritiesForcedToBasic = punishment.isEnabled; break;
			case PunishmentType.NoAntiStunPotions: noAntiStunPotions = punishment.isEnabled; break;
			case PunishmentType.NoHealingPotions: noHealingPotions = punishment.isEnabled; break;
			case PunishmentType.NoCoinsFromSlainEnemies: noCoinsFromSlainEnemies = punishment.isEnabled; break;
			case PunishmentType.NoHealingFromLadyTallowmere: noHealingFromLadyTallowmere = punishment.isEnabled; break;
			case PunishmentType.NoHealthGlobesFromSlainEnemies: noHealthGlobesFromSlainEnemies = punishment.isEnabled; break;
			case PunishmentType.NoHeartsFromSlainEnemies: noHeartsFromSlainEnemies = punishment.isEnabled; break;
			case PunishmentType.NoMerchants: noMerchants = punishment.isEnabled; break;
			case PunishmentType.NoTreasureChests: noTreasureChests = punishment.isEnabled; break;
			case PunishmentType.ResistancesAreNulled: resistancesAreNulled = punishment.isEnabled; break;
			case PunishmentType.RoomsContainDoubleEnemies: roomsContainDoubleEnemies = punishment.isEnabled; break;
			case PunishmentType.NoRedLevelUpVials: noRedLevelUpVials = punishment.isEnabled; break;
			case PunishmentType.NoGreenLevelUpVials: noGreenLevelUpVials = punishment.isEnabled; break;
			case PunishmentType.NoPurpleLevelUpVials: noPurpleLevelUpVials = punishment.isEnabled; break;
		}
		
		PlayerPrefs.SetInt(punishment.prefName, punishment.isEnabled ? 1 : 0);
		if (!dontSavePrefs)
			PlayerPrefsManager.SavePlayerPrefs();
			
		// Recounts the whole list instead of adjusting by one, so calling again with unchanged
		// state gives the same count.
		activeCount = 0;
		foreach (Punishment p in punisher.punishments) {
			if (p.isEnabled)
				activeCount++;
		}
	}
	
	// The areEnabled checks below keep every punishment inactive until the punisher category has been set up
	public bool EnemiesAttackTwiceAsFast() {return areEnabled && enemiesAttackTwiceAsFast;}
	public bool EnemiesDealDoubleDamage() {return areEnabled && enemiesDealDoubleDamage;}
	public bool HealthRegenIsNulled() {return areEnabled && healthRegenIsNulled;}
	public bool ItemRaritiesForcedToBasic() {return areEnabled && itemRaritiesForcedToBasic;}
	public bool NoAntiStunPotions() {return areEnabled && noAntiStunPotions;}
	public bool NoHealingPotions() {return areEnabled && noHealingPotions;}
	public bool NoCoinsFromSlainEnemies() {return areEnabled && noCoinsFromSlainEnemies;}
	public bool NoHealingFromLadyTallowmere() {return areEnabled && noHealingFromLadyTallowmere;}
	public bool NoHealthGlobesFromSlainEnemies() {return areEnabled && noHealthGlobesFromSlainEnemies;}
	public bool NoHeartsFromSlainEnemies() {return areEnabled && noHeartsFromSlainEnemies;}
	public bool NoMerchants() {return areEnabled && noMerchants;}
	public bool NoTreasureChests() {return areEnabled && noTreasureChests;}
	public bool ResistancesAreNulled() {return areEnabled && resistancesAreNulled;}
	public bool RoomsContainDoubleEnemies() {return areEnabled && roomsContainDoubleEnemies;}
	public bool NoRedLevelUpVials() {return areEnabled && noRedLevelUpVials;}
	public bool NoGreenLevelUpVials() {return areEnabled && noGreenLevelUpVials;}
	public bool NoPurpleLevelUpVials() {return areEnabled && noPurpleLevelUpVials;}
}
