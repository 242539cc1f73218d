/*
 * Destroys the flame ball's particle object 0.6 s after DestroyInAMoment is called.
 */
using System;
using UnityEngine;

public class FireMageFlameBallParticles : MonoBehaviour
{
    public void DestroyInAMoment()
    {
        base.Invoke("DestroyThis", 0.6f);
    }

    public void DestroyThis()
    {
        UnityEngine.Object.Destroy(this.gameObject);
    }
}
