/*
 * Places up to four player HUDs side by side around the screen centre every frame. Each HUD is
 * assumed to be as wide as the first one's background. Only each HUD's local x is written, in
 * viewport units, and y and z are kept. With one HUD, or with more than four, no HUD is moved.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerHudManager : MonoBehaviour
{
	public List<PlayerHud> huds = new List<PlayerHud> ();
	public void UpdateHudPositions () {
		// huds[0] is read before the count is checked, so the list must hold at least one HUD when
		// this runs.
		float hudx = huds[0].background.pixelInset.width;
		int halfW = Mathf.RoundToInt (Screen.width * 0.5f);
		float hud1x = 0;
		float hud2x = 0;
		float hud3x = 0;
		float hud4x = 0;
		int hudPadding = 10;
		switch (huds.Count) {
			// Two HUDs meet at the centre with a 10-pixel gap. On a 1920-wide screen with
			// 200-pixel HUDs, the first starts at 960 - 5 - 200 = 755 and the second at 965.
			case 2:
				// --[#1][  ][#2]--
				hud1x = halfW - hudPadding * 0.5f - hudx;
				huds[0].transform.localPosition = new Vector3 (hud1x / Screen.width, huds[0].transform.localPosition.y, huds[0].transform.localPosition.z);
				hud2x = halfW + hudPadding * 0.5f;
				huds[1].transform.localPosition = new Vector3 (hud2x / Screen.width, huds[1].transform.localPosition.y, huds[1].transform.localPosition.z);
				break;
			// The middle HUD is centred, and each neighbour is one width plus 10 pixels away from
			// it.
			case 3:
				// --[#1][#2][#3]--
				hud1x = halfW - hudx * 0.5f - hudPadding - hudx;
				huds[0].transform.localPosition = new Vector3 (hud1x / Screen.width, huds[0].transform.localPosition.y, huds[0].transform.localPosition.z);
				hud2x = halfW - hudx * 0.5f;
				huds[1].transform.localPosition = new Vector3 (hud2x / Screen.width, huds[1].transform.localPosition.y, huds[1].transform.localPosition.z);
				hud3x = halfW + hudx * 0.5f + hudPadding;
				huds[2].transform.localPosition = new Vector3 (hud3x / Screen.width, huds[2].transform.localPosition.y, huds[2].transform.localPosition.z);
				break;
			// Two pairs sit 5 pixels either side of the centre, with 10 pixels between the HUDs of
			// each pair.
			case 4:
				// --[#1][#2][  ][#3][#4]--
				hud1x = halfW - hudPadding * 0.5f - hudx - hudPadding - hudx;
				huds[0].transform.localPosition = new Vector3 (hud1x / Screen.width, huds[0].transform.localPosition.y, huds[0].transform.localPosition.z);
				hud2x = halfW - hudPadding * 0.5f - hudx;
				huds[1].transform.localPosition = new Vector3 (hud2x / Screen.width, huds[1].transform.localPosition.y, huds[1].transform.localPosition.z);
				hud3x = halfW + hudPadding * 0.5f;
				huds[2].transform.localPosition = new Vector3 (hud3x / Screen.width, huds[2].transform.localPosition.y, huds[2].transform.localPosition.z);
				hud4x = halfW + hudPadding * 0.5f + hudx + hudPadding;
				huds[3].transform.localPosition = new Vector3 (hud4x / Screen.width, huds[3].transform.localPosition.y, huds[3].transform.localPosition.z);
				break;
			case 1:
			default:
				break;
		}
	}
	public void LateUpdate () {
		UpdateHudPositions ();
	}
}
