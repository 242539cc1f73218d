/*
 * Flashes a glow over a HUD icon whenever the matching hero count rises. Start records the hero's
 * health, coins, keys and souls, and each LateUpdate compares the current values with them. Any
 * count that grew restarts a 0.66-second fade, and every frame rewrites all four glow alphas from
 * their helpers. Start reads hud.hero, so the HUD must already have its hero by then.
 */
using UnityEngine;

public class PlayerHudGlowHelper : MonoBehaviour
{
	public PlayerHud hud;
	public GUITexture heartGlow;
	public GUITexture coinGlow;
	public GUITexture keyGlow;
	public GUITexture soulGlow;
	public GUITexture swordGlow;
	public SmoothStepHelper sshHeartGlow;
	public SmoothStepHelper sshCoinGlow;
	public SmoothStepHelper sshKeyGlow;
	public SmoothStepHelper sshSoulGlow;
	public SmoothStepHelper sshSwordGlow;
	public int lastHealthCount;
	public int lastCoinCount;
	public int lastKeyCount;
	public int lastAttackCount;
	public int lastSoulCount;
	public void Start () {
		lastHealthCount = hud.hero.health;
		lastCoinCount = hud.hero.coins;
		lastKeyCount = hud.hero.smallKeys;
		lastSoulCount = hud.hero.souls;
		
		this.sshHeartGlow = SmoothStepHelper.CreateWithDuration (0.01f);
		this.sshCoinGlow = SmoothStepHelper.CreateWithDuration (0.01f);
		this.sshKeyGlow = SmoothStepHelper.CreateWithDuration (0.01f);
		this.sshSoulGlow = SmoothStepHelper.CreateWithDuration (0.01f);
	}
	
	public void LateUpdate () {
		// Only rises are stored. After health drops from 100 to 90, climbing back to 95 shows no
		// glow, but reaching 101 does.
		if (hud.hero.health > lastHealthCount) {
			sshHeartGlow = SmoothStepHelper.CreateWithDuration (0.66f);
			lastHealthCount = hud.hero.health;
		}
		if (hud.hero.coins > lastCoinCount) {
			sshCoinGlow = SmoothStepHelper.CreateWithDuration (0.66f);
			lastCoinCount = hud.hero.coins;
		}
		if (hud.hero.smallKeys > lastKeyCount) {
			sshKeyGlow = SmoothStepHelper.CreateWithDuration (0.66f);
			lastKeyCount = hud.hero.smallKeys;
		}
		// Souls also glow when they fall from a positive count to zero. The zero is stored, so the
		// next gain glows again.
		if (hud.hero.souls > lastSoulCount || (lastSoulCount > 0 && hud.hero.souls == 0)) {
			sshSoulGlow = SmoothStepHelper.CreateWithDuration (0.66f);
			lastSoulCount = hud.hero.souls;
		}
		
		Color hColor = heartGlow.color;
		// Alpha runs from 0.5 at the start of the fade down to 0 at its end.
		hColor.a = Mathf.SmoothStep (0.5f, 0.0f, sshHeartGlow.GetPercentage ());
		heartGlow.color = hColor;
		Color cColor = coinGlow.color;
		cColor.a = Mathf.SmoothStep (0.5f, 0.0f, sshCoinGlow.GetPercentage ());
		coinGlow.color = cColor;
		Color kColor = keyGlow.color;
		kColor.a = Mathf.SmoothStep (0.5f, 0.0f, sshKeyGlow.GetPercentage ());
		keyGlow.color = kColor;
		Color aColor = soulGlow.color;
		aColor.a = Mathf.SmoothStep (0.5f, 0.0f, sshSoulGlow.GetPercentage ());
		soulGlow.color = aColor;
	}
}
