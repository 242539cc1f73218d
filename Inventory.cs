/*
 * Keeps a hero's carried items in one ordered list, adds picked-up weapons and potions to it, and
 * tracks which one is equipped. AddItemToInventory picks a voice clip and combat-log texture by
 * tag, slots a weapon in next to others of its tag or stacks a potion onto one already held, and
 * registers the item with the weapon wheel (single-hero games) and the menu panels. Update polls
 * up/down input each frame and steps through the list or the wheel, calling Equip, which hides the
 * old item, attaches the new one and refreshes the equipment text. Awake must run first, since
 * nearly every method reads hero.
 */
using UnityEngine;
using System.Collections.Generic;

public class Inventory : MonoBehaviour {

	/// <summary>
	/// Order matters: weapons of one tag sit together with higher rarity first, a health potion
	/// goes to index 0 and an anti-stun potion to index 0 or 1, and up/down cycling follows this
	/// order.
	/// </summary>
	public List<InventoryItem> items = new List<InventoryItem>();
	public Hero hero;
	/// <summary>
	/// Must be an entry of items for up/down cycling to do anything, and must be non-null whenever
	/// UpdateEquipmentText runs.
	/// </summary>
	public InventoryItem equippedItem;
	public AudioSource acquiredSpeech;
	public AudioClip spikedClubAcquiredClip;
	public AudioClip rocketLauncherAcquiredClip;
	public AudioClip grenadesAcquiredClip;
	public AudioClip katanaAcquiredClip;
	public AudioClip iceWandAcquiredClip;
	public AudioClip flamethrowerAcquiredClip;
	public AudioClip emeraldDaggerAcquiredClip;
	public AudioClip healthPotionAcquiredClip;
	public AudioClip antiStunPotionAcquiredClip;

	public bool showingHowToSwitchWeapons = false;
	/// <summary>
	/// Incremented by every Equip call that equips a weapon or a consumable.
	/// </summary>
	public int switchCount = 0;
	public InventoryType selectedInventoryType = InventoryType.Weapons;
	public bool showingHowToSwitchInventoryType = false;
	public int inventoryTypeSwitchCount = 0;
	/// <summary>
	/// Gates queuing of the acquisition voice clip in AddItemToInventory.
	/// </summary>
	public bool playAcquiredSpeech;

	public void Awake() {
		hero = GetComponent<Hero>();
		selectedInventoryType = InventoryType.Weapons;
		acquiredSpeech.ignoreListenerVolume = true; //Don't want to raise music volume in ShrineRoom after item acquisition.
	}
	
	/// <summary>
	/// Returns the object now holding the item: the new item itself, the existing stack when a
	/// consumable merges into one (the new object is then destroyed), or null when the item has
	/// neither a Weapon2 nor a Consumable. acquiredSpeech.clip is overwritten on every call, even
	/// when nothing is played.
	/// </summary>
	public GameObject AddItemToInventory(InventoryItem item) {
		Weapon2 weapon = item.GetComponent<Weapon2>();
		Consumable consumable = item.GetComponent<Consumable>();
		string newName = item.GetItemName();
		Texture itemTexture = null;
		
		// Axe has a texture but no clip, AntiStunPotion a clip but no texture, and an unknown tag
		// gets neither.
		switch (item.gameObject.tag) {
		case "Axe":
			acquiredSpeech.clip = null;
			itemTexture = hero.ui.combatLog.axeTexture;
			break;
		case "SpikedClub":
			acquiredSpeech.clip = spikedClubAcquiredClip;
			itemTexture = hero.ui.combatLog.spikedClubTexture;
			break;
		case "RocketLauncher":
			acquiredSpeech.clip = rocketLauncherAcquiredClip;
			itemTexture = hero.ui.combatLog.rocketLauncherTexture;
			break;
		case "BaseballGrenade":
			acquiredSpeech.clip = grenadesAcquiredClip;
			itemTexture = hero.ui.combatLog.grenadeTexture;
			break;
		case "Katana":
			acquiredSpeech.clip = katanaAcquiredClip;
			itemTexture = hero.ui.combatLog.katanaTexture;
			break;
		case "IceWand":
			acquiredSpeech.clip = iceWandAcquiredClip;
			itemTexture = hero.ui.combatLog.iceWandTexture;
			break;
		case "Flamethrower":
			acquiredSpeech.clip = flamethrowerAcquiredClip;
			itemTexture = hero.ui.combatLog.flamethrowerTexture;
			break;
		case "EmeraldDagger":
			acquiredSpeech.clip = emeraldDaggerAcquiredClip;
			itemTexture = hero.ui.combatLog.emeraldDaggerTexture;
			break;
		case "HealthPotion":
			acquiredSpeech.clip = healthPotionAcquiredClip;
			itemTexture = hero.ui.combatLog.healthPotionTexture;
			break;
		case "AntiStunPotion":
			acquiredSpeech.clip = antiStunPotionAcquiredClip;
			itemTexture = null;
			break;
		default:
			acquiredSpeech.clip = null;
			itemTexture = null;
			break;
		}
		
		EquipmentAttributes equipmentAttributes = item.gameObject.GetComponent<EquipmentAttributes>();
		
		if (acquiredSpeech.clip != null && playAcquiredSpeech) {
			// The clip is skipped only while the voice source is playing the souls-maxed-out clip.
			if (!hero.ui.vm.voiceAudioSource.isPlaying || hero.ui.vm.voiceAudioSource.clip != hero.soulsAreMaxedOutAudio.clip) {
				hero.ui.vm.AddVoiceClipToQueue(acquiredSpeech.clip);
			}
		}
		
		if (weapon != null) {
			// Keeps the weapon moving with the hero until Equip reparents it to an arm.
			weapon.transform.parent = hero.transform;
			
			AddCombatLogEntryForGameObject(item.gameObject, newName, itemTexture);
			
			// Finds the first same-tag entry of lower rarity, or else the first entry after the
			// same-tag run. Example: items [Katana r2, Katana r1, Axe], a new Katana r3 goes to
			// index 0; a new Katana r1 matches at 0 and 1 without beating them, so it goes to
			// index 2, before Axe. With no same-tag entry, or when the run ends the list, the
			// index stays -1 and the weapon is appended.
			bool isInserted = false;
			int insertInventoryIndex = -1;
			for (int i = 0; i < items.Count; i++) {
				InventoryItem inventoryItem = items[i];
				if (inventoryItem.gameObject.CompareTag(weapon.gameObject.tag)) {
					isInserted = true;
					EquipmentAttributes ea = inventoryItem.gameObject.GetComponent<EquipmentAttributes>();
					if (equipmentAttributes.rarity > ea.rarity) {
						insertInventoryIndex = items.IndexOf(inventoryItem);
						break;
					}
				} else if (isInserted) {
					insertInventoryIndex = items.IndexOf(inventoryItem);
					break;
				}
			}
			if (insertInventoryIndex >= 0) {
				items.Insert(insertInventoryIndex, item);
			} else {
				items.Add(item);
			}
			
			// The first item ever held is equipped at once, with no equip sound.
			if (items.Count == 1) {
				Equip(weapon.gameObject, false);
			}
			
			if (hero.ui.gameInfo.heroes.Count == 1) {
				
				// Flag banners are never put on the wheel.
				if (weapon.gameObject.tag != "FlagBanner") {
					int matchingTags = 0;
					WeaponWheelSlot correspondingSlot = null;
					InventoryItem oldInventoryItem = null;

					Weapon2 winningWeapon = weapon;

					// With auto-equip on, the wheel is searched for slots holding this tag;
					// winningWeapon becomes the slotted weapon only if its comparison value is
					// strictly greater, so ties favour the new weapon. With it off, matchingTags
					// stays 0 and the new weapon is always added.
					if (Hero.AutoEquipBetterLoot()) {
						for (int i = 0; i < hero.ui.weaponWheel.slots.Count; i++) {
							WeaponWheelSlot slot = hero.ui.weaponWheel.slots[i];
							if (slot.correspondingInventoryItem != null) {
								if (slot.correspondingInventoryItem.gameObject.CompareTag(item.gameObject.tag)) {
									matchingTags++;
									oldInventoryItem = slot.correspondingInventoryItem;
									correspondingSlot = slot;
									EquipmentAttributes ea = slot.correspondingInventoryItem.GetComponent<EquipmentAttributes>();
									if (ea.GetValueOfChosenItemComparisonEquipmentAttributeType() > equipmentAttributes.GetValueOfChosenItemComparisonEquipmentAttributeType()) {
										winningWeapon = slot.correspondingInventoryItem.GetComponent<Weapon2>();
									}
								}
							}
						}
					}

					// One match: the new weapon takes that same slot if it won. Zero: it is added
					// to the wheel. Two or more matches leave the wheel unchanged.
					if (matchingTags == 1) {
						if (winningWeapon == weapon) {
							hero.ui.weaponWheel.RemoveInventoryItemFromWheel(oldInventoryItem);
							hero.ui.weaponWheel.AddInventoryItemToWheel(item, correspondingSlot);
						}
					} else if (matchingTags == 0) {
						hero.ui.weaponWheel.AddInventoryItemToWheel(item);
					}
				}
				
			}
			
			item.CreatePanelItemForCategory(hero.ui.massiveGui.weaponsCat, hero, hero);
			return item.gameObject;
		} else if (consumable != null) {
			// Stacks onto the first held consumable with the same tag: quantity goes up by one,
			// the combat log reuses the new item's name and texture, and the duplicate object is
			// destroyed.
			if (items.Count > 0) {
				for (int i = 0; i < items.Count; i++) {
					InventoryItem inventoryItem = items[i];
					Consumable ic = inventoryItem.gameObject.GetComponent<Consumable>();
					if (ic != null) {
						if (consumable.gameObject.CompareTag(ic.gameObject.tag)) {
							ic.quantity += 1;
							if (!hero.ui.massiveGui.gameObject.activeSelf) {
								UpdateEquipmentText(false);
							}
							if (ic.equipSound != null && ic.equipSound.clip != null) {
								// Volume is sfxLevel scaled by 0.1, so an sfxLevel of 5 gives 0.5.
								OneShotAudioPlayer.Global.PlayAudioClip(ic.equipSound.clip, hero.ui.vm.sfxLevel * .1f, hero);
							}
							
							AddCombatLogEntryForGameObject(ic.gameObject, newName, itemTexture);
							
							Destroy(item.gameObject);
							
							return ic.gameObject;
						}
					}
				}
			}
			
			// A new stack is parented to the hero. Health potions go to the front; anti-stun
			// potions go just after a front health potion, else to the front. A consumable that is
			// neither is not put in items, but still gets a wheel entry and a panel.
			consumable.hero = hero;
			consumable.transform.parent = hero.transform;
			if (consumable.GetComponent<HealthPotion>() != null) {
				if (items.Count > 0) {
					items.Insert(0, consumable);
				} else {
					items.Add(consumable);
				}
			} else if (consumable.GetComponent<AntiStunPotion>() != null) {
				if (items.Count > 0) {
					if (items[0].GetComponent<HealthPotion>() != null) {
						items.Insert(1, consumable);
					} else {
						items.Insert(0, consumable);
					}
				} else {
					items.Add(consumable);
				}
			}
			
			if (hero.ui.gameInfo.heroes.Count == 1) {
				hero.ui.weaponWheel.AddInventoryItemToWheel(item);
			}
			
			AddCombatLogEntryForGameObject(consumable.gameObject, newName, itemTexture);
			
			// A fresh stack holds at least one.
			if (consumable.quantity < 1) {
				consumable.quantity = 1;
			}
			MassiveGuiPanelItem panelItem = consumable.CreatePanelItemForCategory(hero.ui.massiveGui.potionsCat, hero, hero);
			panelItem.detailText = consumable.GetDescriptionForRightPanel();
			// Set here because CreatePanelItemForCategory only fills in the Equip action for the
			// weapons category.
			panelItem.actionText = "Equip";
			panelItem.mobileActionText = "Equip";
			panelItem.action = MassiveGuiPanelItemAction.Equip;
			
			return item.gameObject;
		}
		
		return null;
	}
	
	/// <summary>
	/// Weapons read "acquired the", everything else "obtained a", with "an" only for the exact name
	/// "Anti-stun Potion", giving for example "You obtained an Anti-stun Potion." with the name
	/// wrapped in a colour tag derived from the name.
	/// </summary>
	public void AddCombatLogEntryForGameObject(GameObject go, string newName, Texture t3) {
		string method = go.GetComponent<Weapon2>() != null ? "acquired the" : "obtained a";
		if (method == "obtained a" && newName == "Anti-stun Potion") {
			method += "n";
		}
		string message = "You " + method + " <color=" + CombatLog.GetHexColorFromString(newName) + ">"+newName+"</color>.";
		hero.ui.combatLog.AddEntryWithTextures(message, t3, null, null);
	}
	
	/// <summary>
	/// Picks uniformly among weapon entries, since Random.Range with ints excludes the upper bound;
	/// returns null when none are held.
	/// </summary>
	public Weapon2 GetRandomWeapon() {
		List<Weapon2> weaponsOnList = new List<Weapon2>();
		foreach (InventoryItem thisItem in items) {
			Weapon2 thisWeapon = thisItem.gameObject.GetComponent<Weapon2>();
			
			if (thisWeapon != null) {
				weaponsOnList.Add(thisWeapon);
			}
		}
		
		if (weaponsOnList.Count > 0) {
			return weaponsOnList[Random.Range(0, weaponsOnList.Count)];
		}
		return null;
	}
	
	public int GetWeaponCount() {
		int weaponCount = 0;
		for (int i = 0; i < items.Count; i++) {
			InventoryItem item = items[i];
			if (item.gameObject.GetComponent<Weapon2>() != null) {
				weaponCount++;
			}
		}
		return weaponCount;
	}
	
	/// <summary>
	/// CancelInvoke drops any pending FadeOutEquipmentText. The previous item, if active, is
	/// hidden, except a flag banner, which runs UnequipInit instead. If go has neither a Weapon2
	/// nor a Consumable, the old item is hidden but equippedItem is left unchanged.
	/// </summary>
	public void Equip(GameObject go, bool playSound = true) {
		CancelInvoke();
		Weapon2 weapon = go.GetComponent<Weapon2>();
		Consumable consumable = go.GetComponent<Consumable>();
		FlagBanner fl = null;
		if (equippedItem != null) {
			if (equippedItem.gameObject.activeSelf) {
				fl = equippedItem.GetComponent<FlagBanner>();
				if (fl != null) {
					fl.UnequipInit();
				} else {
					equippedItem.gameObject.SetActive(false);
				}
			}
		}
		if (weapon != null) {
			// The weapon's shrine effect children are switched to match the global shrine state on
			// each equip.
			if (weapon.doubleDamageEffect) {
				weapon.doubleDamageEffect.SetActive(ShrineEffectsManager.Global.doubleDamageEffectIsActive);
			}
			if (weapon.coldEffect) {
				weapon.coldEffect.SetActive(ShrineEffectsManager.Global.coldEffectIsActive);
			}
			if (weapon.fireEffect) {
				weapon.fireEffect.SetActive(ShrineEffectsManager.Global.fireEffectIsActive);
			}
			
			if (weapon.GetComponent<FlagBanner>() != null) {
				// Must run before equippedItem is overwritten below, so the item held before the
				// flag is remembered.
				hero.inventoryItemHeldBeforePickingUpFlag = equippedItem;
			}
			
			equippedItem = weapon;
			if (weapon.armToUse == ArmToUse.Right) {
				weapon.transform.parent = hero.rightArm.transform;
			} else {
				weapon.transform.parent = hero.leftArm.transform;
			}
			// Each weapon carries its own offset for the arm it is parented to.
			weapon.transform.localPosition = weapon.localPosition;
			
			weapon.Init(hero);
			fl = equippedItem.GetComponent<FlagBanner>();
			if (fl != null) {
				fl.EquipInit();
			}
			
			if (weapon.equipSound != null && playSound) {
				hero.ui.vm.PlaySoundEffect(weapon.equipSound);
			}

			switchCount++;
			
			if (hero.CanSubmitAchievements()) {
				EquipmentAttributes ea = weapon.GetComponent<EquipmentAttributes>();
				if (ea != null) {
					// Rarities 5, 6 and 7 each trigger one achievement; other rarities send
					// nothing.
					switch (ea.rarity) {
					case 5:
						hero.ui.achievementHelper.SendMessage("LegendaryWeaponry");
						break;
					case 6:
						hero.ui.achievementHelper.SendMessage("MythicalWeaponry");
						break;
					case 7:
						hero.ui.achievementHelper.SendMessage("OtherworldlyWeaponry");
						break;
					}
				}
			}
		} else if (consumable != null) {
			equippedItem = consumable;
			consumable.gameObject.SetActive(true);
			
			consumable.Init(hero);
			
			if (playSound && consumable.equipSound != null && consumable.equipSound.clip != null) {
				hero.ui.vm.PlaySoundEffect(consumable.equipSound);
			}
			switchCount++;
		}
		
		// On mobile with the menu closed, the text is always refreshed and faded. Otherwise it is
		// refreshed only when a sound was requested or this is the sole item, with weapons fading
		// and consumables staying up.
		if (hero.mobileButtonArea != null && !hero.ui.massiveGui.gameObject.activeSelf) {
			UpdateEquipmentText(true);
		} else if (weapon != null || consumable != null) {
			if (equippedItem == weapon || equippedItem == consumable) {
				if (playSound || items.Count == 1) {
					if (!hero.ui.massiveGui.gameObject.activeSelf) {
						UpdateEquipmentText(consumable == null ? true : false);
					}
				}
			}
		}
		
		// Gear amounts are recounted after every call, including one that equipped nothing.
		hero.passives.UpdateGearAmounts();
	}
	
	/// <summary>
	/// Target of the delayed Invoke set in UpdateEquipmentText.
	/// </summary>
	public void FadeOutEquipmentText() {
		CancelInvoke();
		hero.ui.heroEquipmentTextFadeOut.FadeOut();
	}
	
	/// <summary>
	/// Returns wheel items in slot order, skipping empty slots.
	/// </summary>
	public List<InventoryItem> GetListOfAllItemsInWeaponWheel() {
		List<InventoryItem> inventoryItems = new List<InventoryItem>();
		for (int i = 0; i < hero.ui.weaponWheel.slots.Count; i++) {
			WeaponWheelSlot slot = hero.ui.weaponWheel.slots[i];
			if (slot.correspondingInventoryItem != null) {
				inventoryItems.Add(slot.correspondingInventoryItem);
			}
		}
		return inventoryItems;
	}
	
	/// <summary>
	/// Ignored while dead, paused (timeScale 0), holding shield block, unable to act, with the
	/// wheel open, or when equippedItem is not in items.
	/// </summary>
	public void ProcessUpDownInput() {
		if (hero.isAlive && Time.timeScale > 0) {
			bool getAction = HeroInput.GetAction(MimAction.ShieldBlock, hero);

			int checkInventoryIndexBefore = 0;
			int changedInventoryIndex = 0;

			if (!getAction && hero.CanDoStuff() && !hero.ui.weaponWheel.IsActive()) {
				checkInventoryIndexBefore = items.IndexOf(equippedItem);

				if (checkInventoryIndexBefore != -1) {
					bool pressedUp = UserInput.CycleWeaponUp(hero);
					bool pressedDown = UserInput.CycleWeaponDown(hero);

					bool foundMatchInWeaponWheel = false;
					List<InventoryItem> inventoryItemsInWeaponWheel = null;
					int inventoryItemsIndex = -10;
					// Up moves forward in items, wrapping last to 0 (4 items, index 3 goes to 0);
					// down moves backward, wrapping 0 to the last. With the single-hero wheel
					// preference set and the equipped item on the wheel, up instead goes to the
					// previous wheel slot and down to the next, wrapping (3 wheel items, slot 0 up
					// goes to slot 2).
					if (pressedUp) {
						if (hero.ui.gameInfo.heroes.Count == 1 && PlayerPrefs.GetInt("UpDownNavigatesWeaponWheel") == 1) {
							inventoryItemsInWeaponWheel = GetListOfAllItemsInWeaponWheel();
							if (inventoryItemsInWeaponWheel.Contains(equippedItem)) {
								foundMatchInWeaponWheel = true;
								inventoryItemsIndex = inventoryItemsInWeaponWheel.IndexOf(equippedItem);
								inventoryItemsIndex = inventoryItemsIndex - 1;
								if (inventoryItemsIndex < 0) {
									inventoryItemsIndex = inventoryItemsInWeaponWheel.Count - 1;
								}
							}
						}
						
						if (!foundMatchInWeaponWheel) {
							changedInventoryIndex = checkInventoryIndexBefore == items.Count - 1 ? 0 : checkInventoryIndexBefore + 1;
						}
					} else if (pressedDown) {
						if (hero.ui.gameInfo.heroes.Count == 1 && PlayerPrefs.GetInt("UpDownNavigatesWeaponWheel") == 1) {
							inventoryItemsInWeaponWheel = GetListOfAllItemsInWeaponWheel();
							if (inventoryItemsInWeaponWheel.Contains(equippedItem)) {
								foundMatchInWeaponWheel = true;
								inventoryItemsIndex = inventoryItemsInWeaponWheel.IndexOf(equippedItem);
								inventoryItemsIndex = inventoryItemsIndex + 1;
								if (inventoryItemsIndex > inventoryItemsInWeaponWheel.Count-1) {
									inventoryItemsIndex = 0;
								}
							}
						}
						
						if (!foundMatchInWeaponWheel) {
							changedInventoryIndex = checkInventoryIndexBefore == 0 ? items.Count - 1 : checkInventoryIndexBefore - 1;
						}
					}
					
					// -10 marks that no wheel target was chosen; otherwise the wheel item is
					// mapped back to its index in items.
					if (inventoryItemsIndex >= 0) {
						InventoryItem inventoryItem = inventoryItemsInWeaponWheel[inventoryItemsIndex];
						changedInventoryIndex = items.IndexOf(inventoryItem);
					}
					
					if (pressedUp || pressedDown) {
						// The null check catches entries whose object was destroyed; such an entry
						// is removed and the whole step rerun on the shorter list. The sound plays
						// only when there is more than one item.
						if (items[changedInventoryIndex] != null && items[changedInventoryIndex].gameObject != null) {
							Equip(items[changedInventoryIndex].gameObject, items.Count > 1 ? true : false);
						} else {
							Debug.LogWarning("Destroying a hero.inventory.items entry because its GameObject doesn't exist. Index was " + changedInventoryIndex + ".");
							items.RemoveAt(changedInventoryIndex);
							ProcessUpDownInput();
						}
					}
				}
			}
		}
	}
	
	public void Update () {
		ProcessUpDownInput();
	}
	
	/// <summary>
	/// Mobile movement controls turn off fading. With more than one player, player number n writes
	/// to huds[n - 1]'s pop-up.
	/// </summary>
	public void UpdateEquipmentText(bool fadeOut = false) {
		if (hero.mobileMovementArea != null) {
			fadeOut = false;
		}

		if (hero.ui.gameInfo.playerNames.Count > 1) {
			PlayerHud hud = hero.ui.playerHudManager.huds[hero.player.number - 1];
			EquipmentAttributes ea = equippedItem.GetComponent<EquipmentAttributes>();
			if (ea != null) {
				hud.itemPopUp.SetText(ea.equipmentName, ea.GetRarityColorColor(),ea.rarity, ea.condensedDescription, ea.gameObject, hero);
			} else {
				Consumable c = equippedItem.GetComponent<Consumable>();
				hud.itemPopUp.SetText(equippedItem.gameObject.name, Color.white, 0, c != null ? c.description : null, equippedItem.gameObject, hero);
			}
		} else {
			CancelInvoke();
			HeroEquipmentText hetScript = hero.ui.heroEquipmentText.GetComponent<HeroEquipmentText>();
			Weapon2 weapon = equippedItem.GetComponent<Weapon2>();
			Consumable consumable = equippedItem.GetComponent<Consumable>();
			

			if (weapon != null) {
				EquipmentAttributes ea = equippedItem.GetComponent<EquipmentAttributes>();
				if (ea != null) {
					hetScript.SetText(ea.equipmentName, ea.GetRarityColorColor(), ea.rarity, ea.condensedDescription, ea.gameObject, hero);
				} else {
					hetScript.SetText(equippedItem.gameObject.name, Color.white, 0, null, equippedItem.gameObject, hero);
				}
			} else if (consumable != null) {
				hetScript.SetText(consumable.gameObject.name, Color.white, 0, consumable.description, consumable.gameObject, hero);
			} 

			// Stops any fade already running before the text is shown again.
			hero.ui.heroEquipmentTextFadeOut.StopFading();
			
			if (!hetScript.gameObject.activeSelf) {
				hetScript.gameObject.SetActive(true);
			}
			if (fadeOut) {
				CancelInvoke();
				// Hides the text 4.5 seconds after the latest refresh; earlier pending fades were
				// cancelled.
				Invoke("FadeOutEquipmentText", 4.5f);
			}
		}
	}

	/// <summary>
	/// Expects the equipped item to be a consumable in items. The next entry (wrapping to 0) is
	/// equipped before removal so its index is still valid: with [HealthPotion, AntiStunPotion,
	/// Axe] and index 0 equipped, index 1 is equipped, then index 0 removed. With one item nothing
	/// new is equipped.
	/// </summary>
	public void ProcessDepletedConsumable() {
		int checkInventoryIndexBefore = items.IndexOf(equippedItem);
		
		int changedInventoryIndex = 0;
		
		Consumable thisC = items[checkInventoryIndexBefore].GetComponent<Consumable>();

		hero.ui.weaponWheel.RemoveInventoryItemFromWheel(thisC);

		if (items.Count > 1) {
			if (checkInventoryIndexBefore == items.Count - 1) {
				changedInventoryIndex = 0;
			} else {
				changedInventoryIndex = checkInventoryIndexBefore + 1;
			}
			
			Equip(items[changedInventoryIndex].gameObject);
		}
		items.RemoveAt(checkInventoryIndexBefore);
		hero.ui.massiveGui.potionsCat.DestroyPanelItemBelongingToGameObject(thisC.gameObject);

		Destroy(thisC.gameObject);
	}
}
