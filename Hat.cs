/*
 * A garment subtype whose hideHair flag tells Equip whether the hero's hair is shown.
 */
using UnityEngine;

[System.Serializable]
public class Hat : Garment {
	public bool hideHair;
}
