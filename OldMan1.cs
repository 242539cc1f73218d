/*
 * Drives an old man character who talks to the hero through one shared Conversation and also minds
 * a soul door and a set of level-up vials. Each time the object is enabled, it rebuilds his lines
 * from the home-town quest state, swaps every surviving vial for a fresh copy and resets the door.
 * The Tell methods and SayWellDone reuse that same Conversation: each clears its sentences and
 * pushes new ones, so whichever runs last decides what is said. OnDisable closes any open bubble
 * and may leave an instruction for the hero.
 */
using System.Collections.Generic;
using UnityEngine;
using InControl;

public class OldMan1 : MonoBehaviour
{
	public Conversation conversation;
	public Hero hero;
	public TalkingPoint talkingPoint;
	public List<LevelUpVial> vialsSpawned = new List<LevelUpVial>();
	public int soulsRequiredToOpenDoor;
	public bool hasIntroducedHimself;
	public GameObject stickTip;
	public LockedBlockTrigger door;
	public GameObject keyholeSoul;
	public GameObject soulDoorExplosionPrefab;
	public int vialsHeroHasConsumed;
	public AudioSource maxSoulsIncreasedSound;
	public GameObject laxativeSpawnPoint;
	public bool sayWellDone;


	/// <summary>
	/// Sets the door's soul requirement to one increment of the hero's soul cap, then activates the
	/// object, which runs OnEnable with hero already assigned.
	/// </summary>
	public void Init(Hero newHero)
	{
		hero = newHero;
		soulsRequiredToOpenDoor = Hero.maxSoulsIncrement;

		gameObject.SetActive(true);
	}


	public void OnEnable()
	{
		// Hero is resolved first because PrepareConversation and the vial prefab lookup below both
		// read hero.ui.
		if(hero == null)
		{
			hero = Hero.GetHero();
		}

		PrepareConversation(false);


		List<LevelUpVial> temp = new List<LevelUpVial>();;
		List<LevelUpVial> vialsTemp = new List<LevelUpVial>();	//we need this both because a foreach breaks when it tries to change the collection while being looped through and because the Temp variables need to be cast into LevelUpVials

		// Each non-null vial gets a fresh copy from the prefab at the same position and parent,
		// with the same vial type and a link back to this old man.
		foreach(LevelUpVial vial in vialsSpawned)
		{
			if(vial != null)
			{
				LevelUpVial vialTemp = ((GameObject)Instantiate(hero.ui.prefabMaster.levelUpVial, vial.transform.position, Quaternion.identity)).GetComponent<LevelUpVial>();
				vialTemp.transform.parent = vial.transform.parent;
				vialTemp.SetVialType(vial.vialType);
				vialTemp.oldMan = GetComponent<OldMan1>();
				vialsTemp.Add(vialTemp);
				temp.Add(vial);
			}
		}

		while(temp.Count > 0)
		{
			LevelUpVial vialToDestroy = temp[0];
			vialsSpawned.Remove(vialToDestroy);
			temp.Remove(vialToDestroy);
			Destroy(vialToDestroy.gameObject);
		}


		// Clearing also drops any null entries the loop skipped, so the list ends up holding
		// exactly the new copies.
		vialsSpawned.Clear();


		foreach(LevelUpVial vialTemp in vialsTemp)
		{
			vialsSpawned.Add(vialTemp);
		}

		vialsTemp.Clear();


		// A door that has left phase 0 is put back: its phase is reset, the keyhole soul is shown
		// again and the door's parent returns to its original position.
		if(door != null)
		{
			if(door.phase != 0)
			{
				door.phase = 0;
				keyholeSoul.SetActive(true);
				door.transform.parent.position = door.origPosition;
			}
		}
	}


	/// <summary>
	/// Shows one non-important line with the given message and starts it at once by making this
	/// conversation the hero's current one and advancing it.
	/// </summary>
	public void TellHeroAboutMysteryUpgrade(string message)
	{
		conversation.sentences.Clear();
		conversation.isImportant = false;
		conversation.sentences.Add(CreateSentence(6, message));


		hero.currentConversation = conversation;
		conversation.enabled = true;
		conversation.Advance();
	}


	public void TellHeroAboutIncreasedAttackPower(int previousAmount, int newAmount)
	{
		conversation.sentences.Clear();
		conversation.isImportant = false;


		// Only an increase of exactly 1 uses the singular: 10 to 11 reads "1 point", while 10 to
		// 13 reads "3 points".
		int increase = newAmount - previousAmount;


		conversation.sentences.Add(CreateSentence(5, "Your attack power increased by " + increase + " " + (increase == 1 ? "point" : "points") + "!"));



		hero.currentConversation = conversation;
		conversation.enabled = true;
		conversation.Advance();
	}


	public void TellHeroAboutIncreasedHealth(int previousAmount, int newAmount)
	{
		conversation.sentences.Clear();
		conversation.isImportant = false;


		// Same wording rule as the attack message, applied to maximum health.
		int increase = newAmount - previousAmount;


		conversation.sentences.Add(CreateSentence(5, "Your maximum health increased by " + increase + " " + (increase == 1 ? "point" : "points") + "!"));



		hero.currentConversation = conversation;
		conversation.enabled = true;
		conversation.Advance();
	}


	public void Jump()
	{
		// A one-off upward force of 200 is applied with the default force mode, so the hop height
		// depends on the body's mass.
		GetComponent<Rigidbody2D>().AddForce(new Vector2(0, 200));
	}


	/// <summary>
	/// Disabling the conversation's circle collider stops the normal talk from being triggered, and
	/// with the flag set, PrepareConversation starts the well-done line at once; OnDisable later
	/// clears the flag and turns the collider back on.
	/// </summary>
	public void SayWellDone()
	{
		sayWellDone = true;
		conversation.GetComponent<CircleCollider2D>().enabled = false;
		PrepareConversation(false);
	}


	/// <summary>
	/// Rebuilds the lines in priority order: the well-done line first, then the laxative quest,
	/// then the default hint lines. heroIsTalkingToOldMan only controls fading out the quest
	/// instructions.
	/// </summary>
	public void PrepareConversation(bool heroIsTalkingToOldMan)
	{
		conversation.sentences.Clear();

		if(sayWellDone)
		{
			conversation.sentences.Add(CreateSentence(7, "Well done, hero!  Drink up, drink up!"));
			conversation.isImportant = false;
		}
		else if(hero.ui.homeTownManager.biggunsNeedsLaxative)
		{
			// The quest branch is important only while the hero still lacks the elixir; once the
			// hero carries it, the old man just reminds them.
			if(hero.ui.homeTownManager.heroHasLaxativeForBigguns)
			{
				conversation.isImportant = false;
				conversation.sentences.Add(CreateSentence(6, "Have you given my elixir to Mr Bigguns yet?"));
				conversation.sentences.Add(CreateSentence(4, "Nobody likes a constipated kitty."));
			}
			else
			{
				conversation.isImportant = true;


				if(heroIsTalkingToOldMan && hero.ui.heroCollectablesInstructions.gameObject.activeSelf)
				{
					FadeOutTextAndBackground.ApplyToGameObject(hero.ui.collectablesText.instructionsText.gameObject, gameObject);
				}
				conversation.sentences.Add(CreateSentence(3, "...  Mr Bigguns needs a laxative?"));
				conversation.sentences.Add(CreateSentence(1, "Again?"));
				conversation.sentences.Add(CreateSentence(4, "What's he eaten this time?"));
				conversation.sentences.Add(CreateSentence(3, "...  Oh bother, nevermind."));
				conversation.sentences.Add(CreateSentence(6, "Give this elixir to him; usually does the trick."));
				// Index 4 is the fifth line added above, so the give-elixir event fires on "Give
				// this elixir..."; inserting or reordering lines must keep this index matched.
				conversation.sentences[4].conversationEvent = conversation.GetComponent<GiveLaxativeToHero>();
			}
		}
		else
		{
			conversation.sentences.Add(CreateSentence(9, "Legend says these solidified demons still thirst for blue souls."));
			conversation.sentences.Add(CreateSentence(7, "If a cluster of souls starts following you..."));
			conversation.sentences.Add(CreateSentence(7, "...try touching a demon and see what happens."));

			conversation.isImportant = false;
		}

		// Every branch sets isImportant before this check reads it.
		conversation.CheckForImportance();

		// Only the well-done line plays without waiting for the hero.
		if(sayWellDone)
		{
			conversation.Advance();
		}
	}


	public ConversationSentence CreateSentence(int vocalPlays, string words)
	{
		// Every sentence built here is bound to this old man's talking point.
		ConversationSentence c = new ConversationSentence();
		c.vocalPlays = vocalPlays;
		c.words = words;
		c.talkingPoint = talkingPoint;


		return c;
	}


	public void OnDisable()
	{
		// Cleared so the next enable goes back to the quest or hint lines.
		sayWellDone = false;

		// An open speech bubble is ended immediately, and the collider that SayWellDone disabled
		// is turned back on whether or not its line has already ended.
		if(conversation.currentSpeechBubble != null)
		{
			conversation.EndImmediately();
			conversation.sentences.Clear();
		}
		conversation.GetComponent<CircleCollider2D>().enabled = true;


		// If the hero leaves while the quest is open and without the elixir, and no instruction is
		// already shown, a reminder to come back is set and its background turns from blue to
		// black.
		if(hero.ui.homeTownManager.biggunsNeedsLaxative && !hero.ui.homeTownManager.heroHasLaxativeForBigguns)
		{
			if(!hero.ui.collectablesText.instructionsText.gameObject.activeSelf)
			{
				hero.ui.collectablesText.SetInstructionText("Return home and talk to Old Man Mazaar.");
				hero.ui.heroCollectablesInstructions.ChangeBackgroundFromBlueToBlack();
			}
		}
	}
}
