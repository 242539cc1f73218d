/*
 * Each frame, drops rate-limiter entries that are more than 0.1 seconds old, repeating until none
 * are left.
 */
using UnityEngine;
using System.Collections.Generic;

public class HeroInputRateLimiter : MonoBehaviour
{
	
	public List<HeroInputRateLimiterEntry> entries = new List<HeroInputRateLimiterEntry>();
	
	public void Update ()
	{
		bool evaluateEntries = true;
		while (evaluateEntries)
		{
			evaluateEntries = false;
			
			HeroInputRateLimiterEntry entryToDelete = null;
			// Only one match, the last one found, is removed per pass, and removal waits until
			// after the loop. Removing from a List during foreach throws, so the while loop runs
			// again until a pass finds nothing.
			foreach (HeroInputRateLimiterEntry entry in entries)
			{
				// This matches entries added more than 0.1 seconds ago, not newer ones.
				if (entry.timeAdded + 0.1f < Time.time)
				{
					entryToDelete = entry;
					evaluateEntries = true;
				}
			}
			
			if (entryToDelete != null)
			{
				entries.Remove(entryToDelete);
			}
		}
	}
	
}
