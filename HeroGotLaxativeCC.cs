/*
 * Two-step cutscene for picking up the laxative: frames the hero and the item-get object and shows
 * two subtitles. On Finish it destroys the laxative, returns item-get to normal, re-inits the
 * equipped item and later updates the objective text.
 */
using UnityEngine;

[System.Serializable]
public class HeroGotLaxativeCC : CutsceneController
{
	public Laxative laxative;

	public override int GetTotalSequences()
	{
		return 2;
	}
	
	public override void BeginNextSequence()
	{
		sequence ++;
		
		if(sequence > totalSequences - 1)
		{
			EndScene();
		}
		else
		{
			switch(sequence)
			{
			case 0:
				// The camera anchor sits midway between the hero and the item-get object.
				anchor.transform.position = (hero.transform.position + hero.itemGet.transform.position) * 0.5f;
				cutscene.PanToTarget(anchor, 7, 1);
				cutscene.SetTalkingPoint(null);
				subtitle = "You got the laxative!";
				UpdateCutscene();
				break;
			case 1:
				subtitle = "Hopefully this will help Mr Bigguns.";
				UpdateCutscene();
				break;
			default:
				break;
			}
		}
	}
	
	public override void Finish()
	{
		RestoreControlToHero();
		// The objective text changes after twice the quick cutscene duration plus 0.25 seconds.
		Invoke ("UpdateObjective", BigBlackScreenOverlay.quickCutsceneDuration * 2 + 0.25f);
	}
	
	public void RestoreControlToHero()
	{
		Destroy(laxative.gameObject);
		hero.itemGet.ReturnToNormal();
		hero.inventory.equippedItem.Init(hero);
	}
	
	public void UpdateObjective()
	{
		hero.ui.collectablesText.SetInstructionText("Give the laxative to Mr Bigguns.");
		hero.ui.heroCollectablesInstructions.ChangeBackgroundFromBlueToBlack();
	}
}
