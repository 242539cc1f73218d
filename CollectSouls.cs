/*
 * A conversation event for the old man's soul door that works in two runs, each driven by an
 * Invoke chain. On the first run nothing has been transferred yet. It sends the required number of
 * souls from the hero to the old man's stick, one at a time, and raises the requirement for next
 * time. A later run replays that count from the stick into the keyhole. Then it explodes the
 * keyhole soul, opens the door and restores the old man's facing. Each run ends by advancing the
 * old man's conversation.
 */
using UnityEngine;

[System.Serializable]
public class CollectSouls : ConversationEvent {
	public Hero hero;
	public OldMan1 oldMan; 
	public GameObject soulPrefab;
	public int soulsToTransfer;
	public int soulsTransferred;
	public GameObject keyhole;
	public bool objectAlwaysFacesHero;

#region implemented abstract members of ConversationEvent

	public override void ExecuteEvent (Hero commandingHero)
	{
		hero = commandingHero;
		if (soulsTransferred > 0)		{
			TransferSoulsToDoor();
		}		
		else  		{
			soulsToTransfer = oldMan.soulsRequiredToOpenDoor;
			oldMan.soulsRequiredToOpenDoor += Hero.maxSoulsIncrement;
			CollectSoulFromHero();
		}

	}
	
	public void CollectSoulFromHero()
	{
		SoulForOldMan soulForOldMan = ((GameObject)Instantiate(soulPrefab, hero.transform.position, Quaternion.identity)).GetComponent<SoulForOldMan>();
		soulForOldMan.target = oldMan.stickTip;
		hero.souls--;
		HeroCollectablesText.UpdateSoulText(hero);
		soulsToTransfer--;
		soulsTransferred++;
		if (soulsToTransfer > 0)		{
			// Up to 30 max souls, each step waits 0.1 s. At 60 max souls, each step waits 3.0 / 60
			// = 0.05 s.
			Invoke ("CollectSoulFromHero", GetSeconds() / hero.maxSouls);
		}		
		else  		{
			Invoke ("Advance", 0.5f);
		}
	}

	public float GetSeconds()
	{
		float seconds = 0;;
		if (hero.maxSouls <= 30)		{
			seconds = 0.1f * hero.maxSouls;
		}		
		else  		{
			seconds = 3.0f;
		}
		return seconds;
	}
	
	public void TransferSoulsToDoor()
	{
		// The count recorded by the first run becomes the number to send to the door. The counter
		// is reset so the same loop can count again.
		soulsToTransfer = soulsTransferred;
		soulsTransferred = 0;
		objectAlwaysFacesHero = false;
		SetObjectAlwaysFacesHero();
		// An old man with a non-negative x scale is flipped first, and the first soul waits 0.4 s
		// for the flip. An already flipped old man starts at once.
		if (oldMan.transform.localScale.x >= 0)		{
			oldMan.GetComponent<ObjectIsFlipping>().FlipToNegative();
			Invoke("TransferSoulToDoor", 0.4f);
		}		
		else  		{
			TransferSoulToDoor();
		}
	}
	
	public void TransferSoulToDoor()
	{
		SoulForOldMan soulForKeyhole = ((GameObject)Instantiate(soulPrefab, oldMan.stickTip.transform.position, Quaternion.identity)).GetComponent<SoulForOldMan>();
		soulForKeyhole.target = keyhole;
		soulsToTransfer--;
		soulsTransferred++;
		if (soulsToTransfer > 0)		{
			Invoke("TransferSoulToDoor", GetSeconds() / hero.maxSouls);
		}		
		else  		{
			objectAlwaysFacesHero = true;
			Invoke("ExplodeSouls", 1.0f);
			Invoke("OpenDoor", 2.0f);
			Invoke("SetObjectAlwaysFacesHero", 3.0f);
			Invoke("Advance", 3.0f);
		}
	}
	
	public void ExplodeSouls()
	{
		oldMan.keyholeSoul.SetActive(false);
		Instantiate(oldMan.soulDoorExplosionPrefab, oldMan.keyholeSoul.transform.position, Quaternion.identity);
	}
	
	public void OpenDoor()
	{
		oldMan.door.MoveDoorUpForOldMan();
	}
	
	public void SetObjectAlwaysFacesHero()
	{																																																																																																																																		
		((ObjectAlwaysFacesHero)oldMan.GetComponent<ObjectAlwaysFacesHero>()).enabled = objectAlwaysFacesHero;
	}
	
	public void Advance()
	{
		oldMan.conversation.eventBeingExecuted = null;
		oldMan.conversation.Advance();
	}

#endregion
}
