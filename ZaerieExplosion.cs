/*
 * A pooled blast effect. Init plays the sound, bursts 80 fire and 40 smoke particles and starts a
 * 1.2 second fade of the gradient from half alpha to clear. The object returns to the pool after 2
 * seconds. Init must run before Update, because Update reads ssh.
 */
using UnityEngine;

public class ZaerieExplosion : MonoBehaviour
{
    public SmoothStepHelper ssh;
    public SpriteRenderer gradient;
    public Hero hero;
    public ParticleSystem orangeExplosion;
    public ParticleSystem smoke;
    public AudioSource thisAudioSource;
    public void Init(Hero newHero)
    {
        hero = newHero;
        ssh = SmoothStepHelper.CreateWithDuration(1.2f);
        Invoke("DestroyThis", 2f);
        hero.ui.vm.PlaySoundEffect(thisAudioSource);
        orangeExplosion.Emit(80);
        smoke.Emit(40);
        this.enabled = true;
    }
    public void Update()
    {
        float p = ssh.GetPercentage();
        Color c = gradient.color;
        c.a = Mathf.SmoothStep(0.5f, 0f, p);
        gradient.color = c;
    }
    public void DestroyThis()
    {
        GetComponent<PooledObject>().AddToPool();
    }
}
