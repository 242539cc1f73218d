/*
 * Holds shared state and helpers for weapons: shrine effect objects, base damage, a per-attack
 * list of creatures already hit, and a one-time response to striking something solid. Subclasses
 * override Awake, Init and ResetHeroArmPositions, and they clear creaturesAttacked and
 * hasHitSomethingSolid themselves.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Weapon2 : InventoryItem
{
    [Header("Weapon Type")]
    public WeaponType weaponType;

    [Header("Shrine Effects")]
    public GameObject doubleDamageEffect;
	public GameObject coldEffect;
	public GameObject fireEffect;

    [Header("Stats")]
    public int level;
    public int baseDamage;
    public Vector3 localPosition;
    public AudioSource equipSound;

    //Hit Something Solid
    public AudioSource hitWallSound;
    public GameObject solidHitSparksPrefab;
    public GameObject sparksPoint;
    public bool hasHitSomethingSolid;

    //melee damage
    public ArmToUse armToUse;
    /// <summary>
    /// Creatures hit during the current attack; subclasses clear it when a new attack starts.
    /// </summary>
    public List<Creature> creaturesAttacked = new List<Creature>();

	public void Vibrate(Hero h){
		h.vibrator.AddVibration (0.35f, 0.15f);
	}

	public virtual void Awake ()
	{
		hasHitSomethingSolid = false;
		baseDamage = 1;
	}
	
	public virtual void ResetHeroArmPositions ()
	{
	}
	
	public override void Init (Hero newHero)
	{
	}
	
	/// <summary>
	/// Skips monsters already in creaturesAttacked. Otherwise it deals damage, slows the monster to
	/// a tenth of its speed, and pushes it 80 to 100 along the hero's facing and 100 to 150 upward.
	/// </summary>
	public void DealMeleeDamageToMonster (Monster monster, Hero hero, int damageAmount, bool isCrit)
	{
		if (!creaturesAttacked.Contains(monster))
		{
			hero.stats.damageDealt += damageAmount;
			monster.DealDamage(damageAmount, DamageImpactType.Melee, gameObject, isCrit, hero);

			float knockbackAmount = UnityEngine.Random.Range(80f, 100f);
			if (hero.transform.localScale.x < 0f)
			{
				knockbackAmount *= -1f;
			}
			Rigidbody2D monsterRigidbody = monster.gameObject.GetComponent<Rigidbody2D>() as Rigidbody2D;
			monsterRigidbody.velocity *= 0.1f;
			monsterRigidbody.AddForce(new Vector2(knockbackAmount, UnityEngine.Random.Range(100f, 150f)));

            creaturesAttacked.Add(monster);
		}
	}
	
	/// <summary>
	/// Acts only once until a subclass clears hasHitSomethingSolid. It pushes the hero opposite its
	/// facing: facing right gives -75, which becomes -150 for an object tagged SpikedClub.
	/// sparksPoint must be set whenever the prefab is set.
	/// </summary>
	public void MeleeWeaponHitSomethingSolid (Hero hero)
	{
		if (!hasHitSomethingSolid)
		{
			hasHitSomethingSolid = true;
			hero.DealDamage(0, ElementType.SacrificialKittens);
			if (solidHitSparksPrefab != null)
			{
				GameObject.Instantiate(solidHitSparksPrefab, sparksPoint.transform.position, Quaternion.identity);
			}
			float knockBackAmount = hero.transform.localScale.x >= 0f ? -75 : 75;
			if (gameObject.tag == "SpikedClub") knockBackAmount *= 2f;
			hero.GetComponent<Rigidbody2D>().AddForce(new Vector2(knockBackAmount, 50f));
			Vibrate(hero);
			if (hitWallSound != null)
			{
				hitWallSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
				hero.ui.vm.PlaySoundEffect(hitWallSound);
			}
		}
	}
}
