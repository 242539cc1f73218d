/*
 * Animates the mage's shoulders from their current rotation back to the default pose, then asks
 * the mage to raise its arms again. LowerArms must run before the component is enabled, because it
 * sets up the timer and the start and end rotations that Update interpolates. Nothing moves while
 * the mage is stunned.
 */
using UnityEngine;

public class FireMageIsLoweringArms : MonoBehaviour
{
    public FireMage fireMage;

    public Quaternion startQLeft;

    public Quaternion endQLeft;

    public Quaternion startQRight;

    public Quaternion endQRight;

    public SmoothStepHelper ssh;

    public void LowerArms()
    {
        if (fireMage.monster.monsterIsStunned.isStunned)
        {
            return;
        }
        // The lowering takes 0.5 s normally, or 0.25 s when enemies attack twice as fast.
        this.ssh = SmoothStepHelper.CreateWithDuration(0.5f * fireMage.attackSpeed);
        this.startQLeft = this.fireMage.leftShoulder.transform.localRotation;
        this.startQRight = this.fireMage.rightShoulder.transform.localRotation;
        // The euler pose is turned into quaternions by briefly applying it and reading
        // localRotation back. The shoulders are then restored to the start rotation so nothing
        // jumps.
        this.fireMage.leftShoulder.transform.localEulerAngles = this.fireMage.leftShoulderDefaultLocalEulers;
        this.fireMage.rightShoulder.transform.localEulerAngles = this.fireMage.rightShoulderDefaultLocalEulers;
        this.endQLeft = this.fireMage.leftShoulder.transform.localRotation;
        this.endQRight = this.fireMage.rightShoulder.transform.localRotation;
        this.fireMage.leftShoulder.transform.localRotation = this.startQLeft;
        this.fireMage.rightShoulder.transform.localRotation = this.startQRight;
    }

    public void Update()
    {
        if (fireMage.monster.monsterIsStunned.isStunned)
        {
            return;
        }
        float percentage = this.ssh.GetPercentage();
        // SmoothStep eases the progress: a quarter of the duration gives t = 0.15625, and half
        // gives 0.5.
        float t = Mathf.SmoothStep(0f, 1f, percentage);
        this.fireMage.rightShoulder.transform.localRotation = Quaternion.Slerp(this.startQRight, this.endQRight, t);
        this.fireMage.leftShoulder.transform.localRotation = Quaternion.Slerp(this.startQLeft, this.endQLeft, t);
        if (this.ssh.IsDone())
        {
            // Finishing schedules the next raise and switches this component off until
            // BeginLoweringArms enables it again.
            this.fireMage.RaiseArmsInAMoment();
            base.GetComponent<FireMageIsLoweringArms>().enabled = false;
        }
    }
}
