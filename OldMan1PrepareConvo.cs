/// <summary>
/// A conversation ending that re-prepares the old man's conversation. If his exclamation mark shows
/// while Bigguns needs a laxative the hero lacks, it sets a black-background hint.
/// </summary>
[System.Serializable]
public class OldMan1PrepareConvo : ConversationEnding {
	public OldMan1 oldMan;

#region implemented abstract members of ConversationEnding

	public override void DoEnding ()
	{
		oldMan.PrepareConversation(false);
		if (oldMan.conversation.exclamationMark != null && oldMan.conversation.exclamationMark.gameObject.activeSelf &&
				oldMan.hero.ui.homeTownManager.biggunsNeedsLaxative &&
				oldMan.hero.ui.homeTownManager.heroHasLaxativeForBigguns == false)	{
			oldMan.hero.ui.collectablesText.SetInstructionText("Tell Old Man Mazaar about Mr Bigguns.");
			oldMan.hero.ui.heroCollectablesInstructions.ChangeBackgroundFromBlueToBlack();				
		}
	}

#endregion
}
