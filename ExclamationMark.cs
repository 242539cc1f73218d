/*
 * Bobs an indicator above its TalkingPoint, raised a fixed 0.2 units, with each 1.5 second leg
 * easing the extra offset between 0 and 0.12. OnEnable restarts the cycle moving upward, and
 * Update reverses direction with a fresh SmoothStepHelper once the current leg's end time passes.
 */
using UnityEngine;

public class ExclamationMark : MonoBehaviour
{
    public SmoothStepHelper ssh;
    public float yDistance;
    public float yStart;
    public float yEnd;
    public bool isMovingUp;
    public TalkingPoint talkingPoint;

    public void OnEnable()
    {
        isMovingUp = false;
        yDistance = 0.12f;
        ChangeDirection();
    }

    public void Update()
    {
        transform.position = talkingPoint.transform.position + new Vector3(0f, 0.2f + Mathf.SmoothStep(yStart, yEnd, ssh.GetPercentage()), 0f);
        if (Time.time >= ssh.endTime)
        {
            ChangeDirection();
        }
    }

    public void ChangeDirection()
    {
        ssh = SmoothStepHelper.CreateWithDuration(1.5f);
        if (isMovingUp)
        {
            isMovingUp = false;
            yStart = 0f + yDistance;
            yEnd = 0f;
        }
        else
        {
            isMovingUp = true;
            yStart = 0f;
            yEnd = 0f + yDistance;
        }
    }
}
