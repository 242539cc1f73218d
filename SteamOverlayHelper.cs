/*
 * Opens a web page inside the Steam overlay instead of a browser.
 */
using UnityEngine;
using Steamworks;

public class SteamOverlayHelper : MonoBehaviour {

	public void OpenURL(string url) {
		SteamFriends.ActivateGameOverlayToWebPage(url);
	}
}
