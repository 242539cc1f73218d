/*
 * While enabled, draws the fake arrow back along x from origLocalPositionX to 2.5 over 0.75
 * seconds, then disables itself; PullBackArrow on Archer enables it.
 */
using UnityEngine;

public class ArcherIsPullingBack : MonoBehaviour
{
    public SmoothStepHelper ssh;
    public Archer archer;

    public void OnEnable()
    {
        // Each enable restarts the timer, so every draw starts from the beginning.
        ssh = SmoothStepHelper.CreateWithDuration(0.75f);
    }

    public void Update()
    {
        // The timer keeps running during a stun, so the draw jumps ahead once the stun ends.
        if (archer.monster.monsterIsStunned.isStunned)
        {
            return;
        }

        Vector3 localPosition = archer.fakeArrow.transform.localPosition;
        localPosition.x = Mathf.SmoothStep(ArcherArrowFake.origLocalPositionX, 2.5f, ssh.GetPercentage());
        archer.fakeArrow.transform.localPosition = localPosition;
        if (Time.time >= ssh.endTime)
        {
            GetComponent<ArcherIsPullingBack>().enabled = false;
        }
    }
}
