/*
 * Adds boss behaviour on top of Creature. Slay shakes every hero's controller, a single health
 * globe drops once health falls to half or below, and chests the boss holds locked can be
 * released.
 */
using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class Boss : Creature
{
	public Color bloodColor;
	public bool hasGivenHalfwayHealthGlobe;
	public List<TreasureChest> treasureChests = new List<TreasureChest>();
	
	/// <summary>
	/// Virtual so each boss can add its own death handling; the base version only gives each hero a
	/// 0.4/0.2 vibration.
	/// </summary>
	public virtual void Slay ()
	{
		foreach ( Hero h in hero.ui.gameInfo.heroes )
		{
			h.vibrator.AddVibration( 0.4f, 0.2f );
		}
	}
	
	public void DropHalfwayHealthGlobeIfNeeded ()
	{
		// No globe drops under the no-globes punishment or the 100-Health challenge, above half
		// health, or after one was already given. With maxHealth 400, a globe drops at 200 health
		// but not at 201.
		if ( hero.ui.punisher.finalPunishments.NoHealthGlobesFromSlainEnemies() || ChallengeManager.Get().currentChallenge.type == ChallengeType.OneHundredHealthChallenge || health > maxHealth * 0.5f || hasGivenHalfwayHealthGlobe )
		{
			// None.
		}
		else
		{
			hasGivenHalfwayHealthGlobe = true;
			Hydra hydra = GetComponent( typeof( Hydra ) ) as Hydra;
			// A boss with a Hydra component drops the globe at its head rather than at the root
			// transform.
			Vector3 position = hydra != null ? hydra.head.transform.position : transform.position;
			HealthGlobe globe = hero.ui.poolManager.PutHealthGlobeAtPosition( position );
			Monster.MakeLootFly( globe.gameObject, null );
		}
	}
	
	public void OpenTreasureChests()
	{
		if ( treasureChests.Count > 0 )
		{
			foreach ( TreasureChest chest in treasureChests )
			{
				// Each chest is unlocked, its looping boss particles stop, a 100-particle burst
				// plays along with its sound, and its glow turns on.
				chest.lockedByBoss					= false;
				chest.bossParticles.enableEmission	= false;
				chest.bossParticlesFinale.Emit( 100 );
				hero.ui.vm.PlaySoundEffect( chest.unbossedSound );
				chest.unbossedGlow.gameObject.SetActive( true );
			}
		}
	}
}
