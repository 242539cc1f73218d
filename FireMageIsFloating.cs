/*
 * Bobs spriteContainer between local y 0.12 and 0.27, easing each leg with SmoothStep and
 * reversing direction once the leg's end time is reached. Each leg lasts floatDuration. That value
 * is picked at random between 0.8 and 1.2 s per mage, unless the object is for a quest-giver
 * apparition, which keeps the inspector value.
 */
using System;
using UnityEngine;

public class FireMageIsFloating : MonoBehaviour
{
    public bool floatingUp;

    public float yDown = 0.12f;

    public float yUp = 0.27f;

    public SmoothStepHelper ssh;

    public GameObject spriteContainer;

    public float floatDuration;

    public bool isForQuestGiverApparition;

    public void Awake()
    {
        if (!this.isForQuestGiverApparition)
        {
            this.floatDuration = UnityEngine.Random.Range(0.8f, 1.2f);
        }
        // Integer Random.Range excludes 2, so the starting direction is a coin flip.
        if (UnityEngine.Random.Range(0, 2) == 0)
        {
            this.FloatUp();
            return;
        }
        this.FloatDown();
    }

    public void FloatUp()
    {
        this.floatingUp = true;
        this.ssh = SmoothStepHelper.CreateWithDuration(this.floatDuration);
    }

    public void FloatDown()
    {
        this.floatingUp = false;
        this.ssh = SmoothStepHelper.CreateWithDuration(this.floatDuration);
    }

    public void Update()
    {
        if (this.floatingUp)
        {
            Vector3 localPosition = this.spriteContainer.transform.localPosition;
            localPosition.y = Mathf.SmoothStep(this.yDown, this.yUp, this.ssh.GetPercentage());
            this.spriteContainer.transform.localPosition = localPosition;
        }
        else
        {
            Vector3 localPosition2 = this.spriteContainer.transform.localPosition;
            localPosition2.y = Mathf.SmoothStep(this.yUp, this.yDown, this.ssh.GetPercentage());
            this.spriteContainer.transform.localPosition = localPosition2;
        }
        // Each new leg starts from the other end; after rising to 0.27, the next leg eases back
        // down to 0.12.
        if (Time.time >= this.ssh.endTime)
        {
            if (this.floatingUp)
            {
                this.FloatDown();
                return;
            }
            this.FloatUp();
        }
    }
}
