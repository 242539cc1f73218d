using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Shared match state; the per-player lists are indexed by player, with index 0 for player 1.
/// </summary>
public class GameInfo : MonoBehaviour 
{
	public static GameInfo global;

	public List<Hero> heroes = new List<Hero>();
	public GameMode gameMode;
	public int totalPlayers;
	public List<string> playerNames = new List<string>();

	[SerializeField] private List<LocalCoopSetupInputType> playerInputTypes = new List<LocalCoopSetupInputType>();
	public List<LocalCoopSetupJoystickKeycodes> playerJoystickKeycodes = new List<LocalCoopSetupJoystickKeycodes>();
	public List<int> joystickNumbers = new List<int>();


	// Wii U controller info.
	public List<WiiUControllerType> wiiUControllerTypes = new List<WiiUControllerType>();	// Keep track of each player's cotnroller.
	public List <int> wiiUClassicControllerIndexes = new List<int>();						// Keep track of which classic controller is which.
	public List<int> wiiUProControllerIndexes = new List<int>();							// Keep track of which pro controller is which.

	public List<string> roomSequencesCompleted = new List<string>();						// Sequence names of sequences beaten. Used for restoring game state. 

	public bool inputWasResetThisFrame;


	public List<LocalCoopSetupInputType> PlayerInputTypes
	{
		get
		{
			return playerInputTypes;
		}

		set
		{
			playerInputTypes = value;
		}
	}


	/// <summary>
	/// The last GameInfo to wake becomes the static global.
	/// </summary>
	public void Awake ()
	{
		global = this;
	}


	/// <summary>
	/// Clears the flag each frame so a reset is reported only during the frame it happened.
	/// </summary>
	public void Update ()
	{
		inputWasResetThisFrame = false;
	}


	public void ResetInputForThisFrame ()
	{
		Input.ResetInputAxes ();
		inputWasResetThisFrame = true;
		// Only player 1's weapon wheel is reset here.
		heroes [0].ui.weaponWheel.hasPressedDownToOpen = false;
	}


	public void ExecuteHealthOnKillForAllHeroes ()
	{
		// Healing on kill is skipped entirely during the 100-health challenge.
		if (ChallengeManager.Get ().currentChallenge.type != ChallengeType.OneHundredHealthChallenge) 
		{
			foreach (Hero h in heroes)
			{
				// Dead heroes and those at full health get nothing.
				if (h.health > 0 && (h.health < h.maxHealth)) 
				{
					// Check if this hero has the passive (including gear).
					int healthRestored = h.passives.healthOnKill + h.passives.gear_healthOnKill;

					// Health is added without capping at maxHealth, so a hero can end up above it.
					if (healthRestored > 0)
					{
						// Log it. 
						h.ui.combatLog.AddEntryWithTextures ("Your <color=" + Heart.fontColor + ">Health on Kill</color> passive let you recover <color=" + Heart.healingFontColor + ">" + healthRestored + " health</color>.",
							h.ui.combatLog.heartTexture,
							h.ui.combatLog.plusTexture,
							h.ui.combatLog.heartTexture);

						// Tally.
						h.stats.healthRecovered += healthRestored;

						// Restore the health.
						h.health += healthRestored;

						// Make the heart sparkle.
						h.heartSparkles.Emit (20);

						// Make the heart flicker white first to show healing.
						h.heartGradient.gameObject.SetActive (false);
						// Turning it off then on restarts the heart gradient's flash effect.
						h.heartGradient.gameObject.SetActive (true);

						// Display a floating text confirmation.
						FloatingText.CreateFloatingText (h.transform.position, "+" + healthRestored + " Health" , FloatingText.HeartColor, FloatingText.HealthReceivedFontSize, h);

						// Play a sound. 
						h.ui.vm.PlaySoundEffect (h.healthOnKillSound);
					}
				}
			}
		}
	}


	public bool SomeoneIsInjured ()
	{
		bool someoneIsInjured = false;

		foreach (Hero c in heroes)
		{
			// Dead heroes count as injured, since only health below max is checked.
			if (c.health < c.maxHealth)
			{
				someoneIsInjured = true;
				break;
			}
		}
		return someoneIsInjured;
	}
}
