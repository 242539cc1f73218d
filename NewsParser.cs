/*
 * Fetches a news feed once, parses it into items in the GUI's left panel, and then disables
 * itself. Init picks the request and enables the component. Update polls each frame until the
 * request finishes, then builds the items.
 */
using UnityEngine;

public class NewsParser : MonoBehaviour {

	public Hero hero;
	public WWW www;
	public string newsContents;
	public bool newsHasBeenStarted;
	public string desktopUrl;
	public string iosUrl;

	public void Init(Hero newHero) {
		hero = newHero;
		// The object survives scene loads. The newsHasBeenStarted flag keeps a repeated Init from
		// starting a second request.
		DontDestroyOnLoad(gameObject);

		if (!newsHasBeenStarted) {
			newsHasBeenStarted = true;

			// A MobileButtonArea-tagged object selects the iOS URL. On Wii U no request is made,
			// and Update falls back to the local resource.
			if (GameObject.FindWithTag("MobileButtonArea") != null) {
				// Is an iOS device.
				www = new WWW(iosUrl);
			} else if (!ThisPlatform.IsWiiU) {
				// Desktop device.
				www = new WWW(desktopUrl);
			}
		}

		enabled = true;
	}

	public void Update()
	{
		var isError = www != null && www.error != null && www.error.Length > 0;

		if (www != null || ThisPlatform.IsWiiU)
		{
			if (!ThisPlatform.IsWiiU && www.error != null && !isError) {
				Debug.Log ("Error retrieving news: " + www.error);
				enabled = false;
			} else if (ThisPlatform.IsWiiU || www.isDone && www.text != null || isError) {
				var gui = hero.ui.massiveGui;

				// On Wii U, or when the request reports an error, the bundled "LocalNews"
				// TextAsset is read in place of the download.
				if (ThisPlatform.IsWiiU || isError)
				{
					var localResource = (TextAsset)Resources.Load("LocalNews");
					newsContents = localResource.text;
				}
				else 
				{
					newsContents = www.text;
				}

				// If the contents are empty, the component stays enabled and the same branch runs
				// again on the next frame.
				if (newsContents.Length > 0)
				{
					// Each line must split into exactly four fields: id, date, title and text.
					// Lines of one character or less, and lines with any other field count, are
					// skipped.
					var newslines = newsContents.Split('\n');
					foreach (var newsline in newslines) {

						if (newsline.Length > 1) {
							var components = newsline.Split('¸');

							if (components.Length == 4) {
								var newsId = components[0];
								var newsDate = components[1];
								var newsTitle = components[2];
								var newsText = components[3];
								newsText = newsText.Replace("ņ", "\n");
								newsText = "<color=#e9e9e9>" + newsText + "</color>";

								var colorString =
									(PlayerPrefs.HasKey("NewsUpdate_" + newsId)
									? "#ffffff"
									: "#ffea00");
								var item = gui.leftPanel.CreateItem(newsTitle, colorString, "<size=24>" + newsTitle + "</size>\n<size=14>\n" + newsDate + "</size>\n\n" + newsText, null, gui.newsCat, null);
								item.newsUpdateId = newsId;
							}
						}
					}

					gui.UpdateUnreadNewsCount();

					// Stop checking.
					enabled = false;
				}
			}
		}
	}
}
