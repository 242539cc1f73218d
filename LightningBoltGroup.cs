using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// A conductor's lightning: bolts stretched from startPosition to the carrot strike everything
/// within 0.8 units of the carrot at once, then fade out over 0.3 seconds.
/// </summary>
public class LightningBoltGroup : MonoBehaviour
{
	public Hero hero;
	public int damage;
	public Conductor conductor;
	public GameObject carrot; // a child, so turning the group moves it
	public Vector3 startPosition;
	public List<SpriteRenderer> bolts = new List<SpriteRenderer>();
	public SmoothStepHelper ssh;

	public void Init(Hero newHero)
	{
		hero = newHero;
		hero.levelCreator.AddToCurrentLevel(gameObject);
	}

	/// <summary>
	/// Turns the group so its x axis points at the carrot.
	/// </summary>
	public void LookAtCarrot()
	{
		Vector3 toCarrot = carrot.transform.position - transform.position;
		transform.rotation = Quaternion.Euler(0f, 0f, Mathf.Atan2(toCarrot.y, toCarrot.x) * Mathf.Rad2Deg);
	}

	public void CreateBolts()
	{
		// Each bolt is a sprite one unit long, stretched over the line and jittered a little.
		float length = Vector2.Distance(startPosition, carrot.transform.position);
		foreach (SpriteRenderer bolt in bolts) {
			bolt.transform.localPosition = new Vector3(length * 0.5f, Random.Range(-0.1f, 0.1f), 0f);
			bolt.transform.localScale = new Vector3(length, 1f, 1f);
		}

		// Layers 8-11, 13, 17, 20 and 22: monsters, heroes, loot, bombs and grenades in flight.
		Collider2D[] hit = Physics2D.OverlapCircleAll(carrot.transform.position, 0.8f, 5385984);
		PrefabMaster.PushRigidbodiesFromExplosion(hit, gameObject, damage, hero, false, false, false);

		ssh = SmoothStepHelper.CreateWithDuration(0.3f);
		Destroy(gameObject, 0.3f);
	}

	public void Update()
	{
		foreach (SpriteRenderer bolt in bolts) {
			Color color = bolt.color;
			color.a = 1f - ssh.GetPercentage();
			bolt.color = color;
		}
	}
}
