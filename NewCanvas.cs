/*
 * Keeps the single-player HUD in step with one hero. Each LateUpdate it writes health and attack
 * power as formatted text and tints the health box from the red color toward the normal color as
 * health falls. The controller input sprites are only held here for other code to use.
 */
using UnityEngine;
using UnityEngine.UI;

public class NewCanvas : MonoBehaviour {

	public Hero hero;

	public Image roomCornerInfoImage;
	public Text roomCornerInfoText;

	public Text singleplayerHealthText;
	public Text singleplayerAttackPowerText;

	public Image singleplayerHealthBoxImage;
	public Color healthBoxImageNormalColor;
	public Color healthBoxImageRedColor;

	public GameObject singleplayerInteractionBox;
	public Image singleplayerInteractionButtonImage;
	public Text singleplayerInteractionText;

	// Input Icons

	// PS3
	public Sprite ps3UpSprite;
	public Sprite ps3DownSprite;
	public Sprite ps3LeftSprite;
	public Sprite ps3RightSprite;
	public Sprite ps3SelectSprite;
	public Sprite ps3StartSprite;

	public Sprite ps3TriangleSprite;
	public Sprite ps3CircleSprite;
	public Sprite ps3CrossSprite;
	public Sprite ps3SquareSprite;

	public Sprite ps3L1Sprite;
	public Sprite ps3L2Sprite;
	public Sprite ps3L3Sprite;

	public Sprite ps3R1Sprite;
	public Sprite ps3R2Sprite;
	public Sprite ps3R3Sprite;

	// XBOX
	public Sprite xboxUpSprite;
	public Sprite xboxDownSprite;
	public Sprite xboxLeftSprite;
	public Sprite xboxRightSprite;
	public Sprite xboxBackSprite;
	public Sprite xboxStartSprite;

	public Sprite xboxYSprite;
	public Sprite xboxBSprite;
	public Sprite xboxASprite;
	public Sprite xboxXSprite;

	public Sprite xboxLBSprite;
	public Sprite xboxLTSprite;
	public Sprite xboxL3Sprite;

	public Sprite xboxRBSprite;
	public Sprite xboxRTSprite;
	public Sprite xboxR3Sprite;

	public void LateUpdate () {
		// If there are other heroes present, the multiplayer canvas should
		// have already disabled this component.
		if (hero.ui.gameInfo.heroes.Count > 1)
		{
			// This only disables the component for later frames. The rest of this LateUpdate still
			// runs once more after the switch is turned off.
			GetComponent<NewCanvas>().enabled = false;
		}

		singleplayerHealthText.text = NumberHelper.NumberFormat(hero.health) + " / " + NumberHelper.NumberFormat(hero.maxHealth);

		var attackPower = hero.GetCurrentBaseDamageWithWeapon();
		var equippedItemConsumable =
			hero.inventory.equippedItem.GetComponent<Consumable>();
		// When the equipped item has a Consumable component, attack power is shown as 0 in place
		// of the weapon-based damage.
		if (equippedItemConsumable) {
			attackPower = 0;
		}
		singleplayerAttackPowerText.text = NumberHelper.NumberFormat(attackPower);

		// Multiplying by 1.0f forces float division. For example, 30 health of 120 gives 0.25, so
		// the box color sits a quarter of the way from the red color to the normal color.
		var healthPercentage = hero.health * 1.0f / hero.maxHealth;
		singleplayerHealthBoxImage.color = Color.Lerp(healthBoxImageRedColor, healthBoxImageNormalColor, healthPercentage);
	}
}
