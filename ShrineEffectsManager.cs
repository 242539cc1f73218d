/*
 * Holds one flag per shrine effect and the list of running ShrineEffect objects. For each stone
 * type it either extends the running effect's timer or creates a new child GameObject with a
 * ShrineEffect.
 */
using UnityEngine;
using System.Collections.Generic;

public class ShrineEffectsManager : MonoBehaviour
{
	public static ShrineEffectsManager Global;

	public Hero hero;

	// Effects:
	public bool healthRegenEffectIsActive;
	public bool doubleDamageEffectIsActive;
	public bool hasteEffectIsActive;
	public bool wealthEffectIsActive;
	public bool coldEffectIsActive;
	public bool fireEffectIsActive;

	public List<ShrineEffect> effects = new List<ShrineEffect>();

	private void Awake() {
		Global = this;
	}

	public void CreateEffectWithStoneType(ShrineStoneType newStoneType) {
		// If an effect of this type is already running, its helper is extended by 60 seconds and
		// no new object is created.
		for(int i = 0; i < effects.Count; i++) {
			ShrineEffect se = effects[i];
			if (se.stoneType == newStoneType) {
				se.ssh.ExtendDuration(60f); // I won't need the return value here for now.
				return;
			}
		}

		// The new effect object is parented under this manager and named after its stone type.
		GameObject go = new GameObject();
		go.name = "ShrineEffect" + newStoneType;
		go.transform.parent = transform;

		ShrineEffect newShrineEffect = go.AddComponent<ShrineEffect>();
		newShrineEffect.Init(newStoneType);
		effects.Add(newShrineEffect);
	}
}
