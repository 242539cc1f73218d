/*
 * A physics body chunk that belongs to a GibContainer. On start it sets centre of mass, inertia,
 * pitch and sorting, then pushes itself upward with a random force. On collision it plays a
 * landing sound at most every 0.3 seconds while sounds are allowed. During its first four seconds
 * it may also leave a stretched dark splat where it strikes a block, at most once per 0.25
 * seconds. Disabling it puts the rigidbody to sleep and mutes it. A later enable restores sound
 * after one second.
 */
using UnityEngine;

public class Gib : MonoBehaviour {
	public BloatGib bloatGib;
	public GibContainer gibContainer;
	public float stopBleedingAtTime;
	public PrefabMaster prefabMaster;
	public float timeLastSplatted;
	public GameObject centerPoint;
	/// <summary>
	/// Tells the first enable, before Start sets sounds on, apart from later re-enables, which
	/// delay sound.
	/// </summary>
	public bool hasBeenDisabledBefore;
	public bool allowSoundEffects;
	public float timeSoundEffectLastPlayed;
	public Hero hero;
	/// <summary>
	/// A value of 0 or less falls back to an inertia of 1.
	/// </summary>
	public float inertiaToUse;
	public bool hasCollidedWithSomething;
	public static Color wallSplatColor = new Color(0.18f, 0f, 0f, 0.9f);
	
	
	public void Start () {
		hasCollidedWithSomething = false;
		
		GetComponent<AudioSource>().pitch = Random.Range(0.7f, 0.9f);
		
		PolygonCollider2D polygonCollider2D = GetComponent<PolygonCollider2D>();
		BoxCollider2D boxCollider2D = GetComponent<BoxCollider2D>();
		// An enabled polygon collider takes its centre of mass from centerPoint; otherwise a box
		// collider's offset is used; with neither, the centre is left as it is.
		if (polygonCollider2D != null && polygonCollider2D.enabled) {
			GetComponent<Rigidbody2D>().centerOfMass = new Vector2(centerPoint.transform.localPosition.x, centerPoint.transform.localPosition.y);
		} else if (boxCollider2D != null) {
			GetComponent<Rigidbody2D>().centerOfMass = boxCollider2D.offset;
		}
		GetComponent<Rigidbody2D>().inertia = inertiaToUse > 0f ? inertiaToUse : 1f;
		
		// gibContainer must already be assigned here, since hero and everything that follows
		// depend on it.
		hero = gibContainer.hero;
		
		Decal decal = GetComponent<Decal>();
		if (decal != null) {
			decal.Init(hero.levelCreator.currentLevelContainer.GetComponent<LevelCreatorRoom>());
		}
		
		allowSoundEffects = true;
		// Set well in the past so the first splat is not held back by the 0.25-second spacing.
		timeLastSplatted = -10f;
		stopBleedingAtTime = Time.time + 4f;
		prefabMaster = hero.ui.prefabMaster;
		// The shared counter gives each new gib the next sorting order, so later gibs draw above
		// earlier ones.
		GetComponent<SpriteRenderer>().sortingOrder = prefabMaster.gibLayers;
		prefabMaster.gibLayers++;
		
		GetComponent<AudioSource>().volume = 0.75f;
		
		if (Random.Range(0,2) == 0) {
			GetComponent<SpriteRenderer>().sortingLayerName = "PathDwellers0";
		}
		
		// x is between -100 and 100 and y between 100 and 200, so the push is always upward.
		GetComponent<Rigidbody2D>().AddForce(new Vector2(Random.Range(-100f, 100f), Random.Range(100f, 200f)));
	}
	
	public void DestroyParticleSystems() {
		// Includes inactive children; only the ParticleSystem components are removed, and the
		// gib's audio volume is then set to 0.
		ParticleSystem[] particleSystems = gameObject.GetComponentsInChildren<ParticleSystem>(true);
		foreach (ParticleSystem particleSystem in particleSystems) {
			Destroy(particleSystem.GetComponent<ParticleSystem>());
		}
		GetComponent<AudioSource>().volume = 0;
	}
	
	public void OnDisable () {
		GetComponent<Rigidbody2D>().Sleep();
		hasBeenDisabledBefore = true;
		allowSoundEffects = false;
	}
	
	public void OnEnable () {
		if (hasBeenDisabledBefore) {
			// On later enables, sound stays off for one second through the AllowSoundEffects
			// callback.
			Invoke("AllowSoundEffects", 1f);
		}
	}
	
	public void AllowSoundEffects () {
		allowSoundEffects = true;
	}
	
	public void OnCollisionEnter2D (Collision2D coll) {
		// Angular drag is raised to 1 on the first contact only.
		if (!hasCollidedWithSomething) {
			GetComponent<Rigidbody2D>().angularDrag = 1f;
			hasCollidedWithSomething = true;
		}
		
		if (allowSoundEffects && Time.time >= timeSoundEffectLastPlayed + 0.3f) {
			if (bloatGib && bloatGib.enabled) {
				hero.ui.vm.PlaySoundEffect(hero.ui.soundHelper.bloatGibLandingSound);
			} else {
				hero.ui.vm.PlaySoundEffect(hero.ui.soundHelper.gibLandingSound);
			}
			timeSoundEffectLastPlayed = Time.time;
		}
		
		// A splat needs all of these: still inside the four-second bleed window, at least 0.25
		// seconds since the last splat, a centerPoint, a Block tag, and an object not named
		// LockedBlock(Clone).
		if (Time.time <= stopBleedingAtTime && Time.time >= timeLastSplatted + 0.25f && centerPoint != null && coll.gameObject.CompareTag("Block") && coll.gameObject.name != "LockedBlock(Clone)") {
			if (Mathf.Abs(GetComponent<Rigidbody2D>().velocity.x) >= 0.1f || Mathf.Abs(GetComponent<Rigidbody2D>().velocity.y) >= 0.1f) {
				GameObject block = coll.gameObject;
				GameObject splat = prefabMaster.CreateBloodSplat(coll.contacts[0].point);
				// CreateBloodSplat may return nothing; then timeLastSplatted is left unchanged.
				if (splat) {
					SpriteRenderer splatSprite = splat.GetComponent<SpriteRenderer>();
					splatSprite.color = wallSplatColor;
					splatSprite.sortingLayerName = "Ground";
					splatSprite.sortingOrder = 2;
					Vector3 rotationAdjustment = splat.transform.localEulerAngles;
					rotationAdjustment.z = 0f;
					splat.transform.localEulerAngles = rotationAdjustment;
					// The splat is shrunk evenly, then squashed in y and stretched in x. Example:
					// scale 1 times 0.7 gives 0.7, then x becomes about 0.88 and y about 0.42.
					splat.transform.localScale *= Random.Range(0.6f, 0.8f);
					Vector3 scaleAdjustment = splat.transform.localScale;
					scaleAdjustment.y *= Random.Range(0.55f, 0.65f);
					scaleAdjustment.x *= Random.Range(1.15f, 1.35f);
					splat.transform.localScale = scaleAdjustment;
					// A line cast from the gib's centre to the block's centre on layer mask 1
					// finds the wall face; the splat moves there only if the cast hits.
					RaycastHit2D hit = Physics2D.Linecast(centerPoint.transform.position, block.transform.position, 1);
					if (hit) {
						splat.transform.position = hit.point;
					}
					float distanceXToBlock = Mathf.Abs(hit.point.x - block.transform.position.x);
					float distanceYToBlock = Mathf.Abs(hit.point.y - block.transform.position.y);
					// A hit farther from the block centre in x than in y means a side face, so the
					// streak is turned 90 degrees. Example: offsets of 0.5 in x and 0.1 in y give
					// a rotation.
					if (distanceXToBlock > distanceYToBlock) {
						Vector3 rotationAdjustment2 = splat.transform.localEulerAngles;
						rotationAdjustment2.z = 90f;
						splat.transform.localEulerAngles = rotationAdjustment2;
					}
					scaleAdjustment = splat.transform.localScale;
					scaleAdjustment.x *= (Random.Range(0, 2) == 0 ? 1 : -1);
					scaleAdjustment.y *= (Random.Range(0, 2) == 0 ? 1 : -1);
					splat.transform.localScale = scaleAdjustment;
					
					timeLastSplatted = Time.time;
				}
			}
		}
	}
}
