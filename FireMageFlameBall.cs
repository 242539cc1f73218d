/*
 * A flame ball that flies to its carrot at 7.5 units per second and explodes on the first hero it
 * touches. The explosion spawns an effect, leaves a scorch mark and pushes nearby rigidbodies
 * using the ball's damage. The ball's particles are then stopped and get their own timed destroy.
 * A ball that hits nothing is destroyed 20 s after Init.
 */
using System;
using UnityEngine;

public class FireMageFlameBall : MonoBehaviour
{
    public GameObject carrot;

    public GameObject explosionPrefab;

    public bool hasHitSomething;

    public ParticleSystem particles;

    public FireMageFlameBallParticles fireMageFlameBallParticles;

    public int damage;

    public Hero hero;

    public void Init(Hero newHero)
    {
        this.hero = newHero;
        this.gameObject.SetActive(true);
        this.hero.levelCreator.AddToCurrentLevel(this.gameObject);
        base.Invoke("DestroyGameObject", 20f);
        this.hero.ui.vm.PlaySoundEffect(this.GetComponent<AudioSource>());
    }

    public void Update()
    {
        // The carrot is a fixed point set by the caster, and MoveTowards stops exactly on it
        // without overshooting.
        base.transform.position = Vector3.MoveTowards(base.transform.position, this.carrot.transform.position, 7.5f * Time.deltaTime);
    }

    public void OnTriggerEnter2D(Collider2D coll)
    {
        ProcessTrigger(coll);
    }

    private void ProcessTrigger(Collider2D coll)
    {
        // hasHitSomething limits each ball to one explosion even if several hero colliders enter.
        // Colliders without a Hero component are ignored.
        if (!this.hasHitSomething && coll.gameObject.GetComponent<Hero>() != null)
        {
            this.hasHitSomething = true;
            FireMageFlameBallExplosion explosion = ((GameObject)UnityEngine.Object.Instantiate(this.explosionPrefab, base.transform.position, Quaternion.identity)).GetComponent<FireMageFlameBallExplosion>();
            explosion.Init(this.hero);
            // Collects colliders within a radius of 0.8 around the ball, filtered by a fixed layer
            // mask.
            Collider2D[] collidersHit = Physics2D.OverlapCircleAll(base.transform.position, 0.8f, 5384704);
            hero.ui.prefabMaster.CreateScorchMark(base.transform.position);
            PrefabMaster.PushRigidbodiesFromExplosion(collidersHit, base.gameObject, this.damage, this.hero, false, false, false); ;
            // Disabling stops Update and also runs OnDisable, which destroys the object.
            base.enabled = false;
            this.hero.levelCreator.AddToCurrentLevel(this.particles.gameObject);
            // Stopping emission lets existing particles fade before FireMageFlameBallParticles
            // removes them 0.6 s later.
            this.particles.enableEmission = false;
            this.fireMageFlameBallParticles.DestroyInAMoment();
            base.Invoke("DestroyGameObject", 0.5f);
        }
    }

    public void DestroyGameObject()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public void OnDisable()
    {
        this.DestroyGameObject();
    }
}
