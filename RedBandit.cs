/*
 * Moves a sprite sideways with a steady push, reverses it on touching blocks, heroes or layer 8
 * objects, and mirrors the sprite every tenth of a second.
 */
using UnityEngine;
using System;

public class RedBandit : MonoBehaviour {

	public SpriteRenderer spriteRenderer;
	public RedBanditSpear spear;
	public GameObject lastBlockHit;
	public GameObject lastMonsterHit;
	public float xForce;
	public Transform feet;
	public float timeSwitched;

	public void  Start (){
		timeSwitched = 0;
		// FlipSprite re-invokes itself, so this single call starts an endless 0.1 s flip loop.
		Invoke("FlipSprite", .1f);
		xForce = 200;
		
	}

	public void  Update (){
		
		// Horizontal velocity is zeroed before the push each frame, so x speed never builds up
		// across frames and only the current xForce drives it.
		Rigidbody2D thisRigidbody = GetComponent<Rigidbody2D>();
		Vector2 vel = thisRigidbody.velocity;
		vel.x = 0f;
		thisRigidbody.velocity = vel;
		thisRigidbody.AddForce(new Vector2(xForce, 0f));

	}

	public void FlipSprite()
	{
		if (spriteRenderer.transform.localScale.x < 0)
		{
			Vector3 localScale = spriteRenderer.transform.localScale;
			localScale.x = 1f;
			spriteRenderer.transform.localScale = localScale;
		}
		else
		{
			Vector3 localScale = spriteRenderer.transform.localScale;
			localScale.x = -1f;
			spriteRenderer.transform.localScale = localScale;
		}

		Invoke("FlipSprite", .1f);
	}

	public void  Jump ()
	{
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0f, 250f));

		// Once called, Jump re-invokes itself every 0.5 to 1 s.
		Invoke("Jump", UnityEngine.Random.Range(.5f, 1f));
	}

	public void  OnCollisionStay2D (Collision2D coll)
	{
		ProcessCollision(coll);		
	}
	
	public void OnCollisionEnter2D (Collision2D coll){
		ProcessCollision(coll);
	}

	public void ProcessCollision (Collision2D coll)
	{
		
		if (coll.gameObject.tag == "Block")
		{
			SwitchXForce();
		}else if(coll.gameObject.tag == "Hero" || coll.gameObject.layer == 8)
		{
			SwitchXForce();
		}
	}

	public void SwitchXForce()
	{
		// OnCollisionStay2D calls this on every physics step while touching, so the one-second
		// cooldown keeps the direction from flipping each step; switched at 3.0 s, the next switch
		// waits until 4.0 s.
		if (Time.time >= timeSwitched + 1f)
		{
			// Any value other than exactly 200 becomes 200.
			if (xForce == 200)
			{
				xForce = -200;
			}
			else
			{
				xForce = 200;
			}

			timeSwitched = Time.time;
		}
	}

}
