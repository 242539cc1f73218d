/*
 * A garment subtype with no fields of its own; Equip hangs it from the hero's neck.
 */
using UnityEngine;

[System.Serializable]
public class Hair : Garment {

}
