/*
 * Serializable record of one consumable stack with its equip and wheel-slot state.
 */
using UnityEngine;

using System;

[Serializable]
public class SavedConsumable
{
	public string consumableType; // eg "CBomb"
	public int quantity;
	public bool isEquipped;
	/// <summary>
	/// Stays -1 unless a slot index is assigned.
	/// </summary>
	public int weaponWheelSlotIndex = -1;
}
