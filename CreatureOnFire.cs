/*
 * A burning effect attached to a creature. FlameOn ramps particle emission to 120 over 0.25 s.
 * When a ramp-up ends, FlameOff is scheduled 3 to 5 s later and ramps emission down over 0.5 s.
 * While particles emit, it damages the creature's Monster whenever the fire cooldown allows,
 * crediting the hero. After the ramp-down it disables itself and destroys its object 0.7 s later,
 * clearing the creature's link.
 */
using UnityEngine;

public class CreatureOnFire : MonoBehaviour {
	
	public SmoothStepHelper ssh;
	public ParticleSystem ps;
	public bool flamesOn;
	public Creature creature;
	public int damage;
	public Hero hero;
	
	public void FlameOn(Hero newHero)
	{
		if (hero == null)
		{
			hero = newHero;
		}
		// Cancelling pending invokes drops any scheduled FlameOff or destroy, so re-igniting keeps
		// the fire alive.
		CancelInvoke();
		ssh = SmoothStepHelper.CreateWithDuration(0.25f);
		flamesOn = true;
		GetComponent<CreatureOnFire>().enabled = true;
	}
	
	public void FlameOff()
	{
		ssh = SmoothStepHelper.CreateWithDuration(0.5f);
		flamesOn = false;
		GetComponent<CreatureOnFire>().enabled = true;
	}
	
	public void Update()
	{
		if (flamesOn)
		{
			ps.emissionRate = Mathf.RoundToInt(Mathf.SmoothStep(0.0f, 120.0f, ssh.GetPercentage()));
		}
		else
		{
			ps.emissionRate = Mathf.RoundToInt(Mathf.SmoothStep(120.0f, 0.0f, ssh.GetPercentage()));
		}
		if (ps.emissionRate > 0 && creature != null)
		{
			Monster monster = creature.GetComponent<Monster>();
			if (monster != null && monster.CanTakeFireDamage())
			{
				hero.stats.damageDealt += damage;
				monster.DealDamage(damage, DamageImpactType.Ranged, base.gameObject, false, hero);
				hero.passives.GiveHealthOnHit();
				Vector3 position = monster.floatingTextSpawnPoint != null ? monster.floatingTextSpawnPoint.transform.position : monster.transform.position;
				FloatingText.CreateFloatingText(position, FloatingText.FormatDamageForText(damage), Color.white, FloatingText.DamageDealtFontSize, hero);
				monster.timeLastHitByFire = Time.time;
	            string enemyName = CombatLog.FormatStringWithColorTag(monster.gameObject.name);
	            hero.ui.combatLog.AddEntryWithTextures(enemyName + " was burnt for " + damage + " damage.", hero.ui.combatLog.creatureFlameTexture, null, null);
			}
		}
		if (Time.time >= ssh.endTime)
		{
			if (flamesOn)
			{
				if (!IsInvoking("FlameOff"))
				{
					InvokeFlameOff();
				}
			}
			else
			{
				Invoke("DestroyGameObject", 0.7f);
				GetComponent<CreatureOnFire>().enabled = false;
			}
		}
	}
	
	public void DestroyGameObject()
	{
		creature.onFire = null;
		// Minus 2 lies at least 2 s in the past, so the next fire hit is allowed at once.
		creature.timeLastHitByFire = -2;
		Destroy(this.gameObject);
	}
	
	public void InvokeFlameOff()
	{
		CancelInvoke();
		Invoke("FlameOff", Random.Range(3.0f, 5.0f));
	}
	
	public void InvokeDestroy()
	{
		Invoke("DestroyGameObject", 0.7f);
	}
}
