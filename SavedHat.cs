/*
 * A hat record that inherits every field and behaviour from SavedShield unchanged.
 */
using UnityEngine;
using System;

[Serializable]
public class SavedHat : SavedShield
{

}
