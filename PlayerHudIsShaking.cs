/*
 * Jitters a HUD for a quarter second while this component is enabled, applying the same offset to
 * the player's indicator. Shake enables it and schedules StopShaking, which restores the saved
 * position, zeroes the indicator and disables it again.
 */
using UnityEngine;

public class PlayerHudIsShaking : MonoBehaviour
{
	public PlayerHud hud;
	public Vector3 origPosition;
	
	public void Shake () {
		// The position is saved only when not already shaking, so repeated hits keep the true rest
		// position. CancelInvoke then restarts the 0.25-second timer.
		if (!GetComponent<PlayerHudIsShaking>().enabled) {
			origPosition = transform.position;
		}
		
		CancelInvoke ();
		Invoke ("StopShaking", 0.25f);
		
		GetComponent<PlayerHudIsShaking>().enabled = true;
	}
	
	public void StopShaking () {
		transform.position = origPosition;
		hud.hero.ui.playerIndicators[hud.hero.player.number - 1].transform.position = Vector2.zero;
		GetComponent<PlayerHudIsShaking>().enabled = false;
	}
	
	public void LateUpdate () {
		float xOffset = Random.Range (-0.01f, 0.01f);
		float yOffset = Random.Range (-0.01f, 0.01f);
		Vector3 pos = transform.position;
		pos.x = origPosition.x + xOffset;
		pos.y = origPosition.y + yOffset;
		transform.position = pos;
		// The indicator index is the player number minus one, so player numbers start at 1.
		hud.hero.ui.playerIndicators[hud.hero.player.number - 1].transform.position = new Vector2 (xOffset, yOffset);
	}
}
