/// <summary>
/// A conversation ending that shows the punisher's refreshed punishments in the large menu. If no
/// hero is set, it takes the punisher's hero or the global hero.
/// </summary>
[System.Serializable]
public class ShowPunishments : ConversationEnding {
	public Hero hero;
	public Punisher punisher;
	
	#region implemented abstract members of ConversationEnding
	
	public override void DoEnding ()
	{
		if (hero == null)		{
			if (punisher.hero != null)			{
				hero = punisher.hero;
			}
			else 			{
				hero = Hero.GetHero();
			}
		}		
		punisher.punishmentsCat.SetAsCurrentCategory();
		punisher.UpdatePunishmentItems();
		hero.ui.massiveGui.SlideUp();
	}
	
	#endregion
}
