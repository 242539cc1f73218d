/*
 * Short explosion effect. It registers with the level, plays its sound, fades the circle sprite's
 * alpha from 0.502 to 0 over 0.9 s, and destroys itself at 1 s. Mathf.SmoothStep clamps its input,
 * so the circle stays fully transparent for the last 0.1 s.
 */
using System;
using UnityEngine;

public class FireMageFlameBallExplosion : MonoBehaviour
{
    public SpriteRenderer circle;

    public SmoothStepHelper smoothStepHelper;

    public void Init(Hero newHero)
    {
        newHero.levelCreator.AddToCurrentLevel(this.gameObject);
        this.smoothStepHelper = SmoothStepHelper.CreateWithDuration(0.9f);
        base.Invoke("DestroyGameObject", 1f);
        newHero.ui.vm.PlaySoundEffect(this.GetComponent<AudioSource>());
    }

    public void DestroyGameObject()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }

    public void Update()
    {
        Color color = this.circle.color;
        color.a = Mathf.SmoothStep(0.502f, 0f, this.smoothStepHelper.GetPercentage());
        this.circle.color = color;
    }
}
