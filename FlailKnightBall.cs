/*
 * The flail ball's hit logic: each frame it finds overlapping hero or shield colliders and
 * damages, blocks or knocks back each hero. A hero who is hit goes into heroesRecentlyHit for 0.5
 * seconds. That list keeps a hero from being hit again by the ball during that time, and it also
 * stops the hero's own body and their shield from both counting in the same sweep. Start also
 * gives the glow a random colour.
 */
using UnityEngine;
using System.Collections.Generic;

public class FlailKnightBall : MonoBehaviour 
{
	public FlailKnight flailKnight;

	public SpriteRenderer glow;

	public AudioSource hitSound;
	public AudioSource wooshSound;
	public List<Hero> heroesRecentlyHit = new List<Hero>();
	private Collider2D[] colliders = new Collider2D[20];

	public void Start()
	{
		// The glow channels get 1, a random value and 0 in a random order. For example, index 2
		// sets red to 0 from the list [1, x, 0]; index 0 of what is left, [1, x], then sets green
		// to 1, and blue takes x.
		List<float> colorValues = new List<float>();
		colorValues.Add(1);
		colorValues.Add(UnityEngine.Random.Range(0f, 1f));
		colorValues.Add(0);
		int colorIndex = UnityEngine.Random.Range(0, 3);
		Color color = glow.color;
		color.r = colorValues[colorIndex];
		glow.color = color;
		colorValues.RemoveAt(colorIndex);
		colorIndex = UnityEngine.Random.Range(0, 2);

		Color color1 = glow.color;
		color1.g = colorValues[colorIndex];
		glow.color = color1;
		colorValues.RemoveAt(colorIndex);

		Color color2 = glow.color;
		color2.b = colorValues[0];
		glow.color = color2;


	}
	public void Update()
	{
		// Up to 20 colliders are gathered, with the collider's x extent as the radius. The layer
		// mask limits which objects are found.
		int numColliders = Physics2D.OverlapCircleNonAlloc(transform.position, GetComponent<CircleCollider2D>().bounds.extents.x, colliders, 1056768);
		for(int colliderCount = 0; colliderCount < numColliders; colliderCount++)
		{
			Collider2D coll = colliders[colliderCount];
			if(coll)
			{
				Hero hero = coll.gameObject.GetComponent<Hero>();
				Shield shield = coll.gameObject.GetComponent<Shield>();
				Vector3 floatingTextSpawnPoint = Vector3.zero;
				Vector3 contactPoint = (transform.position + coll.gameObject.transform.position) * 0.5f;
				if(hero != null)
				{

					if(heroesRecentlyHit.Contains(hero))
					{
						// Clearing hero here skips the knockback below for a hero who was already
						// struck.
						hero = null;
					}
					else if(hero.CanTakeDamage())
					{
						if(hero.CanBlockExplosion(transform.position))
						{
							hero.stats.shieldBlocks++;
							hero.shield.HitShield(contactPoint);
							hero.shield.Vibrate();
							FloatingText.CreateFloatingText(contactPoint, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
						}
						else
						{
							if(hero.floatingTextSpawnPoint != null)
							{
								floatingTextSpawnPoint = hero.floatingTextSpawnPoint.transform.position;
							}
							else 
							{
								floatingTextSpawnPoint = contactPoint;
							}
                            
							int damageDealt = hero.DealDamage(flailKnight.monster.baseDamage, ElementType.Physical);
							FloatingText.CreateFloatingText(floatingTextSpawnPoint, FloatingText.FormatDamageForText(damageDealt), Color.white, FloatingText.HeroTookDamageFontSize, hero);
							hero.ui.prefabMaster.CreateBloodSplat(contactPoint);
							hero.ui.EmitBloodSplashAtPosition(contactPoint);
							hero.ui.combatLog.AddEntryWithTextures(CombatLog.WrapTextWithDamageReceivedColor("<color=" + FlailKnight.fontColor + ">Flail Knight's Flail</color> smashed you for " + damageDealt + " damage."), hero.ui.combatLog.flailKnightTexture, null, null);
						}
					}
				}
				else if(shield != null && heroesRecentlyHit.Contains(shield.hero))
				{
					shield = null;
				}
				else if(shield != null)
				{
					hero = shield.hero;

					shield.HitShield(contactPoint);
					hero.shield.Vibrate();
					FloatingText.CreateFloatingText(contactPoint, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);
				}
				if(hero != null || shield != null)
				{
					if(hero == null)
					{
						hero = shield.hero;
					}
					// The push is away from the ball: when the ball is at or right of the hero,
					// the x force is -150 to -200, and otherwise it is +150 to +200.
					float randomXVel = transform.position.x >= hero.transform.position.x ? UnityEngine.Random.Range(-150f, -200f) : UnityEngine.Random.Range(150f, 200f);
					hero.GetComponent<Rigidbody2D>().AddForce(new Vector2(randomXVel, UnityEngine.Random.Range(100f, 200f)));
					heroesRecentlyHit.Add(hero);
					hero.ui.vm.PlaySoundEffect(hitSound);
					// Each hit schedules one removal 0.5 seconds later, in hit order, so
					// RemoveHero dropping the oldest entry clears the matching hero.
					Invoke("RemoveHero", 0.5f);
				}
			}
		}
	}

	public void RemoveHero()
	{
		if(heroesRecentlyHit.Count > 0)
		{
			heroesRecentlyHit.RemoveAt(0);
		}
	}

}
