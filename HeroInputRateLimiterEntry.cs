/*
 * Records when an action was queued, for HeroInputRateLimiter to expire it.
 */
using UnityEngine;

[System.Serializable]

public class HeroInputRateLimiterEntry
{
	public float timeAdded;
	public MimAction mimAction;
	
	/// <summary>
	/// Returns a new entry stamped with the current Time.time. The instance it is called on is left
	/// unchanged.
	/// </summary>
	public HeroInputRateLimiterEntry CreateEntry (MimAction newMimAction)
	{
		return new HeroInputRateLimiterEntry
		{
			timeAdded = Time.time,
			mimAction = newMimAction,
		};
	}
}
