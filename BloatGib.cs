/*
 * Runs a bloat gib fragment. For a random 2.75 to 3.25 seconds after Start, its collider is live.
 * When it hits a shield, the gib is knocked back and block effects play. When it hits a monster
 * that isn't stunned, the monster is stunned. When the time is up, particle emission and the
 * collider turn off and the component disables itself, which stops Update.
 */
using UnityEngine;
using System.Collections.Generic; 

public class BloatGib : MonoBehaviour {
	public BloatGib thisGib;
	
	public float endTime;
	
	public ParticleSystem thisParticleSystem;
	
	public PolygonCollider2D otherCollider;
	
	public AudioSource stunnedHeroSound;

	void Start () {
		this.endTime = Time.time + Random.Range(2.75f, 3.25f);
	}
	
	void Update () {
		if (Time.time >= this.endTime) {
			this.TurnOffParticlesAndCollider();
		}
	}
	
	private static Dictionary<string,int> fe;

	void OnCollisionEnter2D (Collision2D coll) {
		if (coll != null) {
			if (coll.gameObject) {
				switch(coll.gameObject.tag)
				{
				case "Shield":
					ShieldCollider shieldCollider = coll.gameObject.GetComponent<ShieldCollider>();
					
					// The velocity read and changed here belongs to the parent's Rigidbody2D.
					Rigidbody2D thisRigidBodyP = this.transform.parent.GetComponent<Rigidbody2D>();
						
					Vector2 newVelocity = thisRigidBodyP.velocity;
						
						float h = 3.0f;
						// With h 3 and an x speed of 2, the new x speed is max(4.5, 9) = 9. It is
						// multiplied by the hero's x scale, so the gib flies the way the hero
						// faces. For y, an incoming -5 gives 3 + 5 × 1.8 = 12.
						newVelocity.x = Mathf.Max(h * 1.5f, Mathf.Abs(newVelocity.x) * (h * 1.5f)) * shieldCollider.shield.hero.transform.localScale.x;
						newVelocity.y = h + Mathf.Abs(thisRigidBodyP.velocity.y) * h * 0.6f;
						thisRigidBodyP.velocity = newVelocity;
					
					this.PerformShieldBlock (shieldCollider.shield.hero);
					break;
				default:
					Monster monster = coll.gameObject.GetComponent<Monster>();
					if (monster) {
						if (monster.monsterIsStunned) {
							if (monster.monsterIsStunned.isStunned == false) {
							 	monster.monsterIsStunned.Stun ();
							}
						}
					}
					break;
				}
			}
		}
	}

	void PerformShieldBlock (Hero hero) {
		hero.shield.blockAudioSource.enabled = true;
		hero.ui.vm.PlaySoundEffect(hero.shield.blockAudioSource);
		UnityEngine.Object.Instantiate(hero.shieldBlockSparkPrefab, this.otherCollider.bounds.center, Quaternion.identity);
		hero.ShakeScreen();
		hero.shield.Vibrate();
	}
	
	void TurnOffParticlesAndCollider () {
		// The gib component is disabled last, so Update stops calling this once it has run.
		this.thisParticleSystem.enableEmission = false;
		
		if (this.otherCollider) {
			this.otherCollider.enabled = false;
		} else {
			Debug.LogWarning("BloatGib otherCollider is null!");
		}
		
		this.thisGib.enabled = false;
	}
}
