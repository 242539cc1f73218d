// Stand-in for the Steamworks.NET API: the overlay's web pages, kept in a list a host or test reads.
using System.Collections.Generic;

namespace Steamworks
{
	public static class SteamFriends
	{
		public static readonly List<string> OverlayPages = new List<string>();
		public static void ActivateGameOverlayToWebPage(string url) => OverlayPages.Add(url);
	}
}
