/*
 * Drives the hero's walking bob, footstep sounds and feet dust. Enabling starts Tilt, which checks
 * for floor under the feet, rocks the body between two small angles and then re-invokes itself.
 * The loop continues until OnDisable cancels it and levels the body. Update keeps the dust on only
 * while the hero is on the floor and has no parent transform.
 */
using System;
using UnityEngine;

public class HeroIsWalking : MonoBehaviour
{
	public Hero hero;
	public bool isStandingOnFloor;
	public CircleCollider2D feetFloorCollider;
	
	public void Awake()
	{
		hero = GetComponent<Hero>();
	}

	public void OnEnable ()
	{
		// Pending Tilt calls are cancelled before a new chain starts, so enabling twice does not
		// run two chains.
		CancelInvoke();
		
		hero.feetDust.enableEmission = true;
		
		Tilt();
	}
	
	public void OnDisable ()
	{
		CancelInvoke();
		Vector3 noZRotation = transform.localEulerAngles;
		noZRotation.z = 0f;
		transform.localEulerAngles = noZRotation;
		
		hero.feetDust.enableEmission = false;
	}
	
	public void Update ()
	{
		if (isStandingOnFloor && hero.transform.parent == null)
		{
			hero.feetDust.enableEmission = true;
		}
		else
		{
			hero.feetDust.enableEmission = false;
		}
	}
	
	public void Tilt ()
	{
		// A layer mask of 1 selects only Unity's Default layer (layer 0).
		Collider2D[] feetFloorColliderContactingColliders = Physics2D.OverlapCircleAll(feetFloorCollider.transform.position, feetFloorCollider.radius, 1);
		
		isStandingOnFloor = false;
		
		bool standingOnElevatorPlatform = false;
		
		if (feetFloorColliderContactingColliders.Length > 0)
		{
			foreach (Collider2D collider in feetFloorColliderContactingColliders)
			{
				// The search stops at the first collider tagged Block. Only that collider's name
				// decides whether this counts as an elevator step.
				if (collider.gameObject.tag == "Block")
				{
					isStandingOnFloor = true;
					
					if (collider.gameObject.name == "ElevatorPlatformBottom")
					{
						standingOnElevatorPlatform = true;
					}
					
					break;
				}
			}
		}
		
		if (isStandingOnFloor)
		{
			// The body alternates between 358.6 and 1.4 degrees, and a step sound plays only when
			// it swings to 358.6. For example, at a 0.1 s rate a step sounds every 0.2 s.
			if (transform.localEulerAngles.z > 340)
			{
				Vector3 negative1Point4Angles = transform.localEulerAngles;
				negative1Point4Angles.z = 1.4f;
				transform.localEulerAngles = negative1Point4Angles;
			}
			else
			{
				Vector3 positive1Point4Angles = transform.localEulerAngles;
				positive1Point4Angles.z = 358.6f;
				transform.localEulerAngles = positive1Point4Angles;
				
				if (standingOnElevatorPlatform)
				{
					hero.elevatorFootstepSound.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
					// Volume is the base level, halved while stealthed, times sfxLevel/10. For
					// example, at sfxLevel 10 an unstealthed floor step plays at 0.5 and a
					// stealthed one at 0.25.
					hero.elevatorFootstepSound.volume = (hero.isStealthed ? 0.33f/2 : 0.33f) * (hero.ui.vm.sfxLevel * 0.1f);
					hero.ui.vm.PlaySoundEffect(hero.elevatorFootstepSound);
				}
				else
				{
					hero.footstepSound.pitch = UnityEngine.Random.Range(0.8f, 1f);
					hero.footstepSound.volume = (hero.isStealthed ? 0.5f/2 : 0.5f) * (hero.ui.vm.sfxLevel * 0.1f);
					hero.ui.vm.PlaySoundEffect(hero.footstepSound);
				}
			}
		}
		else
		{
			Vector3 zero = transform.localEulerAngles;
			zero.z = 0f;
			transform.localEulerAngles = zero;
		}
		
		// A raised shield slows the rocking to 0.15 s, or 0.2 s with feelers present. The
		// flamethrower also gives 0.15 s, and plain walking gives 0.1 s. Longer intervals mean
		// slower footsteps.
		float tiltRate = 0f;
		if (hero.shield.IsRaised())
		{
			if (hero.feelers.Count > 0)
			{
				tiltRate = 0.2f;
			}
			else
			{
				tiltRate = 0.15f;
			}
		}
		else if (hero.isUsingFlamethrower)
		{
			tiltRate = 0.15f;
		}
		else
		{
			tiltRate = 0.1f;
		}
		
		// Tilt schedules itself again, which keeps the loop running while the component is
		// enabled.
		Invoke("Tilt", tiltRate);
	}
	
}
