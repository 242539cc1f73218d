/// <summary>
/// A conversation ending that opens the challenges category in the large menu. If no hero is set,
/// it takes the keeper's hero or the global hero.
/// </summary>
[System.Serializable]
public class ShowChallenges : ConversationEnding {
	public Hero hero;
	public ChallengeKeeper challengeKeeper;

#region implemented abstract members of ConversationEnding

	public override void DoEnding ()
	{
		if (hero == null)		{
			if (challengeKeeper.hero != null)			{
				hero = challengeKeeper.hero;
			}
			else  			{
				hero = Hero.GetHero();
			}
		}		
		hero.ui.massiveGui.challengesCat.SetAsCurrentCategory();
		hero.ui.massiveGui.SlideUp();		
	}

#endregion
}
