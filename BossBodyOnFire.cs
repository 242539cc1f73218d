using UnityEngine;

/// <summary>
/// Boss fire: ramps emission 0→150 over 0.25 s, damages every frame while emitting, then 1.5 s
/// later ramps down over 0.5 s and disables itself.
/// </summary>
public class BossBodyOnFire : MonoBehaviour
{
	public SmoothStepHelper ssh;
	public ParticleSystem ps;
	public bool flamesOn;
	public BossBody bossBody;
	public int damage;
	public Hero hero;
	
	public void FlameOn ( Hero newHero )
	{
		hero = newHero;
		// Cancels any pending FlameOff so relighting keeps the fire burning.
		CancelInvoke();
	
		ssh				= SmoothStepHelper.CreateWithDuration( 0.25f );
		flamesOn		= true;
		ps.emissionRate	= 0;
		ps.enableEmission = true;
		GetComponent<BossBodyOnFire>().enabled = true;
	}
	
	public void FlameOff ()
	{
		ssh				= SmoothStepHelper.CreateWithDuration( 0.5f );
		flamesOn		= false;
		GetComponent<BossBodyOnFire>().enabled = true;
	}
	
	public void Update ()
	{
		// Emission rate.
		if ( flamesOn )
		{
			ps.emissionRate = Mathf.RoundToInt( Mathf.SmoothStep( 0, 150, ssh.GetPercentage() ) );
		}
		else
		{
			ps.emissionRate = Mathf.RoundToInt( Mathf.SmoothStep( 150, 0, ssh.GetPercentage() ) );
		}
	
		
		// Flames on: deal damage!
		if ( ps.emissionRate > 0 && bossBody != null && bossBody.boss != null && bossBody.boss.CanTakeFireDamage() )
		{
			hero.stats.damageDealt += damage;
			bossBody.DealDamageAndStuff( damage, transform.position, false, false );
			bossBody.boss.timeLastHitByFire	= Time.time;
		}
		
		// Once finished (or too late)...
		if ( Time.time >= ssh.endTime )
		{
			// Update reaches this every frame until FlameOff runs, so only one FlameOff is scheduled;
			// CancelInvoke in FlameOn clears it on a relight.
			if ( flamesOn )
			{
				if ( !IsInvoking( "FlameOff" ) )
					InvokeFlameOff();
			}
			else
			{
				GetComponent<BossBodyOnFire>().enabled	= false;
				ps.enableEmission = false;
			}
		}
	}
	
	public void InvokeFlameOff ()
	{
		// Make the fire remain on boss a bit longer.
		Invoke( "FlameOff", 1.5f );
	}
}
