/*
 * Shows and plays a grenade blast. Init fades the circle's alpha from 0.412 to zero over 1.1
 * seconds, destroys the object when the fade ends, and after 0.1 seconds explodes other grenades
 * within 1.75 units.
 */
using UnityEngine;

public class BaseballGrenadeExplosion : MonoBehaviour
{
	public SmoothStepHelper ssh;
	public SpriteRenderer circle;
	
	public void Init( Hero hero )
	{
		gameObject.SetActive( true );
		Invoke("DestroyThis",1.1f);
		GetComponent<AudioSource>().pitch = Random.Range(0.7f,1.0f);

        hero.ui.vm.PlaySoundEffect(GetComponent<AudioSource>());


        ssh = SmoothStepHelper.CreateWithDuration( 1.1f );


		Color theColor = circle.color;
		theColor.a = 0.412f;
		circle.color = theColor;

		Invoke( "ExplodeOtherGrenades", 0.1f );
	}

	/// <summary>
	/// Each grenade found here runs its own Explode, which can spawn further explosions and chain
	/// outward.
	/// </summary>
	public void ExplodeOtherGrenades(){
		Collider2D[] theColliders = Physics2D.OverlapCircleAll( transform.position, 1.75f, 1 << 10 );
		foreach( Collider2D c in theColliders )
		{
			if( c.gameObject.CompareTag("BaseballGrenade") )
			{
				c.gameObject.GetComponent<BaseballGrenade>().Explode();
			}
		}
	}
	
	
	public void Update()
	{
		float percent = ssh.GetPercentage();
		
		Color theColor = circle.color;
		theColor.a = Mathf.SmoothStep( 0.412f, 0, percent );
		circle.color = theColor;
	}
	
	public void DestroyThis()
	{
		Destroy( gameObject );
	}
}
