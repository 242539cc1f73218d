/*
 * A glow sprite that Execute starts at zero alpha. LateUpdate then fades it from 0.5 down to 0
 * over duration seconds, after which it disables itself and its sprite. Each LateUpdate also moves
 * the hero UI's coin, key and soul glows over their HUD icons.
 */
using UnityEngine;

public class GuiIconGlow : MonoBehaviour {
	public SpriteRenderer sprite;
	public float duration;
	public SmoothStepHelper ssh;
	public Hero hero;
	
	public void Execute() {
		ssh = SmoothStepHelper.CreateWithDuration(duration);
		Color color = sprite.color;
		color.a = 0f;
		sprite.color = color;
		
		sprite.enabled = true;
		enabled = true;
	}
	
	public void LateUpdate () {
		Color color = sprite.color;
		color.a = Mathf.SmoothStep(0.5f, 0f, ssh.GetPercentage());
		sprite.color = color;
		
		UpdateCoinIconGlowPosition();
		
		if (ssh.IsDone()) {
			sprite.enabled = false;
			enabled = false;
		}
	}
	
	public void UpdateCoinIconGlowPosition() {
		if (hero == null) {
			hero = Hero.GetHero();
		}
		if (hero.ui.coinIconGlow.enabled) {
			GUITexture coinSprite = hero.ui.collectablesText.coin;
			// The icon's inset is counted from the right edge, so centre x equals screen width
			// minus the inset minus half the width. Example: 1920 - 100 - 20 gives 1800.
			float x = Screen.width - Mathf.Abs(coinSprite.pixelInset.x) - Mathf.Abs(coinSprite.pixelInset.width) * 0.5f;
			float y = coinSprite.pixelInset.y + coinSprite.pixelInset.height * 0.5f;
			hero.ui.coinIconGlow.transform.position = hero.ui.aboveTheGuiCamera.ScreenToWorldPoint(new Vector2(x, y));
			Vector3 localPos = hero.ui.coinIconGlow.transform.localPosition;
			localPos.z = -1f;
			hero.ui.coinIconGlow.transform.localPosition = localPos;
		}
		if (hero.ui.keyIconGlow.enabled) {
			GUITexture keySprite = hero.ui.collectablesText.smallKeyTexture;
			// The key glow is shifted a further 8 pixels to the right.
			float x = Screen.width - Mathf.Abs(keySprite.pixelInset.x) - Mathf.Abs(keySprite.pixelInset.width) * 0.5f + 8f;
			float y = keySprite.pixelInset.y + keySprite.pixelInset.height * 0.5f;
			hero.ui.keyIconGlow.transform.position = hero.ui.aboveTheGuiCamera.ScreenToWorldPoint(new Vector2(x, y));
			Vector3 localPos = hero.ui.keyIconGlow.transform.localPosition;
			localPos.z = -1f;
			hero.ui.keyIconGlow.transform.localPosition = localPos;
		}
		
		if (hero.ui.soulIconGlow.enabled) {
			hero.ui.soulIconGlow.transform.position = hero.ui.collectablesText.soul.transform.position;
			Vector3 localPos = hero.ui.soulIconGlow.transform.localPosition;
			localPos.z = -1f;
			hero.ui.soulIconGlow.transform.localPosition = localPos;
		}
	}
}
