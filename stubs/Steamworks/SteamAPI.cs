// Stand-in for the Steamworks.NET API: call results wait here until the next RunCallbacks.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Steamworks
{
	public static class SteamAPI
	{
		static ulong lastCall;
		static readonly Dictionary<ulong, object> results = new Dictionary<ulong, object>();
		internal static readonly Dictionary<ulong, Action<object>> waiting = new Dictionary<ulong, Action<object>>();

		internal static SteamAPICall_t Queue(object result)
		{
			results[++lastCall] = result;
			return new SteamAPICall_t(lastCall);
		}

		/// <summary>Hands each finished call's result to the CallResult set for it.</summary>
		public static void RunCallbacks()
		{
			foreach (ulong h in waiting.Keys.Where(results.ContainsKey).ToList())
			{
				Action<object> f = waiting[h];
				object r = results[h];
				waiting.Remove(h);
				results.Remove(h);
				f(r);
			}
		}
	}
}
