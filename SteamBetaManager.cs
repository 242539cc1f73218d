using UnityEngine;

/// <summary>
/// Present only in beta builds; while it exists, scores stay off the Steam leaderboards.
/// </summary>
public class SteamBetaManager : MonoBehaviour
{
	public static SteamBetaManager Global;

	public void Awake()
	{
		Global = this;
	}
}
