/*
 * Builds a merchant's shop menus in the massive GUI and the stock shown in them. InitWithType
 * destroys the previous stock and creates the main, buy and sell categories once; later calls only
 * clear their panel items. It then spawns hidden copies of potions, required items and randomly
 * rolled equipment, parents them to the merchant and lists them for sale.
 * CreateHeroItemsCatAndPanelItems fills the sell category from the hero's inventory and equipment.
 * OnEnable repeats InitWithType when needToReinit is set, and GetPurchasePriceOfObject prices an
 * object from its rarity, attributes and the merchant type.
 */
using System.Collections.Generic;
using UnityEngine;

public class Merchant : MonoBehaviour {

	public Hero hero;
	public List<GameObject> requiredItems = new List<GameObject>();
	public List<GameObject> possibleItems = new List<GameObject>();
	/// <summary>
	/// Instances this merchant spawned; they are destroyed at the start of the next InitWithType.
	/// </summary>
	public List<GameObject> itemsForSale = new List<GameObject>();
	public MassiveGuiCategory mainCat;
	public MassiveGuiCategory merchantItemsCat;
	public MassiveGuiCategory heroItemsCat;
	public Texture titleTexture;
	public MassiveGuiPanelItem panelItem_Sell;
	public Conversation conversation;
	public MerchantType type;
	/// <summary>
	/// When set, the next OnEnable rebuilds the stock with the stored type and hero, then clears
	/// the flag.
	/// </summary>
	public bool needToReinit;

	public void OnEnable()
	{
		if( needToReinit ){
			needToReinit = false;
			InitWithType( type, hero );
		}
	}

	public void CreateHeroItemsCatAndPanelItems()
	{
		// On repeat calls the category and the Sell entry already exist, so only the listed items
		// are cleared and rebuilt.
		if( heroItemsCat != null ){
			heroItemsCat.DestroyPanelItems();
		} else {
			heroItemsCat = hero.ui.massiveGui.CreateCategory( "Sell Your Stuff", "Sell Your Stuff" );
			heroItemsCat.parentCategory = mainCat;
			heroItemsCat.gameObject.name = "Category_HeroItems";
			SetCatTitleVars( heroItemsCat );

			panelItem_Sell = hero.ui.massiveGui.leftPanel.CreateItem( "Sell...", "#ffffff", "Sell your items for coin.", null, mainCat, null );
			panelItem_Sell.categoryToActivate = heroItemsCat;
			panelItem_Sell.actionText = "Sell something";
			panelItem_Sell.mobileActionText = "Sell Something";
		}

		// Entries are added in this order: inventory weapons (items tagged FlagBanner skipped),
		// shields, hats, outfits, then inventory consumables.
		for( int i = 0, l = hero.inventory.items.Count; i < l; i++ ){
			InventoryItem item = hero.inventory.items[i];
			if( item != null && item.gameObject.tag != "FlagBanner" ){
				Weapon2 wep = item.GetComponent<Weapon2>();
				if( wep != null ){
					hero.ui.massiveGui.CreatePanelItemForEquippableObject( wep.gameObject, heroItemsCat, hero );
				}
			}
		}

		for( int i = 0, l = hero.em.shields.Count; i < l; i++ ){
			Shield item = hero.em.shields[i];
			if( item != null ){
				hero.ui.massiveGui.CreatePanelItemForEquippableObject( item.gameObject, heroItemsCat, hero );
			}
		}

		for( int i = 0, l = hero.em.hats.Count; i < l; i++ ){
			Hat item = hero.em.hats[i];
			if( item != null ){
				hero.ui.massiveGui.CreatePanelItemForEquippableObject( item.gameObject, heroItemsCat, hero );
			}
		}

		for( int i = 0, l = hero.em.outfits.Count; i < l; i++ ){
			Outfit item = hero.em.outfits[i];
			if( item != null ){
				hero.ui.massiveGui.CreatePanelItemForEquippableObject( item.gameObject, heroItemsCat, hero );
			}
		}

		for( int i = 0, l = hero.inventory.items.Count; i < l; i++ ){
			InventoryItem item = hero.inventory.items[i];
			if( item != null ){
				Consumable consumable = item.GetComponent<Consumable>();
				if( consumable != null ){
					hero.ui.massiveGui.CreatePanelItemForEquippableObject( consumable.gameObject, heroItemsCat, hero );
				}
			}
		}
	}

	public void SetCatTitleVars( MassiveGuiCategory cat )
	{
		cat.iconTexture = titleTexture;
		cat.titleTextXOffset = 44;
		cat.titleIconXOffset = -4;
	}

	/// <summary>
	/// On the first call, the NPC component on this object supplies the main category's title.
	/// </summary>
	public void InitWithType( MerchantType newType, Hero newHero )
	{
		//destroy all the existing gameObjects we've created previously
		foreach( GameObject go in itemsForSale ) {
			Destroy( go );
		}

		type = newType;
		hero = newHero;

		NPC npc = GetComponent<NPC>();


		// Jail merchants replace the first two conversation lines, so the conversation needs at
		// least two sentences.
		if( type == MerchantType.Jail ){
			conversation.sentences[0].words = "Thank you, stranger!";
			conversation.sentences[0].vocalPlays = 3;
			conversation.sentences[1].words = "Let me discount my wares for you.";
			conversation.sentences[1].vocalPlays = 6;
		}


		// Existing categories are reused and only the buy list is cleared. The Sell entry is
		// created between Buy and Leave only on the first run.
		if( mainCat != null ){
			merchantItemsCat.DestroyPanelItems();
		} else {
			mainCat = hero.ui.massiveGui.CreateCategory( npc.npcName, npc.npcName );
			mainCat.gameObject.name = "Category_Main";
			mainCat.merchant = GetComponent<Merchant>();
			SetCatTitleVars( mainCat );

			merchantItemsCat = hero.ui.massiveGui.CreateCategory( "Items for Sale", "Items for Sale" );
			merchantItemsCat.parentCategory = mainCat;
			merchantItemsCat.gameObject.name = "Category_MerchantItems";
			merchantItemsCat.merchant = GetComponent<Merchant>();
			SetCatTitleVars( merchantItemsCat );

			MassiveGuiPanelItem panelItem = hero.ui.massiveGui.leftPanel.CreateItem( "Buy...", "#ffffff", "Browse the merchant's wares.", null, mainCat, null );
			panelItem.categoryToActivate = merchantItemsCat;
			panelItem.actionText = "Browse goods";
			panelItem.mobileActionText = "Browse Goods";

			CreateHeroItemsCatAndPanelItems();

			MassiveGuiPanelItem panelItem2 = hero.ui.massiveGui.leftPanel.CreateItem( "Leave", "#ffffff", "Say goodbye to the merchant.", null, mainCat, null );
			panelItem2.action = MassiveGuiPanelItemAction.SlideDown;
			panelItem2.actionText = "<color=" + Coin.fontColor + ">Bid farewell</color>";
			panelItem2.mobileActionText = "Bid Farewell";
		}


		// Potions are stocked unless a final punishment or the active challenge forbids them. Each
		// copy is inactive and parented to the merchant, so it stays hidden.
		if( !hero.ui.punisher.finalPunishments.NoHealingPotions() && ChallengeManager.Get().currentChallenge.type != ChallengeType.OneHundredHealthChallenge ){
			GameObject healthPotion = (GameObject) Instantiate( hero.ui.prefabMaster.healthPotion.gameObject );
			healthPotion.SetActive( false );
			healthPotion.transform.parent = transform;
			hero.ui.massiveGui.CreatePanelItemForEquippableObject( healthPotion, merchantItemsCat );
			itemsForSale.Add( healthPotion );
		}

		if( !hero.ui.punisher.finalPunishments.NoAntiStunPotions() && ChallengeManager.Get().currentChallenge.type != ChallengeType.StunnableChallenge ){
			GameObject antiStunPotion = (GameObject) Instantiate( hero.ui.prefabMaster.antiStunPotion.gameObject );
			antiStunPotion.SetActive( false );
			antiStunPotion.transform.parent = transform;
			hero.ui.massiveGui.CreatePanelItemForEquippableObject( antiStunPotion, merchantItemsCat );
			itemsForSale.Add( antiStunPotion );
		}

		EquipmentAttributes attributes = null;
		int rarity = 0;
		GameObject newItem = null;

		// Only Home merchants add the required items, rolled with rarity 0; objects without a
		// weapon, shield or garment component are not listed.
		if( requiredItems.Count > 0 && type == MerchantType.Home ){
			for( int i = 0, l = requiredItems.Count; i < l; i++ ){
				newItem = (GameObject) Instantiate( requiredItems[i] );
				newItem.SetActive( false );
				newItem.transform.parent = transform;

				if( newItem.GetComponent<Weapon2>() != null || newItem.GetComponent<Shield>() != null || newItem.GetComponent<Garment>() != null ){
					attributes = newItem.AddComponent<EquipmentAttributes>();
					attributes.AssignRandomAttributes( 0, hero );

					hero.ui.massiveGui.CreatePanelItemForEquippableObject( newItem, merchantItemsCat );
					itemsForSale.Add( newItem );
				}
			}
		}

		// Maximum number of random slots; slots dropped below are not refilled, so fewer items can
		// appear.
		int totalItemsToShow = 11;

		for( int i = 0, l = totalItemsToShow; i < l; i++ ){
			// Items that are not equipment are rerolled through the i-- at the end without using
			// up a slot.
			newItem = (GameObject) Instantiate( possibleItems[Random.Range( 0, possibleItems.Count )] );
			newItem.SetActive( false );
			newItem.transform.parent = transform;

			Weapon2 wep = newItem.GetComponent<Weapon2>();
			Shield shi = newItem.GetComponent<Shield>();
			Garment garment = newItem.GetComponent<Garment>();

			if( wep != null || shi != null || garment != null ){
				attributes = newItem.AddComponent<EquipmentAttributes>();

				if( hero.ui.punisher.finalPunishments.ItemRaritiesForcedToBasic() ){
					rarity = 1;
				} else {
					// The last 7 slots get rising rarity: slot 4 gets 1 and slot 10 gets 7. The
					// first slots get 0, a random rarity.
					rarity = i > totalItemsToShow - 8 ? i - (totalItemsToShow - 8) : 0;
				}
				attributes.AssignRandomAttributes( rarity, hero );

				if( wep != null ){
					// During a shield challenge every weapon is dropped; the other weapon
					// challenges keep only the matching weapon type.
					ChallengeType challengeType = ChallengeManager.Get().currentChallenge.type;

					if( challengeType == ChallengeType.ShieldChallenge ){
						Destroy( newItem );
						continue;
					}

					if( challengeType == ChallengeType.AxeChallenge && newItem.GetComponent<Axe>() == null ){
						Destroy( newItem );
						continue;
					}

					if( challengeType == ChallengeType.EmeraldDaggerChallenge && newItem.GetComponent<EmeraldDagger>() == null	){
						Destroy( newItem );
						continue;
					}

					if( challengeType == ChallengeType.FlamethrowerChallenge && newItem.GetComponent<Flamethrower>() == null ){
						Destroy( newItem );
						continue;
					}

					if( challengeType == ChallengeType.GrenadeChallenge && newItem.GetComponent<BaseballGrenade>() == null ){
						Destroy( newItem );
						continue;
					}

					if( challengeType == ChallengeType.IceWandChallenge && newItem.GetComponent<IceWand>() == null ){
						Destroy( newItem );
						continue;
					}

					if( challengeType == ChallengeType.KatanaChallenge && newItem.GetComponent<Katana>() == null ){
						Destroy( newItem );
						continue;
					}

					if( challengeType == ChallengeType.RocketLauncherChallenge && newItem.GetComponent<RocketLauncher>() == null	){
						Destroy( newItem );
						continue;
					}

					if( challengeType == ChallengeType.SpikedClubChallenge && newItem.GetComponent<SpikedClub>() == null ){
						Destroy( newItem );
						continue;
					}
				}

                // From slot 4 on, if the hero has fewer coins than the item's cost minus 300,
                // generation stops: i is set to 11, so the loop ends after continue. For example,
                // a total cost of 510 needs at least 210 coins.
                if ( i > totalItemsToShow - 8 && hero.coins < Merchant.GetPurchasePriceOfObject( newItem, type ) + MassiveGui.GetExtraCoinCostWhenBuyingSomething( newItem.GetComponent<EquipmentAttributes>() ) - 300 ) {
                    Destroy( newItem );
                    i = totalItemsToShow;
                    continue;
                }

				// Items of rarity 3 or more are kept only half the time.
				if( attributes.rarity >= 3 && Random.Range( 0f, 1f ) >= 0.5f ){
					Destroy( newItem );
					continue;
				} else {
					hero.ui.massiveGui.CreatePanelItemForEquippableObject( newItem, merchantItemsCat );
					itemsForSale.Add( newItem );
				}
			} else {
				i--;
			}
		}
	}

	/// <summary>
	/// Equipment price is 50·(r−1) + 20·(sum of attribute amounts) + 100 + 70·(r−1)² − 70, plus 100
	/// for weapons. Rarity 3 with an attribute total of 5 gives 100 + 100 + 100 + 280 − 70 = 510.
	/// </summary>
	public static int GetPurchasePriceOfObject( GameObject go, MerchantType merchantType ){
		int realPrice = 0;

		EquipmentAttributes attr = go.GetComponent<EquipmentAttributes>();
		if( attr != null ){
			int attributeValue = 0;

			foreach( EquipmentAttribute attribute in attr.attributes ){
				attributeValue += attribute.amount;
			}

			realPrice = (int) (50 * (attr.rarity - 1) + attributeValue * 20 + 100 + (attr.rarity - 1 ) * (attr.rarity - 1) * 70 * 1 - 70);

			if( go.GetComponent<Weapon2>() != null ){
				realPrice += 100;
			}
		} else if( go.tag == "AntiStunPotion" ){
			Hero hero = Hero.GetHero();
			// Anti-stun potions cost 120 plus 20 per room beyond the first, counting rooms cleared
			// in the previous game; 3 rooms and 0 cleared give 160.
			realPrice = 120 + (hero.levelCreator.roomsCreated.Count + hero.levelCreator.roomsClearedInPreviousGame - 1) * 20;
		} else {
			// Anything else costs a flat 100.
			realPrice = 100;
		}

		// Jail merchants sell at half price, rounded to an integer: 510 becomes 255.
		if( merchantType == MerchantType.Jail ){
			realPrice = Mathf.RoundToInt( realPrice * 0.5f );
		}

		return realPrice;
	}
}
