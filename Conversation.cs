/*
 * Plays a list of sentences as speech bubbles at talking points and advances on the player's
 * input. LateUpdate reads confirm input and calls Advance. Advance logs a fully typed bubble to
 * the combat log, destroys it, then runs the sentence's event, ends, or invokes itself after 0.13
 * s. When no bubble exists, EndConversation shows the next sentence, or wraps up once all have
 * played. Input is ignored while an event runs or a controller setup is set, and the conversation
 * is cut short when no hero is alive.
 */
using UnityEngine;
using System.Collections.Generic;

public class Conversation : MonoBehaviour 
{
	public bool isImportant;
	public int nextSentence;
	public List<ConversationSentence> sentences = new List<ConversationSentence>();

	public GameObject speechBubblePrefab;
	public SpeechBubble currentSpeechBubble;
	public ConversationSentence currentSentence;
	public bool hasBeenPlayed;
	public ExclamationMark exclamationMark;
	public ConversationEvent eventBeingExecuted;
	public ControllerSetup controllerSetup;
	public ConversationEnding ending;
	public bool endingImmediately;
	public Hero hero;

	/// <summary>
	/// The flag is true only during this Advance call; it makes Advance skip the sentence event and
	/// makes EndConversation finish without calling the ending.
	/// </summary>
	public void EndImmediately()
	{
		endingImmediately = true;
		Advance();
		endingImmediately = false;
	}

	public void Awake()
	{
		hero = Hero.GetHero();
		CheckForImportance();
	}
	
	/// <summary>
	/// Replaces any existing exclamation mark and, if important, places a new one 0.2 units above
	/// the first sentence's talking point. It clears isImportant so the mark is spawned only once,
	/// and it needs at least one sentence.
	/// </summary>
	public void CheckForImportance()
	{
		if (exclamationMark != null) {
			Destroy(exclamationMark.gameObject);
			exclamationMark = null;
		}
		if (isImportant) {
			exclamationMark = ((GameObject)Instantiate(PrefabMaster.GetPrefabMaster().exclamationMark)).GetComponent<ExclamationMark>();
			hero.levelCreator.AddToCurrentLevel(exclamationMark.gameObject);
			exclamationMark.talkingPoint = sentences[0].talkingPoint;
			exclamationMark.transform.position = exclamationMark.talkingPoint.transform.position + new Vector3(0.0f, 0.2f, 0.0f);
			exclamationMark.gameObject.SetActive(true);
			isImportant = false;
		}
	}

	public void LateUpdate()
	{
		if (hero == null) { 
			hero = Hero.GetHero();
		}
		bool confirmInput = HeroInput.AnyActionDown(hero) || 
					  		(hero.mobileButtonArea != null && MobileButtonArea.AnyTouchDown());
		
		
		
		if (confirmInput && eventBeingExecuted == null && 
			controllerSetup == null) {
			// A press while this conversation's bubble is still typing, with more than 4
			// characters shown, speeds up the text and cancels pending invokes, including queued
			// vocal plays and Advance calls.
			if (hero.currentConversation == GetComponent<Conversation>() && 
		    	currentSpeechBubble != null && 
		    	currentSpeechBubble.text.text.Length > 4 && 
		    	currentSpeechBubble.text.text.Length < currentSpeechBubble.words.Length) {
				currentSpeechBubble.hurryUp = true;
				CancelInvoke();
			}
			// Advance does nothing while a bubble is still partly typed, so a press mid-sentence
			// only hurries it.
			Advance();
		}
		bool allHeroesDead = true;
		foreach (Hero otherHero in hero.ui.gameInfo.heroes) {
			if (otherHero.isAlive) {
				allHeroesDead = false;
				break;
			}
		}
		// Runs on every frame while every hero in gameInfo is dead.
		if (allHeroesDead) {
			if (currentSpeechBubble != null) {
				currentSpeechBubble.gameObject.SetActive(false);
			}
			EndImmediately();
		}
	}
	
	public void EndConversation()
	{
		// Despite its name, this shows the next sentence while any remain; the else branch does
		// the real ending.
		if (nextSentence < sentences.Count && !endingImmediately) {
			if (exclamationMark != null && exclamationMark.gameObject.activeSelf) {
				Destroy(exclamationMark.gameObject);
				exclamationMark = null;
			}
			currentSentence = sentences[nextSentence];
			currentSpeechBubble = ((GameObject)Instantiate(speechBubblePrefab, Vector3.zero, Quaternion.identity)).GetComponent<SpeechBubble>();
			currentSpeechBubble.words = currentSentence.words;
			currentSpeechBubble.spawnPoint.transform.parent = currentSentence.talkingPoint.transform;
			currentSpeechBubble.spawnPoint.transform.localPosition = Vector3.zero;
			currentSentence.talkingPoint.lookAtTarget = currentSentence.lookAtTarget;
			currentSpeechBubble.AppendText();
			currentSentence.talkingPoint.lookAtTarget = currentSentence.lookAtTarget;
			
			currentSentence.talkingPoint.gameObject.GetComponent<TalkingPointCharacterIsLookingAtTarget>().enabled = true;
			// Vocal plays are spaced 0.095 s apart; three plays fire at 0, 0.095 and 0.19 seconds.
			if (currentSentence.talkingPoint.vocalSource != null && currentSentence.vocalPlays > 0) {
				currentSentence.talkingPoint.enabled = true;
				currentSentence.talkingPoint.vocalSource.enabled = true;
				for (int i = 0; i < currentSentence.vocalPlays; i++) {
					Invoke("PlayVocalSource", i * 0.095f);
				}
			}
			nextSentence++;
		} else {
			nextSentence = 0;
			// nextSentence returns to 0 and hasBeenPlayed is set, so the conversation can be
			// replayed from the start.
			currentSentence.talkingPoint.gameObject.GetComponent<TalkingPointCharacterIsLookingAtTarget>().enabled = false;
			hasBeenPlayed = true;
			hero.currentConversation = null;
			if (ending != null && !endingImmediately) {
				ending.DoEnding();
			}
			GetComponent<Conversation>().enabled = false;
		}
	}

	public void Advance()
	{
		if (exclamationMark != null) {
			Destroy(exclamationMark.gameObject);
			exclamationMark = null;
		}
		// A bubble counts as finished when its shown text is as long as its full words.
		if (currentSpeechBubble != null && (currentSpeechBubble.text.text.Length == currentSpeechBubble.words.Length || endingImmediately)) {
			if (currentSpeechBubble.text.text.Length == currentSpeechBubble.words.Length && transform.parent != null) {
				NPC npc = transform.parent.gameObject.GetComponent<NPC>();
				if (npc != null) {
					string npcNameFormatted = CombatLog.FormatStringWithColorTag(npc.npcName);
					Texture npcTexture = null;
					// Only the game object named "Conversation QuestGiver" gets an NPC portrait;
					// any other name logs with a null texture.
					switch (gameObject.name) {
					case "Conversation QuestGiver":
						npcTexture = hero.ui.combatLog.questGiverTexture;
						break;
					}
					
					hero.ui.combatLog.AddEntryWithTextures(npcNameFormatted + ":  " + currentSpeechBubble.text.text, npcTexture, hero.ui.combatLog.heroTexture, null);
				}
			}
			Destroy(currentSpeechBubble.gameObject);
			currentSpeechBubble = null;
			// While eventBeingExecuted is non-null, LateUpdate ignores confirm input.
			if (currentSentence.conversationEvent != null && !endingImmediately) {
				eventBeingExecuted = currentSentence.conversationEvent;
				currentSentence.conversationEvent.ExecuteEvent(hero);
			} else if (nextSentence == sentences.Count || endingImmediately) {
				EndConversation();
			} else {
				// Calling Advance again with no bubble goes to EndConversation, which shows the
				// next sentence.
				Invoke("Advance", 0.13f);
			}
		} else if (currentSpeechBubble == null) {
			EndConversation();
		}
	}

	/// <summary>
	/// Only called by invoke
	/// </summary>
	public void PlayVocalSource()
	{
		if (currentSpeechBubble != null && currentSpeechBubble.words != null) {
			// A sentence with more than 3 plays stops its vocal sounds once the text is fully
			// shown; one with 3 or fewer plays them all.
			if (currentSpeechBubble.text.text != currentSpeechBubble.words || currentSentence.vocalPlays <= 3) {
				currentSentence.talkingPoint.vocalSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
				hero.ui.vm.PlaySoundEffect(currentSentence.talkingPoint.vocalSource);
			}
		}
	}
}
