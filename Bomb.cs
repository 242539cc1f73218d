/*
 * Drives a timed bomb: Start records the spawn time and schedules Explode after a fixed 3.1
 * seconds. Until then, Update flashes the sprite between two colours and slides the fuse spark
 * from 0.3 units above its editor position down to that position. Vector3.Lerp clamps its fraction
 * to 0..1, so the spark stops there. Explode spawns the explosion, acts on every collider in a
 * 1.5-unit circle by physics layer, leaves a scorch mark and destroys the bomb. Other bombs caught
 * in the blast are chained through ExplodeInAMoment, and isExploding keeps a bomb that is already
 * going off from being scheduled again.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class Bomb : MonoBehaviour
{
	public GameObject	explosionPrefab;
	public AudioClip	bounceSound;
	
	public Color		normalColor;
	public Color		redColor;
	
	public float		colorPercentagePerFrame;
	
	public SpriteRenderer	spriteRenderer;
		
	public float		startTime;
	public float		endTime;
	/// <summary>
	/// Blend factor between normalColor and redColor, held in 0..1 by Update, which reverses
	/// direction at each end.
	/// </summary>
	public float		t;
	public bool			turningRed;
	/// <summary>
	/// Step added to or taken from t each frame. It starts at 0 and grows, so the flashing speeds
	/// up the longer the bomb lives.
	/// </summary>
	public float		colorChangeAmount;
	
	public GameObject	fuse;		// the spark jumping around on top of the bomb
	public Vector3		fuseEndLocalPosition;
	public Vector3		fuseStartLocalPosition;
	
	public float		duration;
	public bool			isExploding;
	
	/// <summary>
	/// Gibs to launch on explosion; they are only launched and cleared when a monster is caught in
	/// the blast.
	/// </summary>
	public List<GameObject> gibsToHit = new List<GameObject>();
	
	public void Start ()
	{
		isExploding				= false;
		duration				= 3.1f;
		fuseEndLocalPosition	= fuse.transform.localPosition;
		// The spark starts 0.3 units above the editor position of the fuse and ends at that
		// position when the bomb explodes.
		fuseStartLocalPosition	= fuseEndLocalPosition + new Vector3( 0, 0.3f, 0 );
		spriteRenderer.color	= normalColor;
		turningRed				= true;
		startTime				= Time.time;
		endTime					= startTime + duration;
		t						= 0;
		turningRed				= true;
		colorChangeAmount		= 0;
		// Explode is called by name, so renaming the method silently stops the timer.
		Invoke( "Explode", duration );
	}
	
	public void Explode ()
	{
		isExploding = true;
		
		// Both pending calls are cancelled because a chained bomb may hold a 0.1 s
		// ExplodeInAMoment call as well as its own timer. Cancelling them stops a second Explode
		// on an object that is about to be destroyed.
		CancelInvoke( "Explode" );
		
		CancelInvoke( "ExplodeInAMoment" );
		
		Instantiate( explosionPrefab, transform.position, Quaternion.identity );
		// The mask selects layers 8, 9, 11, 13, 17 and 22. A collider on a layer with no case
		// below, such as 11, is found but gets no effect.
		Collider2D[] colliders = Physics2D.OverlapCircleAll( transform.position, 1.5f, 1 << 8 | 1 << 9 | 1 << 11 | 1 << 13 | 1 << 17 | 1 << 22 );
		if ( colliders.Length > 0 )
		{
			foreach ( Collider2D collider in colliders )
			{
				// Determine force magnitude.
				float magnitude = 0;
				switch ( collider.gameObject.layer )
				{
					case 8: // MONSTER
						// Deals 10 explosion damage, then knocks the monster away from the bomb
						// horizontally by 350 and upward by 450.
						collider.gameObject.GetComponent<Monster>().DealDamage( 10, DamageImpactType.Explosion, gameObject, false, null );
						
						// Launch jump.
						collider.GetComponent<Rigidbody2D>().AddForce( new Vector2( collider.transform.position.x > transform.position.x ? 350 : -350, 450 ) );
						
						
						// Launch any established gibs.
						if ( gibsToHit.Count > 0 )
						{
							// Each gib gets a random push of 0 to 60 away from the bomb, a lift of
							// 50 to 80 and a torque of five times the push. For example, a push of
							// 40 gives torque 200.
							foreach ( GameObject gib in gibsToHit )
							{
								magnitude = UnityEngine.Random.Range( 0f, 60f );
								gib.GetComponent<Rigidbody2D>().AddForce( new Vector2( gib.transform.position.x > transform.position.x ? magnitude : -magnitude, UnityEngine.Random.Range( 50f, 80f ) ) );
								gib.GetComponent<Rigidbody2D>().AddTorque( magnitude * 5 );
							}
							
							gibsToHit.Clear();	// All launched; clear the variable.
						}
						break;
					case 9: // SWITCH
						// Switches get a stronger random push, 0 to 175 away from the bomb and 175
						// to 215 up.
						magnitude = UnityEngine.Random.Range( 0f, 175f );
						collider.GetComponent<Rigidbody2D>().AddForce( new Vector2( collider.transform.position.x > transform.position.x ? magnitude : -magnitude, UnityEngine.Random.Range( 175f, 215f ) ) );
						break;
					case 13: // HERO
						
						
						Hero hero = collider.gameObject.GetComponent<Hero>();
						// A hero who blocks the explosion only shakes the screen. Otherwise the
						// hero takes 10 fire damage and bleeds, and is knocked back the same way
						// in both cases.
						if ( hero.CanBlockExplosion( transform.position ) )
						{
							hero.ShakeScreen();
						}
						else
						{
							hero.DealDamage( 10, ElementType.Fire );
							Instantiate( hero.bloodSplashPrefab, hero.transform.position, Quaternion.identity );
						}
						
						collider.GetComponent<Rigidbody2D>().AddForce( new Vector2( collider.transform.position.x > transform.position.x ? 350 : -350, 450 ) );
						break;
					case 17: // BOMB
						Bomb bomb = collider.gameObject.GetComponent<Bomb>();
						// The isExploding check skips bombs already going off, so a chain does not
						// bounce back to the bomb that started it.
						if ( bomb != null && !bomb.isExploding )
						{
							bomb.ExplodeInAMoment();
						}
						break;
					case 22: // GIB
						magnitude = UnityEngine.Random.Range( 0f, 60f );
						collider.GetComponent<Rigidbody2D>().AddForce( new Vector2( collider.transform.position.x > transform.position.x ? magnitude : -magnitude, UnityEngine.Random.Range( 30f, 60f ) ) );
						collider.GetComponent<Rigidbody2D>().AddTorque( magnitude * 5 );
						break;
				}
			}
		}
		
		PrefabMaster.GetPrefabMaster().CreateScorchMark( transform.position );
		// The bomb destroys itself last, after every collider has been processed.
		Destroy( gameObject );
	}
	
	public void ExplodeInAMoment ()
	{
		// The 0.1 s delay staggers chained bombs rather than exploding them all inside one Explode
		// call.
		Invoke( "Explode", 0.1f );
	}
	
	public void OnCollisionEnter2D ( Collision2D collision )
	{
		// Layer 0 is the Default layer, so only collisions with objects on it play the bounce
		// sound.
		if ( collision.gameObject.layer == 0 )
		{
			AudioSource.PlayClipAtPoint( bounceSound, transform.position );
		}
	}
	
	public void Update ()
	{
		// Colour flashing waits 1.3 s after Start. colorChangeAmount then grows by 0.03 per
		// second, so after one more second t moves about 0.03 each frame.
		if ( Time.time > startTime + 1.3f )
		{
			if ( turningRed )
			{
				t += colorChangeAmount;
			}
			else
			{
				t -= colorChangeAmount;
			}
			
			spriteRenderer.color	= Color.Lerp( normalColor, redColor, t );
			
			// Clamping to the end and reversing direction makes the colour ping-pong instead of
			// overshooting the lerp range.
			if ( t >= 1 )
			{
				turningRed				= false;
				t						= 1;
			}
			else if ( t <= 0 )
			{
				turningRed				= true;
				t						= 0;
			}
			
			colorChangeAmount += 0.03f * Time.deltaTime;
		}
		
		// Fuse movement.
		fuse.transform.localPosition = Vector3.Lerp( fuseStartLocalPosition, fuseEndLocalPosition, ( Time.time - startTime ) / duration );
	}
}
