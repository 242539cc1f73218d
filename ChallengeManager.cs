/*
 * Keeps the single, scene-persistent list of challenges. Awake removes duplicate managers, builds
 * the 24 challenges in four colour groups and copies saved progress onto them. Get finds the
 * manager by tag and caches it. SetCurrentChallenge records the active challenge and creates a
 * marker object, and SaveToDisk writes every challenge with progress unless cheats are showing.
 * Points add up highestRoomReached across all challenges.
 */
using UnityEngine;
using System.Collections.Generic;

public class ChallengeManager : MonoBehaviour
{
	/// <summary>
	/// Read elsewhere through Get(), for example by Boss to block health globes in the 100-Health
	/// challenge.
	/// </summary>
	public Challenge				currentChallenge;
	public List<Challenge>			challenges;
	
	// Colors.
	string generalHexColor;
	/// <summary>
	/// Group colours are set in Awake from rarity colours and passed to each challenge's title
	/// colour.
	/// </summary>
	string weaponHexColor;
	string enemyHexColor;
	string trapHexColor;
	
	/// <summary>
	/// Cached by Get; stays null until a tagged manager is found.
	/// </summary>
	public static ChallengeManager global;
	
	public void UpdateBreadcrumbs ( Hero hero )
	{
		int points = GetTotalPoints();
		// Adds an s unless points is exactly 1, so 0 gives "0 points" and 1 gives "1 point".
		hero.ui.massiveGui.challengesCat.breadcrumbName = "Samuel, Keeper of " + StringManager.Challenge + "s  –  " + GetNumberOfChallengesCompleted() + " / " + challenges.Count + " completed – " + points + " point" + ( points != 1 ? "s" : string.Empty ) + " total";
	}
	
	public int GetTotalPoints ()
	{
		int points = 0;
		foreach ( Challenge c in challenges )
		{
			// Points are the rooms reached; challenges at rooms 20, 12 and 0 total 32 points.
			points += c.highestRoomReached;
		}
		return points;
	}
	
	public static ChallengeManager Get ()
	{
		if ( global == null )
		{
			// Returns null when no object carries the tag, and searches again on the next call.
			GameObject thing = GameObject.FindWithTag( "ChallengeManager" );
			global = thing != null ? thing.GetComponent<ChallengeManager>() : null;
		}
		return global;
	}
	
	public static void CreateChallengeModeIsActiveObjectIfNotExists ()
	{
		// The tag check first means repeated calls create at most one marker.
		if ( GameObject.FindWithTag( "CHALLENGE_MODE_IS_ACTIVE" ) == null )
		{
			GameObject o = new GameObject();
			o.name = "CHALLENGE_MODE_IS_ACTIVE";
			o.tag = "CHALLENGE_MODE_IS_ACTIVE";
		}
	}
	
	public void SetCurrentChallenge ( Challenge newChallenge )
	{
		currentChallenge = newChallenge;
		
		// Shield challenge: Remove the rhino, don't create a new one.
		if ( newChallenge.type == ChallengeType.ShieldChallenge )
		{
			// Only the first NPC found with a RhinoCat component is destroyed.
			GameObject rhinoObject = null;
			GameObject[] npcs = GameObject.FindGameObjectsWithTag( "NPC" );
			foreach ( GameObject npc in npcs )
			{
				if ( npc.GetComponent<RhinoCat>() != null )
				{
					rhinoObject = npc;
					break;
				}
			}
			
			if ( rhinoObject != null )
			{
				Destroy( rhinoObject );
			}
		}
		
		// CHALLENGE_MODE_IS_ACTIVE...
		CreateChallengeModeIsActiveObjectIfNotExists();
	}
	
	public void Awake ()
	{
		// Destroy copies.
		if ( GameObject.FindGameObjectsWithTag( "ChallengeManager" ).Length > 1 )
		{
			// A copy finds both itself and the surviving manager under the tag. It destroys itself
			// and returns before building its own list.
			Destroy( gameObject );
			return;
		}
		// Keeps the manager, its list and its loaded progress across scene loads.
		DontDestroyOnLoad( gameObject );
		
		// Populate...
		challenges						= new List<Challenge>();
		
		// Each group shares one rarity colour: traps, enemies, weapons and general rules.
		trapHexColor					= EquipmentAttributes.rarityColor2;
		enemyHexColor					= EquipmentAttributes.rarityColor3;
		weaponHexColor					= EquipmentAttributes.rarityColor4;
		generalHexColor					= EquipmentAttributes.rarityColor5;

				// Arguments are title, description, type, colour, Steam leaderboard index and iOS
				// leaderboard ID.
				challenges.Add( Challenge.NewChallenge( "Acid Trap " + StringManager.Challenge,		"Can you reach Room 20 amongst a barrage of Acid Traps?", ChallengeType.AcidTrapChallenge, trapHexColor, 27, "Challenge_AcidTrapChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Spike " + StringManager.Challenge,			"Can you reach Room 20 amongst a plethora of Spikes?", ChallengeType.SpikeChallenge, trapHexColor, 28, "Challenge_SpikeChallenge" ));
		
				challenges.Add( Challenge.NewChallenge( "Archer " + StringManager.Challenge,			"Can you reach Room 20 against an army of Archers?", ChallengeType.ArcherChallenge, enemyHexColor, 20, "Challenge_ArcherChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Bloat " + StringManager.Challenge, 			"Can you reach Room 20 against an army of Bloats?", ChallengeType.BloatChallenge, enemyHexColor, 32, "Challenge_BloatChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Conductor " + StringManager.Challenge,		"Can you reach Room 20 against an army of Conductors?", ChallengeType.ConductorChallenge, enemyHexColor, 21, "Challenge_ConductorChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Feeler " + StringManager.Challenge,			"Can you reach Room 20 against an army of Feelers?", ChallengeType.FeelerChallenge, enemyHexColor, 31, "Challenge_FeelerChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Fire Mage " + StringManager.Challenge,		"Can you reach Room 20 against an army of Fire Mages?", ChallengeType.FireMageChallenge, enemyHexColor, 22, "Challenge_FireMageChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Flail Knight " + StringManager.Challenge,	"Can you reach Room 20 against an army of Flail Knights?", ChallengeType.FlailKnightChallenge, enemyHexColor, 23, "Challenge_FlailKnightChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Leaper " + StringManager.Challenge,			"Can you reach Room 20 against an army of Leapers?", ChallengeType.LeaperChallenge, enemyHexColor, 24, "Challenge_LeaperChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Ogre " + StringManager.Challenge,			"Can you reach Room 20 against an army of Ogres?", ChallengeType.OgreChallenge, enemyHexColor, 25, "Challenge_OgreChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Zaerie " + StringManager.Challenge,			"Can you reach Room 20 against an army of Zaeries?", ChallengeType.ZaerieChallenge, enemyHexColor, 26, "Challenge_ZaerieChallenge" ));
		
				challenges.Add( Challenge.NewChallenge( "Axe " + StringManager.Challenge,				"Can you reach Room 20 with only an Axe?", ChallengeType.AxeChallenge, weaponHexColor, 12, "Challenge_AxeChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Emerald Dagger " + StringManager.Challenge,	"Can you reach Room 20 with only an Emerald Dagger?", ChallengeType.EmeraldDaggerChallenge, weaponHexColor, 13, "Challenge_EmeraldDaggerChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Flamethrower " + StringManager.Challenge,	"Can you reach Room 20 with only a Flamethrower?", ChallengeType.FlamethrowerChallenge, weaponHexColor, 14, "Challenge_FlamethrowerChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Grenade " + StringManager.Challenge,			"Can you reach Room 20 with only the Grenades?", ChallengeType.GrenadeChallenge, weaponHexColor, 15, "Challenge_GrenadeChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Ice Wand " + StringManager.Challenge,		"Can you reach Room 20 with only an Ice Wand?", ChallengeType.IceWandChallenge, weaponHexColor, 16, "Challenge_IceWandChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Katana " + StringManager.Challenge,			"Can you reach Room 20 with only a Katana?", ChallengeType.KatanaChallenge, weaponHexColor, 17, "Challenge_KatanaChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Rocket Launcher " + StringManager.Challenge,	"Can you reach Room 20 with only a Rocket Launcher?", ChallengeType.RocketLauncherChallenge, weaponHexColor, 18, "Challenge_RocketLauncherChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Spiked Club " + StringManager.Challenge,		"Can you reach Room 20 with only a Spiked Club?", ChallengeType.SpikedClubChallenge, weaponHexColor, 19, "Challenge_SpikedClubChallenge" ));
		
				challenges.Add( Challenge.NewChallenge( "100-Health " + StringManager.Challenge,		"Can you reach Room 20 with only 100 health and no healing?", ChallengeType.OneHundredHealthChallenge, generalHexColor, 8, "Challenge_OneHundredHealthChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Double-speed " + StringManager.Challenge,	"Can you reach Room 20 with the game sped up?", ChallengeType.DoubleSpeedChallenge, generalHexColor, 9, "Challenge_DoubleSpeedChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Elite " + StringManager.Challenge,			"Can you reach Room 20 with every enemy turned elite?", ChallengeType.EliteChallenge, generalHexColor, 10, "Challenge_EliteChallenge" ));
				challenges.Add( Challenge.NewChallenge( "Mr Bigguns' Shield " + StringManager.Challenge, "Meow! Can you carry Mr Bigguns to Room 20 with zero weapons and infinite keys?", ChallengeType.ShieldChallenge, generalHexColor, 30, "Challenge_ShieldChallenge" ));

				challenges.Add( Challenge.NewChallenge( "Stunnable " + StringManager.Challenge,		"Can you reach Room 20 with zero Anti-stun Potions?", ChallengeType.StunnableChallenge, generalHexColor, 11, "Challenge_StunnableChallenge" ));
		
		// Load save data...
		SavedChallenges save = FileLoader.GetSavedChallenges();       
		// Each saved entry is matched to the first challenge of the same type. Entries with no
		// match are ignored, and challenges with no entry keep 0 progress.
		if ( save.savedChallenges.Count > 0 )
		{
			foreach ( SavedChallenge savedChallenge in save.savedChallenges )
			{
				foreach ( Challenge c in challenges )
				{
					if ( c.type == savedChallenge.challengeType )
					{
						c.timeAchieved		= savedChallenge.timeAchieved;
						c.highestRoomReached = savedChallenge.highestRoomReached;
						break;
					}
				}
			}
		}
	}
	
	public int GetNumberOfChallengesCompleted ()
	{
		int completed = 0;
		foreach ( Challenge c in challenges )
		{
			// Only challenges with timeAchieved above 1 count as completed.
			if ( c.timeAchieved > 1 )
			{
				completed ++;
			}
		}
		return completed;
	}
	
	public void SaveToDisk ( Hero hero )
	{
		// Visible cheat lines block saving entirely, so progress made with cheats is never
		// written.
		if ( hero.ui.devConsole.cheatLines.gameObject.activeSelf )
		{
			Debug.Log( "Not saving challenges because cheats have been used." );
		}
		else
		{
			SavedChallenges saveState = new SavedChallenges();
			
			foreach ( Challenge c in challenges )
			{
				// Only challenges with at least one room reached are written, matching what Awake
				// reads back.
				if ( c.highestRoomReached > 0 )
				{
					SavedChallenge save = new SavedChallenge();
					save.challengeType = c.type;
					save.timeAchieved = c.timeAchieved;
					save.highestRoomReached = c.highestRoomReached;
					saveState.savedChallenges.Add( save );	
				}		
			}
			
			string filePath = GameSaver.GetSavePath() + "/Challenges." + SaveLoad.FileExtension + ".tallowmere";
			// SaveFile reports success as a bool, which is only logged here.
			bool success = SaveLoad.SaveFile( filePath, saveState );
			if ( success )
			{
				Debug.Log( "SavedChallenges written to: " + filePath );
			}
			else
			{
				Debug.LogWarning( "Failed to write SavedChallenges" );
			}
		}
	}
}
