/*
 * The arrow resting on the archer's bow. BeginReloading resets it and makes it visible, and Update
 * grows its y scale from 0 to -1.334701 over 0.25 seconds before disabling itself.
 * ArcherIsPullingBack uses origLocalPositionX as the draw's start position.
 */
using UnityEngine;

public class ArcherArrowFake : MonoBehaviour
{
    public SmoothStepHelper ssh;

    public static float origLocalPositionX = 1.803734f;

    public void BeginReloading()
    {
        // Runs only when the arrow is hidden, that is after a shot; an arrow already shown is left
        // alone, so repeated calls don't restart the growth.
        if (!gameObject.activeSelf)
        {
            Vector3 localScale = transform.localScale;
            localScale.y = 0;
            transform.localScale = localScale;

            Vector3 localPosition = transform.localPosition;
            // Undoes the x offset that pulling back left behind.
            localPosition.x = origLocalPositionX;
            transform.localPosition = localPosition;

            ssh = SmoothStepHelper.CreateWithDuration(0.25f);
            enabled = true;
            gameObject.SetActive(true);
        }
    }

    public void Update()
    {
        Vector3 currentLocalScale = transform.localScale;
        currentLocalScale.y = Mathf.SmoothStep(0f, -1.334701f, ssh.GetPercentage());
        transform.localScale = currentLocalScale;
        if (Time.time >= ssh.endTime)
        {
            enabled = false;
        }
    }
}
