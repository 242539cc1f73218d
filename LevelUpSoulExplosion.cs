using UnityEngine;

/// <summary>
/// Blast at the hero when the souls fill up: everything on layerMask within radius is pushed away
/// (PrefabMaster pushes 1.5 times harder for an object of this name).
/// </summary>
public class LevelUpSoulExplosion : MonoBehaviour
{
	public float radius = 2.5f;
	public int damage;
	public int layerMask = 1 << 8;

	public void Execute(Hero hero)
	{
		transform.position = hero.transform.position;
		Collider2D[] colliders = Physics2D.OverlapCircleAll((Vector2)hero.transform.position, radius, layerMask);
		PrefabMaster.PushRigidbodiesFromExplosion(colliders, gameObject, damage, hero, false, false, false);
	}
}
