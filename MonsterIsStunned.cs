using UnityEngine;

/// <summary>
/// Stuns its monster for 2 to 3 seconds; the monster scripts skip their updates while isStunned.
/// A stun during a stun restarts the timer.
/// </summary>
public class MonsterIsStunned : MonoBehaviour
{
	public bool isStunned;

	public void Stun()
	{
		isStunned = true;
		CancelInvoke();
		Invoke("TurnOffStun", Random.Range(2f, 3f));
	}

	public void TurnOffStun()
	{
		isStunned = false;
	}
}
