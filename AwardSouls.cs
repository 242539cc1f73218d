/*
 * A conversation event for turning in a flag banner. It marks the hero's equipped banner as turned
 * in, reports flag achievements, equips another item, and raises the banner's sprite sorting
 * order. It then schedules one soul spawn every 0.1 s for each awarded soul. After the last spawn
 * it throws a key toward the hero and advances the hero's conversation.
 */
using UnityEngine;
using System;

[System.Serializable]
public class AwardSouls : ConversationEvent {
	public Hero hero;
	public int soulsToAward;
	public GameObject soulPrefab;

#region implemented abstract members of ConversationEvent

	public override void ExecuteEvent (Hero commandingHero)
	{
		hero = commandingHero;
		FlagBanner flag = hero.inventory.equippedItem.GetComponent<FlagBanner>();
		flag.hasBeenTurnedIn = true;
		if (hero.CanSubmitAchievements())
		{
			hero.ui.achievementHelper.SendMessage("FlagFetched");
			if (flag.respawnsTriggered == 1)
			{
				Debug.Log("FlagRunner Get");
				hero.ui.achievementHelper.SendMessage("FlagRunner");
			}
		}
		if (hero.inventoryItemHeldBeforePickingUpFlag != null && hero.inventoryItemHeldBeforePickingUpFlag.gameObject != null)		{
			hero.inventory.Equip(hero.inventoryItemHeldBeforePickingUpFlag.gameObject, true);
		}	
		else  		{
			hero.inventory.Equip(hero.inventory.items[0].gameObject, false);
			hero.inventory.Equip(hero.inventory.items[hero.inventory.items.Count - 1].gameObject, true);
		}
		hero.flagsTurnedIn++;
		if (flag != null)		{	
			foreach (SpriteRenderer renderer in flag.transform.GetComponentsInChildren<SpriteRenderer>())			{
				SpriteRenderer rendererToALter = renderer.GetComponent<SpriteRenderer>();
				// Each turn-in raises the banner's sprites by five more sorting steps; the third
				// flag adds 15, so it draws above banners turned in earlier.
				rendererToALter.sortingOrder += hero.flagsTurnedIn * 5;
			}
		}
		for(int i = 0; i < soulsToAward; i++)		{
			Invoke("AwardSoul", i * 0.1f);
		}	
		// Finish runs one second after the last soul spawn. With 5 souls, the last spawn is at 0.4
		// s and Finish is at 1.5 s.
		Invoke("Finish", 0.1f * soulsToAward + 1.0f);
	}

	public void AwardSoul()
	{
		foreach (Hero heroToAward in hero.ui.gameInfo.heroes)		{
			// Every hero in the game gets a soul at this event's position, so each tick spawns one
			// soul per hero.
			hero.ui.poolManager.PutSoulAtPosition(transform.position, heroToAward);
		}
	}
	
	public void Finish()
	{
		hero.eventsCompleted++;
		GameObject keyGo = (GameObject)Instantiate(hero.ui.prefabMaster.smallKey, transform.position, Quaternion.identity);
		keyGo.GetComponent<SmallKey>().Init(hero);
		keyGo.GetComponent<Rigidbody2D>().velocity = BaseballGrenade.GetDesiredVelocity(transform.position, hero.transform.position, 0.75f);
		
		hero.currentConversation.eventBeingExecuted = null;	
		hero.currentConversation.Advance();
	}

#endregion
}
