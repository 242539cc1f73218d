/*
 * Keeps the health and attack power readout current in LateUpdate, redrawing only when health, max
 * health or the shown damage differ from the cached values. Each redraw places attack power to the
 * right of the health text, sizes the background to fit both, and tints it from the red color at
 * zero health toward the normal color at full health.
 */
using UnityEngine;

public class HeroHealthText : MonoBehaviour {
	
	public Hero hero;
	public GUITexture background;
	public Color normalBackgroundColor;
	public Color redBackgroundColor;
	
	public GUITexture attackPowerIcon;
	public GUIText attackPowerText;
	
	public int lastHeroHealth;
	public int lastHeroMaxHealth;
	public int lastAttackPower;
	public GUIText thisGuiText;
	
	public void Awake () {
		// Starting the caches at -1 forces a redraw on the first LateUpdate for any non-negative
		// values.
		lastHeroHealth = -1;
		lastHeroMaxHealth = -1;
		lastAttackPower = -1;
	}
	
	public void LateUpdate () {
		if (hero == null) {
			hero = Hero.GetHero();
		}
		
		int heroWeaponDamage = hero.GetCurrentBaseDamageWithWeapon();
		
		if (hero.inventory.equippedItem.inventoryItemType == InventoryItemType.Consumable || hero.inventory.equippedItem.inventoryItemType == InventoryItemType.MrBigguns) { // it's a consumable or Mr. Bigguns
			// Consumables and MrBigguns show 0 attack power.
			heroWeaponDamage = 0;
		}
		
		if (hero.health != lastHeroHealth || hero.maxHealth != lastHeroMaxHealth || heroWeaponDamage != lastAttackPower) { // if anything has been changed
			thisGuiText.text = "      " + NumberHelper.NumberFormat(hero.health) + " / " + NumberHelper.NumberFormat(hero.maxHealth);
			attackPowerText.text = NumberHelper.NumberFormat(heroWeaponDamage);
			
			Rect newAttackPowerIconPixelInset = attackPowerIcon.pixelInset;
			newAttackPowerIconPixelInset.x = thisGuiText.GetScreenRect().xMax + 14f;
			attackPowerIcon.pixelInset = newAttackPowerIconPixelInset;
			
			Vector2 newAttackPowerTextPixelOffset = attackPowerText.pixelOffset;
			newAttackPowerTextPixelOffset.x = attackPowerIcon.pixelInset.x + 22f;
			attackPowerText.pixelOffset = newAttackPowerTextPixelOffset;
			
			Rect newBackgroundPixelInset = background.pixelInset;
			// The width covers both texts plus 57 pixels of fixed gaps.
			newBackgroundPixelInset.width = thisGuiText.GetScreenRect().width + attackPowerText.GetScreenRect().width + 20f + 37f;
			background.pixelInset = newBackgroundPixelInset;
			
			float currentHpPercentage = (hero.health * 1f) / hero.maxHealth;
			// At 30 of 120 health the fraction is .25, so the color sits a quarter of the way from
			// red to normal.
			background.color = Color.Lerp(redBackgroundColor, normalBackgroundColor, currentHpPercentage);
			
			
			lastHeroHealth = hero.health;
			lastHeroMaxHealth = hero.maxHealth;
			lastAttackPower = heroWeaponDamage;
		}
	}
}
