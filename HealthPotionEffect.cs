/*
 * Heals a hero one point at a time over a smoothed duration after drinking a health potion. Init
 * picks the total and builds evenly spaced thresholds. It also starts the GUI particles, the
 * sound, and the hero's swirl and glow effects for the same duration. Each frame, Update compares
 * the SmoothStep-eased progress against the first remaining threshold and grants a point when it
 * is passed. The effect logs and destroys itself once all points are used, or at once if the hero
 * dies or reaches zero health.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class HealthPotionEffect : MonoBehaviour
{
    public Hero hero;

    public static int maxEmissionRate = 35;

    public int healthPointsToGive;

    public SmoothStepHelper ssh;

    public float fraction;

    public PrefabMaster prefabMaster;

    public List<float> percentageSteps = new List<float>();

    public void Init()
    {
        this.prefabMaster = this.hero.ui.prefabMaster;
        // Integer Random.Range excludes its maximum, hence the + 1: maxHealth 10 gives a value
        // from 4 (the ceiling of 3.3) to 10.
        this.healthPointsToGive = UnityEngine.Random.Range(Mathf.CeilToInt(this.hero.maxHealth * 0.33f), this.hero.maxHealth + 1);
        this.fraction = 1f / this.healthPointsToGive;
        // With 4 points the thresholds are 0.25, 0.5, 0.75 and 1.0 of the eased progress.
        for (int i = 1; i <= this.healthPointsToGive; i++)
        {
            this.percentageSteps.Add(this.fraction * i);
        }
        // Places the GUI effect at a fixed screen point of the above-GUI camera, then zeros its
        // local z.
        this.hero.ui.healthPotionEffectForGui.transform.position = this.hero.ui.aboveTheGuiCamera.ScreenToWorldPoint(new Vector2(28f, 27f));
        Vector3 localPosition = this.hero.ui.healthPotionEffectForGui.transform.localPosition;
        localPosition.z = 0f;
        this.hero.ui.healthPotionEffectForGui.transform.localPosition = localPosition;
        this.ssh = SmoothStepHelper.CreateWithDuration(UnityEngine.Random.Range(2.75f, 3f));
        base.GetComponent<HealthPotionEffect>().enabled = true;
        this.hero.ui.healthPotionEffectForGui.emissionRate = HealthPotionEffect.maxEmissionRate;
        this.hero.ui.healthPotionEffectForGui.enableEmission = true;
        this.hero.ui.vm.PlaySoundEffect(this.hero.ui.healthPotionEffectForGui.GetComponent<AudioSource>());
        this.hero.healthPotionSwirls.EnableSwirls();
        this.hero.healthPotionSwirls.glow.InitWithDuration(this.ssh.duration);
        this.hero.healthPotionSwirls.Invoke("DisableSwirls", this.ssh.duration);
    }

    public void Update()
    {
        if (this.hero.isAlive && this.hero.health > 0)
        {
            float percentage = this.ssh.GetPercentage();
            float curvePercentage = Mathf.SmoothStep(0f, 1f, percentage);
            // Only one threshold is consumed per frame, so if the curve jumps past several, the
            // remaining points arrive on following frames rather than at once.
            if (this.percentageSteps[0] <= curvePercentage)
            {
                this.percentageSteps.RemoveAt(0);
                this.hero.health++;
                this.hero.stats.healthRecovered++;
                if (this.percentageSteps.Count == 0)
                {
                    this.hero.ui.healthPotionEffectForGui.enableEmission = false;
                    this.hero.ui.combatLog.AddEntryWithTextures(string.Concat(new object[]
                    {
                        "You recovered <color=",
                        Heart.healingFontColor,
                        ">",
                        this.healthPointsToGive,
                        " health</color> from drinking a <color=",
                        HealthPotion.fontColor,
                        ">Health Potion</color>."
                    }), this.hero.ui.combatLog.healthPotionTexture, null, null);
                    UnityEngine.Object.Destroy(base.gameObject);
                }
            }
        }
        else
        {
            UnityEngine.Object.Destroy(base.gameObject);
        }
    }
}
