/// <summary>
/// A conversation ending that takes the merchant's hero, builds the hero's item panel and slides up
/// the merchant menu.
/// </summary>
[System.Serializable]
public class ShowMerchantInventory : ConversationEnding {
	public Hero hero;
	public Merchant merchant;

#region implemented abstract members of ConversationEnding

	public override void DoEnding ()
	{
		hero = merchant.hero;
		hero.ui.massiveGui.hero = hero;
		merchant.mainCat.SetAsCurrentCategory();
		merchant.CreateHeroItemsCatAndPanelItems();
		hero.ui.massiveGui.SlideUp();
	}

#endregion
}
