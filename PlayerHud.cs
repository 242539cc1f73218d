/*
 * Keeps one player's HUD panel in step with its hero every frame. Init binds the hero, registers
 * this HUD in the hero's PlayerHudManager list, and gives the hero this HUD's interaction text.
 * LateUpdate then rewrites the stat texts, stacks the interaction box and its four borders above
 * the background, and sizes the health bar. It also fades the damage glow and pins the soul object
 * under the heart icon. ShowDamageGlow restarts the glow fade that LateUpdate reads through
 * sshDamageGlow, and LateUpdate does nothing until Init has set hero.
 */
using UnityEngine;

public class PlayerHud : MonoBehaviour
{
	public Hero hero;
	public InteractionText interactionText;
	public GUITexture background;
	public GUITexture backgroundBlackTop;
	public GUITexture bevel;
	public GUITexture avatar;
	public GUITexture avatarWall;
	public GUIText nameText;
	public GUIText nameTextShadow;
	public GUITexture heart;
	public GUIText healthText;
	public GUITexture sword;
	public GUIText attackText;
	public GUIText soulText;
	public GUITexture key;
	public GUIText keyText;
	public GUITexture coin;
	public GUIText coinText;
	public Color backgroundGreen;
	public Color backgroundRed;
	public Color backgroundYellow;
	public Color backgroundBlue;
	public Color backgroundTurquoise;
	public Color backgroundOrange;
	public Color backgroundPurple;
	public Color backgroundPink;
	public PlayerHudIsShaking isShaking;
	public PlayerHudItemPopUp itemPopUp;
	public GUITexture healthBar;
	public GUITexture healthBarBackground;
	public GUITexture healthBarWhiteLine;
	public GUITexture damageGlow;
	public SmoothStepHelper sshDamageGlow;
	public GameObject soul;
	public void Init (Hero newHero) {
		hero = newHero;
		PlayerHud hud = GetComponent <PlayerHud> ();
		// The Contains check stops a repeated Init from adding this HUD twice. That matters
		// because PlayerHudManager chooses its layout from the list count.
		if (!hero.ui.playerHudManager.huds.Contains (hud)) {
			hero.ui.playerHudManager.huds.Add (hud);
		}
		gameObject.name = "Player" + hero.player.number + "HUD";
		nameText.text = hero.player.displayName;
		nameTextShadow.text = nameText.text;
		itemPopUp.Hide ();
		hero.interactionText = interactionText;
		// Replaces any earlier helper with one of 0.01 seconds, far shorter than the 1.5 seconds
		// ShowDamageGlow uses.
		this.sshDamageGlow = SmoothStepHelper.CreateWithDuration (0.01f);
	}
	
	public void ShowDamageGlow () {
		// A fresh helper restarts the fade. LateUpdate maps its percentage through SmoothStep from
		// alpha 0.45 at 0 down to alpha 0 at 1.
		sshDamageGlow = SmoothStepHelper.CreateWithDuration (1.5f);
	}
	
	public void LateUpdate () {
		if (hero != null) {
			healthText.text = NumberHelper.NumberFormat (hero.health) + " / " + NumberHelper.NumberFormat (hero.maxHealth);
			attackText.text = NumberHelper.NumberFormat (hero.GetCurrentBaseDamageWithWeapon ());
			soulText.text = NumberHelper.NumberFormat (hero.souls) + " / " + NumberHelper.NumberFormat (hero.maxSouls);
			keyText.text = hero.smallKeys.ToString ();
			coinText.text = NumberHelper.NumberFormat (hero.coins);
			
			// The box sits 4 pixels above the top of the HUD background. UpdateBackgroundWidth
			// runs first because the top and bottom borders copy the width it leaves.
			if (interactionText.gameObject.activeSelf) {
				Rect pInset = interactionText.background.pixelInset;
				pInset.y = background.pixelInset.y + background.pixelInset.height + 4;
				interactionText.background.pixelInset = pInset;
				interactionText.UpdateBackgroundWidth ();
				GUIText interactableText = (GUIText) interactionText.GetComponent (typeof(GUIText));
				Vector2 pOffset = interactableText.pixelOffset;
				// The text baseline sits 10 pixels above the bottom of the box.
				pOffset.y = interactionText.background.pixelInset.y + 10;
				interactableText.pixelOffset = pOffset;
				
				Rect pInset2 = interactionText.borderTop.pixelInset;
				pInset2.y = interactionText.background.pixelInset.y + interactionText.background.pixelInset.height;
				pInset2.width = interactionText.background.pixelInset.width;
				interactionText.borderTop.pixelInset = pInset2;
				
				Rect pInset3 = interactionText.borderBottom.pixelInset;
				// The bottom, left and right strips start 1 pixel below the box. The side strips
				// are 2 pixels taller than the box so they cover the corners where the top and
				// bottom strips meet them.
				pInset3.y = interactionText.background.pixelInset.y - 1;
				pInset3.width = interactionText.background.pixelInset.width;
				interactionText.borderBottom.pixelInset = pInset3;
				
				Rect pInset4 = interactionText.borderRight.pixelInset;
				pInset4.x = interactionText.background.pixelInset.x + interactionText.background.pixelInset.width;
				pInset4.y = interactionText.background.pixelInset.y - 1;
				pInset4.height = interactionText.background.pixelInset.height + 2;
				interactionText.borderRight.pixelInset = pInset4;
				
				Rect pInset5 = interactionText.borderLeft.pixelInset;
				pInset5.height = interactionText.background.pixelInset.height + 2;
				pInset5.y = interactionText.background.pixelInset.y - 1;
				pInset5.x = interactionText.background.pixelInset.x - 1;
				interactionText.borderLeft.pixelInset = pInset5;
			}
			
			if (itemPopUp.gameObject.activeSelf) {
				itemPopUp.Reposition ();
			}
			
			// Multiplying by 1.0f forces float division. For example, health 30 of 120 gives 0.25,
			// and with a 202-pixel background the bar is (202 - 2) * 0.25 = 50 pixels wide.
			float healthPercent = (hero.health * 1.0f / hero.maxHealth);
			Rect pInset6 = healthBar.pixelInset;
			pInset6.width = (healthBarBackground.pixelInset.width - 2) * healthPercent;
			healthBar.pixelInset = pInset6;
			
			Color dgColor = damageGlow.color;
			dgColor.a = Mathf.SmoothStep (0.45f, 0.0f, sshDamageGlow.GetPercentage ());
			damageGlow.color = dgColor;
			
			Rect heartScreenPos = heart.GetScreenRect ();
			// Converts the point 14 pixels below the heart icon's bottom edge to world space
			// through the above-the-GUI camera. The local z is then forced to 200, so only x and y
			// follow the heart.
			Vector3 pos = hero.ui.aboveTheGuiCamera.ScreenToWorldPoint (new Vector3 (heartScreenPos.center.x, heartScreenPos.yMin - 14, 0));
			soul.transform.position = pos;
			Vector3 soulLocalPos = soul.transform.localPosition;
			soulLocalPos.z = 200;
			soul.transform.localPosition = soulLocalPos;
			
			// While the controller button is shown, it is pinned to a fixed offset of 7, 103
			// pixels.
			if (interactionText.controllerButton.gameObject.activeSelf) {
				Vector2 pOffset = interactionText.controllerButton.pixelOffset;
				pOffset.x = 7;
				pOffset.y = 103;
				interactionText.controllerButton.pixelOffset = pOffset;
			}
		}
	}
}
