/*
 * When the mage's body comes into view, resets the linked FireMage to its unaware state: no sight
 * of a hero, not facing one, enabled, patrolling, floating, and with arms lowered. Each
 * reappearance therefore restarts the mage's behaviour from scratch.
 */
using UnityEngine;

public class FireMageBody : MonoBehaviour
{
    public FireMage fireMage;

    public void OnBecameVisible()
    {
        base.CancelInvoke();
        this.fireMage.canSeeHero = false;
        this.fireMage.GetComponent<MonsterAlwaysFacesHero>().enabled = false;
        this.fireMage.enabled = true;
        MonsterIsPatrolling monsterIsPatrolling = this.fireMage.GetComponent<MonsterIsPatrolling>();
        FireMageIsFloating fireMageIsFloating = this.fireMage.GetComponent<FireMageIsFloating>();
        if (!monsterIsPatrolling.enabled)
        {
            monsterIsPatrolling.enabled = true;
        }
        if (!fireMageIsFloating.enabled)
        {
            fireMageIsFloating.enabled = true;
        }
        this.fireMage.SetArmsAsLowered();
    }
}
