/*
 * Shows the player setup columns with the game paused, and hides them once every column is ready.
 * ShowColumns stops time and leaves only the calling hero's column not ready. LateUpdate checks
 * each frame, and HideColumns restores normal time.
 */
using UnityEngine;
using System.Collections.Generic;

public class PlayerColumnManager : MonoBehaviour
{
    public List<PlayerColumn> columns = new List<PlayerColumn>();
    public GameObject container;

    public Hero hero;

    public void LateUpdate()
    {
        // Waits until every hero has registered a column, then requires every column to be ready.
        if (this.hero.ui.gameInfo.heroes.Count == this.columns.Count)
        {
            bool allReady = true;
            foreach (PlayerColumn pc in this.columns)
            {
                if (!pc.isReady)
                {
                    allReady = false;
                    break;
                }
            }

            if (allReady)
            {
                this.HideColumns();
            }
        }
    }

    public void ShowColumns(Hero newHero)
    {
        this.hero = newHero;
        Time.timeScale = 0.0f;
        PlayerColumn myPC = null;
        foreach (PlayerColumn pc in this.columns)
        {
            // The last option in each column's list is used as the ready option.
            pc.SetReadyState(true, pc.options[pc.options.Count - 1]);
        }

        // Columns must be stored in player-number order, because player n uses index n − 1.
        myPC = this.columns[this.hero.player.number - 1];
        myPC.SetReadyState(false, myPC.options[myPC.options.Count - 1]);

        this.container.SetActive(true);
        this.gameObject.SetActive(true);
    }

    public void HideColumns()
    {
        Time.timeScale = 1.0f;
        this.container.SetActive(false);
        this.gameObject.SetActive(false);
    }
}
