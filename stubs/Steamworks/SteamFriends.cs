// Stand-in for the Steamworks.NET API: the overlay, which never opens.
namespace Steamworks
{
	public static class SteamFriends
	{
		public static void ActivateGameOverlayToWebPage(string url) {}
	}
}
