/*
 * Serializable shield record that extends SavedWeapon with a text identifier.
 */
using UnityEngine;
using System;



[Serializable]
public class SavedShield : SavedWeapon {

	public string textID;

	public SavedShield() {
	}
}
