/*
 * A homing fireball that chases targetTransform and blows up on its first trigger contact. The
 * blast damages and knocks back each monster within its collider radius plus 10%. The fireball
 * destroys itself once the target is gone or right after exploding.
 */
using System;
using UnityEngine;

public class Fireball : MonoBehaviour
{
    public Transform targetTransform;

    public AudioClip explosionSound;

    public GameObject explosionPrefab;

    private bool exploded;

    public void Update()
    {
        if (this.targetTransform != null)
        {
            // Spins at 720 degrees per second while moving toward the target at 8 units per
            // second. The spin is clockwise (negative z) when the target is to the right and
            // counter-clockwise otherwise.
            this.transform.Rotate(0f, 0f, ((this.targetTransform.position.x >= this.transform.position.x) ? -360 : 360) * Time.deltaTime * 2f);
            this.transform.position = Vector3.MoveTowards(this.transform.position, this.targetTransform.position, 8f * Time.deltaTime);
            return;
        }
        // A null target, including a destroyed one, which Unity compares equal to null, removes
        // the fireball.
        UnityEngine.Object.Destroy(base.gameObject);
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        // exploded blocks a second explosion from any later trigger contact.
        if (this.exploded)
        {
            return;
        }
        this.exploded = true;
        AudioSource.PlayClipAtPoint(this.explosionSound, this.transform.position, 1.1f);
        UnityEngine.Object.Instantiate(this.explosionPrefab, this.transform.position, Quaternion.identity);
        // NameToLayer gives a layer index, which is shifted into a bitmask: index n becomes 1 <<
        // n.
        LayerMask layerMask = (LayerMask)LayerMask.NameToLayer("Monster");
        Collider2D[] collidersHit = Physics2D.OverlapCircleAll(this.transform.position, base.GetComponent<CircleCollider2D>().radius * 1.1f, 1 << layerMask.value);
        if (collidersHit.Length != 0)
        {
            // Damage is credited to the object found by the "Hero" tag.
            Hero hero = GameObject.FindGameObjectWithTag("Hero").GetComponent<Hero>();
            foreach (Collider2D monsterCollider in collidersHit)
            {
                // Knockback is 200 to the right when the monster is right of the blast and 100 to
                // the left otherwise, always with 200 upward.
                Vector2 force = new Vector2((this.transform.position.x < monsterCollider.transform.position.x) ? 200 : -100, 200f);
                // Integer Random.Range excludes 4, so each monster takes 1, 2 or 3 damage.
                int damage = UnityEngine.Random.Range(1, 4);
                monsterCollider.GetComponent<Monster>().DealDamage(damage, DamageImpactType.Ranged, this.gameObject, false, hero);
                monsterCollider.gameObject.GetComponent<Rigidbody2D>().AddForceAtPosition(force, new Vector2(this.transform.position.x, this.transform.position.y));
                monsterCollider.gameObject.AddComponent<MonsterIsFlinching>();
            }
        }
        UnityEngine.Object.Destroy(base.gameObject);
    }
}
