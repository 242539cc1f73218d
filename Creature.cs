/*
 * Shared creature state: health, hit times per damage source, burning and flinch status. It also
 * holds icicle sprites that can be shown and later shattered into particle bursts.
 */
using UnityEngine;
using System.Collections.Generic;

public class Creature : MonoBehaviour {
	
	public Hero hero;
	
	public bool isAlive;
	public GameObject floatingTextSpawnPoint;
	public int health;
	public int maxHealth;
	public int baseDamage;
	public float timeLastHitBySpikes;
	public float timeLastHitByFire;
	public float timeLastHitByPinwheel;
	public float timeLastHitByHydraWater;
	public CreatureOnFire onFire;
	public bool isFlinching;
	public LevelUpVial drinkingVial;
	public List<SpriteRenderer> icicles = new List<SpriteRenderer>();	
	public CreatureHealthBar healthBar;
	public bool iciclesAreActive;
	
	public bool CanTakeFireDamage()
	{
		// Fire can hit a living creature at most once every 0.6 s. A creature hit at 10.0 can burn
		// again from 10.6.
		return isAlive && (Time.time - timeLastHitByFire) >= 0.6f;
	}
	
	public void ActivateIcicles()
	{
		foreach(SpriteRenderer icicle in icicles)
		{
			if (icicle != null)
			{
				icicle.gameObject.SetActive(true);
			}
		}
		iciclesAreActive = true;
	}
	
	public void ShatterIcicles()
	{
		if (iciclesAreActive)		{
			if (hero == null)
			{
				hero = Hero.GetHero();
			}
			MyUI ui = hero.ui;
			foreach(SpriteRenderer icicle in icicles)
			{
				// One shared particle system is moved to each icicle in turn and emits five
				// particles there.
				ui.icicleShattering.transform.position = icicle.transform.position;
				ui.icicleShattering.Emit(5);
			}
		}
	}
}
