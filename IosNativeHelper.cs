/*
 * Wraps a Game Center plugin: public methods open the leaderboard and achievement screens or reset
 * achievements, and Start asks the local player to sign in unless that already succeeded earlier.
 */
using UnityEngine;
using UnionAssets.FLE;

public class IosNativeHelper : MonoBehaviour {
	public void ShowLeaderboards() {
		Debug.Log("Showing leaderboards!");
		GameCenterManager.ShowLeaderboards();
	}
	public void ShowAchievements() {
		Debug.Log("Showing achievements!");
		GameCenterManager.ShowAchievements();
	}
	public void ResetIosAchievements() {
		Debug.Log("Resetting achievements!");
		GameCenterManager.ResetAchievements();
	}
	
	void Start () {
		// A marker object tagged GameCenterAuthenticated survives scene loads and stops later
		// Start calls from initialising again. It is created only on success, so after a failure
		// the next Start retries.
		if (GameObject.FindGameObjectWithTag("GameCenterAuthenticated") == null) {
			Debug.Log("***Initializing GameCenterManager");
			GameCenterManager.Dispatcher.addEventListener("game_center_player_authenticated", OnAuth);
			GameCenterManager.init();
		}
	}

	void OnAuth(CEvent e){
		ISN_Result result = e.data as ISN_Result;
		
		if(result.IsSucceeded) {
			Debug.Log("***Player Authed");
			GameObject auth = new GameObject();
			auth.name = "GameCenterAuthenticated";
			auth.tag = "GameCenterAuthenticated";
			DontDestroyOnLoad(auth);
		} else {
			Debug.LogWarning("***Player Authed Failed");
		}
	}
}
