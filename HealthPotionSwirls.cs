/*
 * Spins the swirl object about its y axis while enabled, and keeps its glow at a fixed scale and
 * unrotated under the hero.
 */
using UnityEngine;

public class HealthPotionSwirls : MonoBehaviour
{
    public float rotationSpeed;

    public ParticleSystem particles;

    public HealthPotionEffectGlow glow;

    public Hero hero;

    public void EnableSwirls()
    {
        // Cancels pending DisableSwirls or DisableComponent calls, so an earlier potion's timers
        // do not cut a new one short.
        base.CancelInvoke();
        this.particles.enableEmission = true;
        base.GetComponent<HealthPotionSwirls>().enabled = true;
    }

    public void DisableSwirls()
    {
        this.particles.enableEmission = false;
        // Rotation keeps going for 3.5 seconds after emission stops.
        base.Invoke("DisableComponent", 3.5f);
    }

    public void Update()
    {
        base.transform.Rotate(0f, this.rotationSpeed * Time.deltaTime, 0f);
    }

    public void DisableComponent()
    {
        base.GetComponent<HealthPotionSwirls>().enabled = false;
    }

    public void LateUpdate()
    {
        // Unparenting first makes the scale apply in world space; reassigning the parent keeps
        // that world scale.
        this.glow.transform.parent = null;
        this.glow.transform.localScale = new Vector2(0.83f, 1f);
        this.glow.transform.parent = this.hero.transform;
        this.glow.transform.rotation = Quaternion.identity;
    }
}
