/*
 * Drifts an acid cloud toward its end point, ending it after 4 to 5 seconds or on its first hit
 * with a hero, block or spikes. A hero who can take damage takes it, halved when that hero blocks.
 * DisableEmission turns off the collider, physics and particles, shrinks the collider, fades the
 * sound, and destroys the object 2.5 seconds later.
 */
using UnityEngine;

public class PoisonCloud : MonoBehaviour
{
	public GameObject carrot;
	public ParticleSystem childParticleSystem;
	public int damage;
	public Vector3 endLineToMoveTo;
	public Rigidbody2D thisRigidbody2D;

	public void Start () {
		// End cloud
		Invoke ("DisableEmission", Random.Range (4f, 5f));
	}

	public void Update () {
		// Moves to endline
		transform.position = Vector3.MoveTowards (transform.position, endLineToMoveTo, 2 * Time.deltaTime);
		// Cloud swirling
		Vector3 pLocalRotation = childParticleSystem.transform.localEulerAngles;
		// The particle child turns 20 degrees per second while the cloud moves toward the end line
		// at 2 units per second.
		pLocalRotation.z -= 20 * Time.deltaTime;
		childParticleSystem.transform.localEulerAngles = pLocalRotation;
	}

	public void OnCollisionEnter2D (Collision2D coll) {
		ProcessCollision (coll);
	}

	void ProcessCollision (Collision2D coll) {
		switch (coll.gameObject.tag) {
			case "Hero":
				Hero hero = coll.gameObject.GetComponent<Hero> ();
				if (hero.CanTakeDamage ()) {
					// Halving rounds up, so a damage of 5 becomes 3 when blocked.
					int damageToTake = hero.CanBlockExplosion (transform.position) ? Mathf.CeilToInt (damage * 0.5f) : damage;
					int damageTaken = hero.DealDamage (damageToTake, ElementType.Acid);
					FloatingText.CreateFloatingText (transform.position, FloatingText.FormatDamageForText (damageTaken), Color.white, FloatingText.HeroTookDamageFontSize, hero);
					hero.ui.combatLog.AddEntryWithTextures (CombatLog.WrapTextWithDamageReceivedColor ("<color=#9fcc00>Acid Cloud</color> corroded you for " + damageTaken + " damage."), hero.ui.combatLog.acidCloudTexture, null, null);
				}
				DisableEmission ();
				break;
			case "Block":
				DisableEmission ();
				break;
			case "Spikes":
				DisableEmission ();
				break;
		}
	}
	
	public void DisableEmission () {
		// Checking emission makes the shutdown run only once. CancelInvoke drops the timed end so
		// it cannot run the shutdown a second time.
		if (childParticleSystem.enableEmission == true) {
			CancelInvoke ();
			GetComponent<CircleCollider2D> ().enabled = false;
			GetComponent<Rigidbody2D> ().simulated = false;
			childParticleSystem.enableEmission = false;
			GetComponent<PoisonCloudColliderResizer> ().Shrink ();
			GetComponent<PoisonCloudVolumeAdjuster> ().FadeOut ();
			Invoke ("DestroyThis", 2.5f);
		}
	}
	
	public void DestroyThis () {
		Destroy (gameObject);
	}
	
	/// <summary>
	/// Disabling this component or its object destroys the cloud at once, without waiting for the
	/// fade.
	/// </summary>
	public void OnDisable () {
		DestroyThis ();
	}
}
