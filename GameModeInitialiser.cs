using UnityEngine;

/// <summary>
/// Copies setup from the carried-over NewGameInfo into this scene's GameInfo and spawns local co-op
/// heroes with their HUDs.
/// </summary>
public class GameModeInitialiser : MonoBehaviour 
{
	

	public void Start ()
	{
		MyUI u = GameObject.FindWithTag ("UI").GetComponent <MyUI> ();

		// The leading slash means only a root-level object with this name is found.
		GameObject gameInfoObject = GameObject.Find ("/NewGameInfo");
		if (gameInfoObject != null)
		{
			// Kept across scene loads; with no such object this setup does nothing.
			DontDestroyOnLoad (gameInfoObject);
			GameInfo gameInfo = gameInfoObject.GetComponent <GameInfo> ();

			// Grab the relevant setup info from the GameInfo object.
			u.gameInfo.gameMode = gameInfo.gameMode;

			// Add the original hero to the list of heroes. 
			Hero originalHero = GameObject.Find ("/Hero").GetComponent <Hero> ();

			// Only local co-op needs extra heroes and per-player HUDs; other modes just copy the
			// game mode.
			if (u.gameInfo.gameMode == GameMode.LocalCoop)
			{
				// Toggle approperiate HUD objects.
				u.singleplayerHUD.SetActive (false);
				u.playerHudManager.gameObject.SetActive (true);

				// Customize the player's name.
				originalHero.player.displayName = gameInfo.playerNames [0];

				// Add the Joystick mapping from GameInfo.
				originalHero.player.joystickNumber = gameInfo.joystickNumbers [0];

				// Start up player HUD of the original hero and set it to player 1.
				originalHero.multiplayerGlow.gameObject.SetActive (true);
				// Player 1 uses the existing HUD at index 0, which later players' HUDs are cloned
				// from.
				PlayerHud originalHud = u.playerHudManager.huds [0];
				originalHud.Init (originalHero);

				// Give this player an InputDevice.
				originalHero.inputDevice = gameInfo.playerJoystickKeycodes [0].inputDevice;

				// Add in player 1's name to the global player list.
				u.gameInfo.playerNames.Add (gameInfo.playerNames[0]);

				// Set the first player indicator to have P1's name. 
				u.playerIndicators [0].text.text = originalHero.player.displayName + "\n<size=14>▼</size>";
				// The shadow copies the main text so both stay the same.
				u.playerIndicators [0].textShadow.text = u.playerIndicators [0].text.text;

				// Add player 1's input mapping.
				u.gameInfo.PlayerInputTypes.Clear ();
				// Cleared first so player 1 always ends up at index 0.
				u.gameInfo.PlayerInputTypes.Add (gameInfo.PlayerInputTypes [0]);

				u.gameInfo.playerJoystickKeycodes.Add (gameInfo.playerJoystickKeycodes [0]);

				// Throw the first player wait indicator up.
				u.playerIndicators [0].Init (originalHero);

				// First add in all the joystick assignments. 
				foreach (int j in gameInfo.joystickNumbers)
				{
					// All joystick numbers are copied at once, so unlike the other lists this one
					// is not filled per player.
					u.gameInfo.joystickNumbers.Add (j);
				}

				// Starting from player 2, create all further heroes. 
				for (int i = 1; i < gameInfo.totalPlayers; i++)
				{
					// Add in the player names.
					u.gameInfo.playerNames.Add (gameInfo.playerNames [i]);

					// Add input mapping.
					u.gameInfo.PlayerInputTypes.Add (gameInfo.PlayerInputTypes [i]);

					// Every per-player list in the source must hold at least totalPlayers entries,
					// or indexing throws.
					u.gameInfo.playerJoystickKeycodes.Add (gameInfo.playerJoystickKeycodes [i]);

					// Create another hero. 
					Hero additionalHero = ((GameObject)GameObject.Instantiate 
						(u.prefabMaster.hero, 
							originalHero.transform.position + new Vector3 (i, 0), 
							originalHero.transform.rotation)).GetComponent <Hero> ();
					// Each spawned hero is offset i units along x from the original so they do not
					// overlap.
					additionalHero.thisHero = additionalHero;

					// Assign the joystick number. 
					additionalHero.player.number = i + 1;
					// Player numbers are one-based, with the original hero as player 1.
					additionalHero.player.joystickNumber = gameInfo.joystickNumbers [i];

					// Init all the systems. 
					additionalHero.input.Init (additionalHero, false);

					// Give this player an InputDevice .
					additionalHero.inputDevice = gameInfo.playerJoystickKeycodes [i].inputDevice;

					// Turn on the multiplayer glow. 
					additionalHero.multiplayerGlow.gameObject.SetActive (true);

					// Name it. 
					additionalHero.gameObject.name = "Hero" + additionalHero.player.number;

					// Customize the player's name.
					additionalHero.player.displayName = gameInfo.playerNames[i];

					// Set the corresponding player indicator to have the right name. 
					u.playerIndicators [i].text.text = additionalHero.player.displayName + "\n<size=14>▼</size>";
					// Needs at least totalPlayers indicators.
					u.playerIndicators [i].textShadow.text = u.playerIndicators [i].text.text;

					// Only the original hero keeps an audio listener. 
					additionalHero.GetComponent <AudioListener> ().enabled = false;

					// Give this character a duplicate HUD set.
					PlayerHud duplicatedHud = (PlayerHud)GameObject.Instantiate ((GameObject)u.playerHudManager.huds [0].gameObject).GetComponent <PlayerHud> ();
					// Shares the original HUD's parent so the HUD manager can lay them out
					// together.
					duplicatedHud.transform.parent = u.playerHudManager.huds [0].transform.parent;

					// Init the hud selector. 
					duplicatedHud.Init (additionalHero);

					// Update the interaction button material.
					duplicatedHud.interactionText.UpdateButtonMaterial (additionalHero);
				
					// Throw the player wait indicator up.
					u.playerIndicators [i].Init (additionalHero);
				}

				// Push the whole HUD group up if there are more players that need their confirmations written. 
				u.playerHudManager.UpdateHudPositions ();

				// Init player column animations.
				foreach (Hero h in u.gameInfo.heroes)
				{
					// One column per hero in the heroes list, which this method never adds to.
					PlayerColumn newColumn = ((GameObject)GameObject.Instantiate (u.prefabMaster.playerColumn)).GetComponent <PlayerColumn> ();
					newColumn.Init (h);
				}

				// Assign the main hero reference. 
				u.playerColumnManager.hero = originalHero;
			}
		}
	}
}
