using UnityEngine;
using System;
using UnityEngine.UI;

public class WarningMessage : MonoBehaviour
{
    public MyUI ui;
    public GUIText text;
    public GUIText shadow;
    public GUITexture glow;

    public string currentString;

    private void SetText(string newString)
    {
        text.text = newString;
        shadow.text = newString;
        currentString = newString;
    }

    /// <summary>
    /// Runs in LateUpdate so it reads hero state after this frame's Update calls have changed it.
    /// </summary>
    public void LateUpdate()
    {
        // if the player has died, don't show this warning
        if (ui.youHaveDied.gameObject.activeSelf)
		{
            gameObject.SetActive(false);
			return;
		}

		// if there are heroes, check their health
		string warningMessage = String.Empty;
        int numWarnings = 0;
        // Each hero adds at most one warning, because of the continue statements. A fallen hero is
        // never also reported as low on health.
        for (int i = 0; i < ui.gameInfo.heroes.Count; i++)
		{
			Hero hero = ui.gameInfo.heroes[i];
			if (!hero.isAlive)
			{
                // With a single hero, a fall adds nothing, so the warning and glow stay off.
                // Player numbers are treated as 1-based indexes into playerNames.
                warningMessage += (ui.gameInfo.heroes.Count == 1 ? String.Empty : ui.gameInfo.playerNames[hero.player.number - 1] + " has fallen!\n");
                numWarnings++;
				continue;
			}
			if (hero.HealthIsLow())
			{
                // A lone hero's message has no trailing newline, since it is the only line.
                warningMessage += (ui.gameInfo.heroes.Count == 1 ? "Your health is low!" : ui.gameInfo.playerNames[hero.player.number - 1] + "'s health is low!\n");
                numWarnings++;
				continue;
			}
		}

		SetText(warningMessage);

		// if the warning message length is not 0 but the glow is off, turn it on
		if (warningMessage.Length > 0 && !glow.gameObject.activeSelf)
			glow.gameObject.SetActive(true);

        // if the warning message length is 0 and the glow is on, turn it off
        if (warningMessage.Length == 0 && glow.gameObject.activeSelf)
            glow.gameObject.SetActive(false);

        if (glow.gameObject.activeSelf)
		{
			// Each count has its own glow inset. Counts above four leave the inset as it was last
			// set.
			switch (numWarnings)
			{
				case 1:
					Rect rect1 = glow.pixelInset;
					rect1.y = -82f;
					rect1.height = 147f;
					glow.pixelInset = rect1;
					break;
				case 2:
					Rect rect2 = glow.pixelInset;
					rect2.y = -102f;
					rect2.height = 147f;
					glow.pixelInset = rect2;
					break;
				case 3:
					Rect rect3 = glow.pixelInset;
					rect3.y = -124f;
					rect3.height = 161f;
					glow.pixelInset = rect3;
					break;
				case 4:
					Rect rect4 = glow.pixelInset;
					rect4.y = -160f;
					rect4.height = 207f;
					glow.pixelInset = rect4;
					break;
			}
		}
    }
    
}
