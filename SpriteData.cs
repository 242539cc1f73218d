/*
 * Pairs a sprite with the colour SpriteHitFlasher restores; serializable for the Inspector.
 */
using UnityEngine;

[System.Serializable]
public class SpriteData {
	public SpriteRenderer spriteRenderer;
	public Color origColor;
}
