/*
 * Exposes the most recently awakened instance through a static field, with a list of axe double
 * damage effects.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class WeaponEffectsPool : MonoBehaviour
{
	public static WeaponEffectsPool Global;
	
	[Header("Double Damage")]
	public List<WeaponEffect> axeDoubleDamageEffects = new List<WeaponEffect>();
	
    void Awake()
    {
        Global = this;
    }
}
