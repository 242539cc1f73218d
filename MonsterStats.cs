/*
 * Holds a health and damage pair; CreateCopy returns a separate instance, so edits to it leave the
 * original unchanged.
 */
using System;

[Serializable]
public class MonsterStats
{
	public int health;
	public int damage;

	public void SetStats(int newHealth, int newDamage)
	{
		health = newHealth;
		damage = newDamage;
	}

	public MonsterStats CreateCopy()
	{
		MonsterStats copy = new MonsterStats();
		copy.SetStats(health, damage);
		return copy;
	}
}
