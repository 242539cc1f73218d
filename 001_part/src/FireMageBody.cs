using UnityEngine;

public class FireMageBody : MonoBehaviour
{
    public FireMage fireMage;

    /// <summary>
    /// Coming into view resets the mage to its patrolling, floating, arms-lowered state and drops
    /// any earlier sighting.
    /// </summary>
    public void OnBecameVisible()
    {
        base.CancelInvoke();
        this.fireMage.canSeeHero = false;
        this.fireMage.GetComponent<MonsterAlwaysFacesHero>().enabled = false;
        this.fireMage.enabled = true;
        MonsterIsPatrolling component = this.fireMage.GetComponent<MonsterIsPatrolling>();
        FireMageIsFloating component2 = this.fireMage.GetComponent<FireMageIsFloating>();
        if (!component.enabled)
        {
            component.enabled = true;
        }
        if (!component2.enabled)
        {
            component2.enabled = true;
        }
        this.fireMage.SetArmsAsLowered();
    }
}
