/*
 * Serializable outfit record that adds nothing to the fields it inherits from SavedShield.
 */
using UnityEngine;
using System;

[Serializable]
public class SavedOutfit : SavedShield {

	public SavedOutfit() {
	}
}
