/*
 * Drives a two-phase alpha pulse on the hero's glow sprite and the UI heart icon glow.
 * InitWithDuration records the starting alpha and enables the component. A 0.4 second phase raises
 * the sprite alpha to maxAlpha and the icon to 0.5. A second phase fades both out, after which the
 * icon object is hidden and the component disabled.
 */
using UnityEngine;

public class HealthPotionEffectGlow : MonoBehaviour
{
    public SpriteRenderer glow;

    public float totalDuration;

    public SmoothStepHelper ssh;

    public float initialAlpha;

    public float maxAlpha;

    public int phase;

    public Hero hero;

    public void InitWithDuration(float newDuration)
    {
        this.totalDuration = newDuration;
        this.initialAlpha = this.glow.color.a;
        this.phase = 0;
        this.ssh = SmoothStepHelper.CreateWithDuration(0.4f);
        base.GetComponent<HealthPotionEffectGlow>().enabled = true;
        this.hero.ui.heartIconGlow.gameObject.SetActive(true);
    }

    public void Update()
    {
        // The helper is read before the switch, so the frame that changes phase still uses the old
        // phase's percentage.
        float percentage = this.ssh.GetPercentage();
        switch (this.phase)
        {
            case 0:
                {
                    Color glowColor = this.glow.color;
                    glowColor.a = Mathf.SmoothStep(this.initialAlpha, this.maxAlpha, percentage);
                    this.glow.color = glowColor;
                    Color iconColor = this.hero.ui.heartIconGlow.color;
                    iconColor.a = Mathf.SmoothStep(this.initialAlpha, 0.5f, percentage);
                    this.hero.ui.heartIconGlow.color = iconColor;
                    if (this.ssh.IsDone())
                    {
                        this.phase = 1;
                        // The fade lasts the rest of the given duration plus four seconds; a 2.8
                        // second duration gives 6.4 seconds.
                        this.ssh = SmoothStepHelper.CreateWithDuration(this.totalDuration - 0.4f + 4f);
                    }
                    break;
                }
            case 1:
                {
                    Color glowColor = this.glow.color;
                    glowColor.a = Mathf.SmoothStep(this.maxAlpha, 0f, percentage);
                    this.glow.color = glowColor;
                    Color iconColor = this.hero.ui.heartIconGlow.color;
                    // Aiming the icon at -0.1 makes its eased alpha cross zero before the timer
                    // finishes.
                    iconColor.a = Mathf.SmoothStep(0.5f, -0.1f, percentage);
                    this.hero.ui.heartIconGlow.color = iconColor;
                    if (this.ssh.IsDone())
                    {
                        this.hero.ui.heartIconGlow.gameObject.SetActive(false);
                        base.GetComponent<HealthPotionEffectGlow>().enabled = false;
                    }
                    break;
                }
        }
    }
}
