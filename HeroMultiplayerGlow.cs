/*
 * Tints a glow sprite by player color and keeps it unrotated in world space.
 */
using UnityEngine;

public class HeroMultiplayerGlow : MonoBehaviour {

	public SpriteRenderer sr;
	public Color green;
	public Color red;
	public Color blue;
	public Color turquoise;
	public Color pink;
	public Color purple;
	public Color orange;
	public Color yellow;

	public void SetColor(PlayerColor pc) {
		// A PlayerColor with no case here leaves the sprite's current color unchanged.
		switch (pc) {
			case PlayerColor.Green 		: sr.color = green; 	break;
			case PlayerColor.Red 		: sr.color = red; 		break;
			case PlayerColor.Blue 		: sr.color = blue; 		break;
			case PlayerColor.Turquoise 	: sr.color = turquoise; break;
			case PlayerColor.Pink 		: sr.color = pink; 		break;
			case PlayerColor.Purple 	: sr.color = purple; 	break;
			case PlayerColor.Orange 	: sr.color = orange; 	break;
			case PlayerColor.Yellow 	: sr.color = yellow; 	break;
		}
	}

	public void LateUpdate () {
		// This runs after Update, so any rotation from parents this frame is cancelled and the
		// glow stays upright.
		transform.rotation = Quaternion.identity;
	}
}
