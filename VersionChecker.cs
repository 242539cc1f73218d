/*
 * On Start, unless IsWiiU, keeps this object across scene loads and requests the latest build
 * number. Update polls the request and disables itself on error or once text arrives.
 */
using UnityEngine;

public class VersionChecker : MonoBehaviour
{
	public int thisVersion;
	public int latestVersion;
	public string subPoint;
	public WWW www;
	public string dateText;
	// Start is called before the first frame update
	public void Start()
	{
		if (ThisPlatform.IsWiiU)
			enabled = false;
		else
		{
			DontDestroyOnLoad(gameObject);
			www = new WWW("http://www.game-updates.example/CurrentBuild.txt");
		}
	}

	// Update is called once per frame
	public void Update()
	{
		if (www != null)
		{
			if (www.error != null)
			{
				UnityEngine.Debug.Log("Error checking version: " + www.error);
				enabled = false;
			}
			else if (www.isDone)
			{
				if (www.text != null)
				{
					// On a parse failure latestVersion ends as -1, e.g. "12" gives 12, "12a" gives
					// -1.
					latestVersion = -1;
					if (!int.TryParse(www.text, out latestVersion))
						latestVersion = -1;

					enabled = false;
				}
			}
		}
	}
}
