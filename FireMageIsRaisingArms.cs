/*
 * Animates both shoulders from the default pose to the raised pose over 0.5 × attackSpeed seconds,
 * then tells the mage to cast. RaiseArms prepares the timer and the start and end rotations, so it
 * must run before the component is enabled. Update interpolates and, when done, calls
 * CastInAMoment and disables itself. Stunning freezes the animation.
 */
using UnityEngine;

public class FireMageIsRaisingArms : MonoBehaviour
{
    public FireMage fireMage;

    public SmoothStepHelper ssh;

    public Quaternion startQLeft;

    public Quaternion endQLeft;

    public Quaternion startQRight;

    public Quaternion endQRight;

    public void RaiseArms()
    {
        if (fireMage.monster.monsterIsStunned.isStunned)
        {
            return;
        }
        this.ssh = SmoothStepHelper.CreateWithDuration(0.5f * fireMage.attackSpeed);
        // Unlike lowering, the start is the default pose rather than the current rotation, so the
        // shoulders are snapped to it first.
        this.fireMage.leftShoulder.transform.localEulerAngles = this.fireMage.leftShoulderDefaultLocalEulers;
        this.fireMage.rightShoulder.transform.localEulerAngles = this.fireMage.rightShoulderDefaultLocalEulers;
        this.startQLeft = this.fireMage.leftShoulder.transform.localRotation;
        this.startQRight = this.fireMage.rightShoulder.transform.localRotation;
        // The raised euler angles are applied only to read back their quaternion; the next lines
        // put the shoulders back at the start.
        this.fireMage.leftShoulder.transform.localEulerAngles = this.fireMage.leftShoulderRaisedLocalEulers;
        this.fireMage.rightShoulder.transform.localEulerAngles = this.fireMage.rightShoulderRaisedLocalEulers;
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
        // Uses the same eased curve as lowering: 25% of the duration gives t = 0.15625.
        float t = Mathf.SmoothStep(0f, 1f, percentage);
        this.fireMage.rightShoulder.transform.localRotation = Quaternion.Slerp(this.startQRight, this.endQRight, t);
        this.fireMage.leftShoulder.transform.localRotation = Quaternion.Slerp(this.startQLeft, this.endQLeft, t);
        if (this.ssh.IsDone())
        {
            // The cast follows 0.2 × attackSpeed seconds later.
            this.fireMage.CastInAMoment();
            base.GetComponent<FireMageIsRaisingArms>().enabled = false;
        }
    }
}
