/*
 * Both damage methods do nothing; DealDamageAndStuff is virtual so subclasses can supply real
 * handling.
 */
using UnityEngine;

public class BossBody : MonoBehaviour
{
	public Boss boss;
	public BossBodyOnFire onFire;
	
	public void DealDamage( int amount )
	{
		// Deprecated. Do not use.
	}
	
	public virtual void DealDamageAndStuff( int amount, Vector3 positionHit, bool flinch, bool isCrit )
	{
		return;
	}
}
