/*
 * While enabled, turns the archer's left shoulder toward the archer's current hero every frame;
 * Archer enables it only while that hero is in view.
 */
using UnityEngine;

public class ArcherIsAimingAtHero : MonoBehaviour
{
    public Archer archer;

    public void Update()
    {
        if (archer.monster.monsterIsStunned.isStunned)
        {
            return;
        }

        archer.leftShoulder.transform.LookAt(archer.hero.transform);
        // After LookAt, a -90 degree turn on y lines the arm up with the hero, and a mirrored
        // archer needs a further 180 degrees.
        archer.leftShoulder.transform.Rotate(0, -90.0f, 0);

        if (archer.transform.localScale.x < 0)
        {
            Vector3 currentRotation = archer.leftShoulder.transform.localEulerAngles;
            currentRotation.y += 180.0f;
            archer.leftShoulder.transform.localEulerAngles = currentRotation;
        }
    }
}
