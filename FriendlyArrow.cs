using UnityEngine;

public class FriendlyArrow : MonoBehaviour 
{
	[Header("Friendly Arrow")]
	public Hero hero;
	public Bow bow;
	public Rigidbody2D thisRigidbody;
	public Transform carrot;
	public float movespeed;
	public Collider2D thisCollider;
	public bool hasHitSomething;
	public AudioSource collidedSound;

	public SpriteRenderer arrowRenderer;
	public SpriteRenderer shadowRenderer;


	/// <summary>
	/// Aims at the carrot's position with up to 8 degrees of random spread either way.
	/// </summary>
	public void StartFlying (Hero newHero)
	{
		hero = newHero;

		// Give it just a little bit of inaccuracy.
		transform.Rotate (0, 0, Random.Range (-8.0f, 8.0f));

		// Activated before the velocity is set so the rigidbody is simulated from the start.
		gameObject.SetActive (true);
		thisRigidbody.velocity = ((Vector2)carrot.position - thisRigidbody.position).normalized * movespeed;
	}


	private void OnCollisionEnter2D (Collision2D collision)
	{
		// hasHitSomething makes only the first collision count, even if several arrive in one
		// physics step.
		if (!hasHitSomething)
		{
			// Disable the collider to prevent more hitting. 
			DisableCollider ();

			// Make the arrow go below the block. 
			MakeSpriteRenderersAppearBehindBlocks ();

			// Check for hitting a monster.
			if (collision.gameObject.CompareTag ("Block"))
				return;
			
			else if (collision.gameObject.CompareTag ("Monster"))
			{
				// Cache the monster.
				Monster monster = collision.gameObject.GetComponent <Monster> ();

				// Grab the raw base damage.
				int baseDamage = hero.baseDamage + bow.baseDamage + hero.passives.gear_bowDamage + hero.passives.gear_baseDamage;

				// Adjust it for the monster's strength.
				int adjustedDamage = hero.GetAdjustedDamage (baseDamage);

				// Check for critical hit. 
				bool isCritical = (adjustedDamage == baseDamage * 2) ? true : false;

				// Count it. 
				hero.stats.damageDealt += adjustedDamage;

				// Check for health on hit. 
				hero.passives.GiveHealthOnHit ();

				// Do it. 
				monster.DealDamage (adjustedDamage, 
					DamageImpactType.Ranged, 
					gameObject, 
					isCritical, 
					hero);

				// Log it.
				string monsterName = CombatLog.FormatStringWithColorTag (monster.gameObject.name);
				hero.ui.combatLog.AddEntryWithTextures ("Your <color=" + Bow.fontColor + ">Bow & Arrow</color> hit " + monsterName + " for " + adjustedDamage + " damage.", 
					null,
					null,
					null);

				// Destroy this arrow at this monster. Easiest way to make embedded arrows. 
				Destroy (gameObject);
			}
		}
	}


	/// <summary>
	/// Freezes the arrow where it hit: stops and pins the body and turns off the collider and this
	/// script.
	/// </summary>
	private void DisableCollider ()
	{
		thisCollider.enabled = false;
		hasHitSomething = true;
		this.enabled = false;
		thisRigidbody.velocity = Vector2.zero;
		thisRigidbody.isKinematic = true;

		// Plays at a quarter of the SFX level scaled to 0 to 1, e.g. level 8 gives 8 * 0.1 * 0.25
		// = 0.2.
		OneShotAudioPlayer.Global.PlayAudioClip (collidedSound.clip, hero.ui.vm.sfxLevel * 0.1f * 0.25f, hero);
	}


	private void MakeSpriteRenderersAppearBehindBlocks ()
	{
		// Arrow.
		arrowRenderer.sortingLayerName = "Ground";
		// The arrow sits one order above its shadow on the ground layer so the shadow stays
		// beneath it.
		arrowRenderer.sortingOrder = 1;

		// Shadow.
		shadowRenderer.sortingLayerName = "Ground";
		shadowRenderer.sortingOrder = 0;
	}
}
