/*
 * Inspector-set data for a named unique item: move speed and two damage reductions.
 */
using System;
using UnityEngine;

[Serializable]
public class UniqueEquipment : MonoBehaviour
{

	public string uniqueName;
	public int movementSpeed;
	public int archerDamageReduction;
	public int fireMageDamageReduction;
}
