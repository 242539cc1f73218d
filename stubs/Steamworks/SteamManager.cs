// Stand-in for the Steamworks.NET SteamManager script: initialised once it has woken in the scene; runs the callbacks each frame.
using UnityEngine;
using Steamworks;

public class SteamManager : MonoBehaviour
{
	static SteamManager s_instance;
	public static bool Initialized { get { return s_instance != null; } }

	void Awake()
	{
		if (s_instance != null)
		{
			Destroy(gameObject);
			return;
		}
		s_instance = this;
		DontDestroyOnLoad(gameObject);
	}

	void OnDestroy()
	{
		if (s_instance == this) s_instance = null;
	}

	void Update()
	{
		SteamAPI.RunCallbacks();
	}
}
