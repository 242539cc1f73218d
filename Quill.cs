/*
 * Projectile that homes on the carrot object at 10 units per second. It damages and knocks back
 * the first monster it touches, and destroys itself on that hit or after 0.4 seconds, whichever
 * comes first.
 */
using UnityEngine;

public class Quill : MonoBehaviour {
	public GameObject carrot;
	public bool hasHitSomething;
	
	public void Start() {
		Invoke("DestroyQuill", 0.4f);
	}

	public void Update() {
		if (!hasHitSomething) {
			transform.position = Vector3.MoveTowards(transform.position, carrot.transform.position, 10f*Time.deltaTime);
		}
	}

	public void OnTriggerEnter2D(Collider2D coll) {
		// The flag stops a second hit before the deferred Destroy takes effect.
		if (!hasHitSomething) {
			switch (coll.gameObject.layer) {
				case 8: // Monsters
					hasHitSomething = true;
					Monster m = coll.gameObject.GetComponent<Monster>();
					m.DealDamage(2, DamageImpactType.Ranged, gameObject);
					float xComponent = UnityEngine.Random.Range(45f,55f);
					// Negating x pushes a monster on the quill's left further left; the upward
					// force is 70 to 80.
					if (m.transform.localPosition.x < transform.position.x) {
						xComponent *= -1f;
					}
					float yComponent = UnityEngine.Random.Range(70f,80f);
					m.gameObject.GetComponent<Rigidbody2D>().AddForce(new Vector2(xComponent, yComponent));
					DestroyQuill();
					break;
			}
		}
	}

	public void DestroyQuill() {
		Destroy(gameObject);
	}
}
