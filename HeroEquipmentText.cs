using UnityEngine;

public class HeroEquipmentText : MonoBehaviour {
	
	public GUITexture background;
	public GUIText title;
	public GUIText stars;
	public GUIText description;
	public GUITexture icon;
	public Color starsColor;
	
	/// <summary>
	/// Brings back the alphas that the fade-out lowered, so a pop-up used again shows at full
	/// strength.
	/// </summary>
	public void OnEnable () {
		GUIText thisGuiText = GetComponent<GUIText>();
		
		// reset alpha on gameobject changed to enabled
		Color modulatedAlphaColor = thisGuiText.color;
		modulatedAlphaColor.a = 1f;
		thisGuiText.color = modulatedAlphaColor;
		
		// reset alpha on gameobject changed to enabled #2
		Color modulatedAlphaColor2 = background.color;
		modulatedAlphaColor2.a = .3922f;
		background.color = modulatedAlphaColor2;
		
		// reset alpha on gameobject changed to enabled #3
		Color modulatedAlphaColor3 = icon.color;
		modulatedAlphaColor3.a = .5f;
		icon.color = modulatedAlphaColor3;
	}
	
	/// <summary>
	/// Raises highestPossessedInt to the best value seen so far and returns 1 when the candidate
	/// beats it, -1 when it is lower, and the incoming value when they are equal.
	/// </summary>
	public static int GetBetterOrWorseIndicatorValue (int currentBetterOrWorseIndicatorValue, EquipmentAttributes possessedEA, EquipmentAttributes correspondingEA, ref int highestPossessedInt) {
		int correspondingEATotalDamage = correspondingEA.GetValueOfChosenItemComparisonEquipmentAttributeType();
		int currentlyEquippedWeaponTotalDamage = possessedEA.GetValueOfChosenItemComparisonEquipmentAttributeType();
		
		if (currentlyEquippedWeaponTotalDamage > highestPossessedInt) {
			highestPossessedInt = currentlyEquippedWeaponTotalDamage;
		}
		
		if (correspondingEATotalDamage > highestPossessedInt) {
			currentBetterOrWorseIndicatorValue = 1;
		}
		else if (correspondingEATotalDamage < highestPossessedInt) {
			currentBetterOrWorseIndicatorValue = -1;
		}
		
		return currentBetterOrWorseIndicatorValue;
	}
	
	/// <summary>
	/// Fills the pop-up rows and resizes the background, returning true only when a chest item gets
	/// the better arrow.
	/// </summary>
	public virtual bool SetText(string newTitleText, Color newTitleColor, int newStars, string newDescription, GameObject correspondingGameObject, Hero hero) {
		// tells the caller whether the corresponding item is better than what is already possessed
		bool correspondingGameObjectIsMoreValuableThanEquippedItem = false;
		
		title.text = newTitleText;
		title.color = newTitleColor;
		
		stars.text = string.Empty;
		if (newStars > 0) {
			for (int i = 0; i < newStars; i++) {
				stars.text += "★";
			}
			
			// add ▲ or ▼ next to the ★s, if need be
			int betterOrWorseIndicatorValue = 0; // -1 = red arrow down (worse), 0 = no arrows, 1 = green arrow up (better)
			EquipmentAttributes correspondingEA = correspondingGameObject.GetComponent<EquipmentAttributes>();
			
			// Better or worse arrows appear only on treasure chest pop-ups.
			if (GetComponent<TreasureChestPopUp>() != null) {
				int highestPossessedIntStart = 0;
				
				if (correspondingGameObject.GetComponent<Weapon2>() != null) {
					bool possessedItemFoundOfSameTag = false;
					int matchingWeaponTypeOfSameTagInt = 0;
					
					for (int i = 0; i < hero.inventory.items.Count; i++) {
						InventoryItem possessedItem = hero.inventory.items[i];
						
						// Every owned weapon with the same tag is compared, so the arrow is judged
						// against the best of them.
						if (possessedItem.gameObject.CompareTag(correspondingGameObject.tag)) {
							matchingWeaponTypeOfSameTagInt++;
							
							possessedItemFoundOfSameTag = true;
							
							// compare highest possessed item to corresponding item
							betterOrWorseIndicatorValue = GetBetterOrWorseIndicatorValue(betterOrWorseIndicatorValue, possessedItem.GetComponent<EquipmentAttributes>(), correspondingEA, ref highestPossessedIntStart);
						}
					}
					
					// A weapon type the hero does not own yet always shows as better.
					if (!possessedItemFoundOfSameTag) {
						betterOrWorseIndicatorValue = 1;
					}
				}
				else if (correspondingGameObject.GetComponent<Shield>() != null) {
					betterOrWorseIndicatorValue = GetBetterOrWorseIndicatorValue(betterOrWorseIndicatorValue, hero.shield.GetComponent<EquipmentAttributes>(), correspondingEA, ref highestPossessedIntStart);
				}
				else if (correspondingGameObject.GetComponent<Hat>() != null) {
					if (hero.hat == null) {
						betterOrWorseIndicatorValue = 1;
					}
					else {
						betterOrWorseIndicatorValue = GetBetterOrWorseIndicatorValue(betterOrWorseIndicatorValue, hero.hat.GetComponent<EquipmentAttributes>(), correspondingEA, ref highestPossessedIntStart);
					}
				}
				else if (correspondingGameObject.GetComponent<Outfit>() != null) {
					betterOrWorseIndicatorValue = GetBetterOrWorseIndicatorValue(betterOrWorseIndicatorValue, hero.outfit.GetComponent<EquipmentAttributes>(), correspondingEA, ref highestPossessedIntStart);
				}
				
				
				string increaseOrDecreasingIndicatorSizeString;
				
				// Desktop platforms use a larger arrow size than the others.
				if (Application.platform == RuntimePlatform.WindowsPlayer ||
		    		Application.platform == RuntimePlatform.WindowsEditor ||
		    		Application.platform == RuntimePlatform.OSXPlayer ||
		    		Application.platform == RuntimePlatform.OSXEditor) {
					increaseOrDecreasingIndicatorSizeString = "16";
				}
				else {
					increaseOrDecreasingIndicatorSizeString = "14";
				}
				
				if (betterOrWorseIndicatorValue == 1) {
					stars.text += " <size=" + increaseOrDecreasingIndicatorSizeString + "><color=#00af08>▲</color></size>";
					
					
					correspondingGameObjectIsMoreValuableThanEquippedItem = true;
				}
				else if (betterOrWorseIndicatorValue == -1) {
					stars.text += " <size=" + increaseOrDecreasingIndicatorSizeString + "><color=#b60000>▼</color></size>";
				}
			}
			
			// this small string is important for description-less stuff like healing pots and speed boosters (they don't have descriptions, but they can get stars)
			stars.text += "<size=1></size>";
			stars.color = starsColor;
			stars.gameObject.SetActive(true);
		}
		else { // consumables don't have any stars
			stars.gameObject.SetActive(false);
		}
		
		icon.texture = null; // need to clear these each time, in case one treasure chest pop up has a shrine icon, and the next treasure chest pop up does not. If the next treasure chest pop up doesn't specify a new icon, it will stay a shrine icon.
		if (newDescription != null && newDescription.Length > 0) {
			if (correspondingGameObject) {
				// consumables say how many you have, unlike the other items
				Consumable thingetyThing = correspondingGameObject.GetComponent<Consumable>();
				Shrine newShrine = correspondingGameObject.GetComponent<Shrine>();
				
				if (thingetyThing != null) {
					// For consumables the stars row is reused to hold the description.
					stars.text = "• " + newDescription;
					
					// just an overwrite of what's assigned in prefabs
					stars.color = Color.white;
					
					if (GetComponent<TreasureChestPopUp>() != null) {
						// A chest always hands out one consumable, while elsewhere the count the
						// hero owns is shown.
						description.text = "• Quantity: 1";
					}
					else {
						description.text = "• Quantity: " + thingetyThing.quantity;
					}
					
					stars.gameObject.SetActive(true);
				}
				else if (correspondingGameObject.GetComponent<MrBiggunsWeapon>() != null) {
					description.text = "+99 Keys";
				}
				else if (newShrine) {
					description.text = newDescription;
					
					// move the description down
					Vector2 shrineDescriptionPixelOffset = description.pixelOffset;
					// Moves the description down to make room for the shrine stone icon.
					shrineDescriptionPixelOffset.y = -45;
					description.pixelOffset = shrineDescriptionPixelOffset;
					
					icon.texture = newShrine.currentStone.popUpIconTexture;
				}
				else {
					description.text = newDescription;
				}
				
				description.gameObject.SetActive(true);
			}
		}
		else {
			description.text = string.Empty;
			description.gameObject.SetActive(false);
		}
		
		if (correspondingGameObject != null) {
			MassiveGuiPanelItemVars massiveGuiPanelItemVars = correspondingGameObject.GetComponent<MassiveGuiPanelItemVars>();
			
			if (massiveGuiPanelItemVars != null) {
				icon.texture = massiveGuiPanelItemVars.iconTexture;
			}
		}
		
		// Spatialize the texts
		int titleRowsDoNotContainIconXOffset = 20;
		// Rows move 41 px right when an icon is shown; the background widens by the same 41 below.
		int titleRowsContainIconXOffset = titleRowsDoNotContainIconXOffset + 41;
		int offset = icon.texture != null ? titleRowsContainIconXOffset : titleRowsDoNotContainIconXOffset;
		
		// Spatialize Title text
		Vector2 newTitlePixelOffset = title.pixelOffset;
		newTitlePixelOffset.x = offset;
		title.pixelOffset = newTitlePixelOffset;
		
		// Spatialize star text
		Vector2 newStarPixelOffset = stars.pixelOffset;
		newStarPixelOffset.x = offset;
		stars.pixelOffset = newStarPixelOffset;
		
		// Spatialize description text
		Vector2 newDescriptionPixelOffset = description.pixelOffset;
		newDescriptionPixelOffset.x = offset;
		description.pixelOffset = newDescriptionPixelOffset;
		
		Rect titleScreenRect = title.GetScreenRect();
		Rect starScreenRect = stars.GetScreenRect();
		Rect descriptionScreenRect = description.GetScreenRect();
		
		// The background fits the widest of the three rows.
		float biggestRowWidth = titleScreenRect.width;
		if (starScreenRect.width > biggestRowWidth) {
			biggestRowWidth = starScreenRect.width;
		}
		if (descriptionScreenRect.width > biggestRowWidth) {
			biggestRowWidth = descriptionScreenRect.width;
		}
		
		Rect newBackgroundPixelInset = background.pixelInset;
		
		newBackgroundPixelInset.width = biggestRowWidth + 21; // the "+ 21" may be useless, and was hacked in -- but it makes things work
		
		background.pixelInset = newBackgroundPixelInset;
		
		if (icon.texture != null) {
			Rect newBackgroundPixelInset2 = background.pixelInset;
			newBackgroundPixelInset2.width += 41;
			background.pixelInset = newBackgroundPixelInset2;
			
			Color modulatedAlphaColor3 = icon.color;
			modulatedAlphaColor3.a = .5f;
			icon.color = modulatedAlphaColor3;
		}
		
		// height is "modified"
		if (newDescription != null && newDescription.Length > 0) {
			Rect newBackgroundPixelInset3 = background.pixelInset;
			// Negative height makes the inset grow downward from the title to below the
			// description.
			newBackgroundPixelInset3.height = (Mathf.Abs(titleScreenRect.yMax - descriptionScreenRect.yMin) + 13 + 4) * -1;
			background.pixelInset = newBackgroundPixelInset3;
		}
		else {
			Rect newBackgroundPixelInset4 = background.pixelInset;
			newBackgroundPixelInset4.height = (titleScreenRect.height + 18) * -1;
			background.pixelInset = newBackgroundPixelInset4;
		}
		
		return correspondingGameObjectIsMoreValuableThanEquippedItem;
	}
}
