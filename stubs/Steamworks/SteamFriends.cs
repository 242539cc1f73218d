// Stand-in for the Steamworks.NET API: the overlay, which only logs the page it is asked to open.
namespace Steamworks
{
	public static class SteamFriends
	{
		public static void ActivateGameOverlayToWebPage(string url)
		{
			UnityEngine.Debug.Log("Steam overlay: " + url);
		}
	}
}
