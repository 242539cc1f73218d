/*
 * Drives a quest-giving character's dialogue by clearing her Conversation and refilling it with
 * lines from CreateSentence. The lines are chosen from the hero's equipped item, party size,
 * injuries, punishments and current challenge. Some lines carry a conversation event, healHero or
 * awardSouls, which is attached to a specific sentence index after the lines are added. Init turns
 * her toward the hero and activates her, which lets OnEnable switch to the flag turn-in dialogue
 * or mark her as already introduced. EscapeFromCage starts a physics jump toward a landing point,
 * and LandFromCage, invoked one second later, snaps her there and restores her colliders and
 * facing.
 */
using UnityEngine;

public class QuestGiver : MonoBehaviour {
	public Conversation conversation;
	public static string fontColor = "#e8a3e5";
	public Hero hero;
	public TalkingPoint talkingPoint;
	public HealHero healHero;
	public AwardSouls awardSouls;
	public bool hasIntroducedHerself;
	public ParticleSystem kidnappingTearsLeftEye;
	public ParticleSystem kidnappingTearsRightEye;
	public GameObject cageUnlockTrigger;
	public Vector3 cageEscapeLandingPosition;
	public AudioSource cageUnlockSound;
	public AudioSource landingSound;
	public AudioSource jumpSound;
	public GameObject finaleTrigger;
	
	public void Init(Hero newHero) {
		hero = newHero;
		foreach (ConversationSentence sentence in conversation.sentences) {
			sentence.lookAtTarget = hero.gameObject;
		}
		// Mirrors her by setting scale.x to exactly -1 when the hero stands to her left; otherwise
		// the scale is left unchanged.
		if (hero.transform.position.x < transform.position.x) {
			Vector3 scale = transform.localScale;
			scale.x = -1f;
			transform.localScale = scale;
		}
		// If the object was inactive, this fires OnEnable, which reads hero, so hero has to be
		// assigned first.
		gameObject.SetActive(true);
	}
	
	public void EscapeFromCage() {
		conversation.EndImmediately();
		cageUnlockTrigger.SetActive(false);
		hero.levelCreator.AddToCurrentLevel(gameObject);
		gameObject.AddComponent<Rigidbody2D>();
		GetComponent<Rigidbody2D>().constraints = RigidbodyConstraints2D.FreezeRotation;
		Vector3 rot = transform.localEulerAngles;
		rot.z = 0f;
		transform.localEulerAngles = rot;
		// Facing is switched off here and only switched back on in LandFromCage, after the
		// landing.
		GetComponent<ObjectAlwaysFacesHero>().enabled = false;
		transform.localRotation = Quaternion.identity;
		GetComponent<ObjectIsFlipping>().FlipTowardsX(cageEscapeLandingPosition.x);
		GetComponent<Rigidbody2D>().velocity = BaseballGrenade.GetDesiredVelocity(transform.position, cageEscapeLandingPosition, 1f);
		hero.ui.vm.PlaySoundEffect(cageUnlockSound);
		// LandFromCage runs one second later and sets the position directly, so she ends exactly
		// on cageEscapeLandingPosition wherever the arc actually went.
		Invoke("LandFromCage", 1f);
		hero.ui.homeTownManager.ladyTIsCaged = false;
		hero.ui.homeTownManager.ladyTHasEscapedFromCage = true;
	}
	
	public void LandFromCage() {
		hero.ui.vm.PlaySoundEffect(landingSound);
		transform.position = cageEscapeLandingPosition;
		conversation.GetComponent<CircleCollider2D>().enabled = true;
		conversation.isImportant = true;
		conversation.CheckForImportance();
		GetComponent<ObjectAlwaysFacesHero>().enabled = true;
		GetComponent<BoxCollider2D>().enabled = true;
		LadyTMournsBiggunsCC ladyTMournsBigguns = gameObject.AddComponent<LadyTMournsBiggunsCC>();
		ladyTMournsBigguns.enabled = false;
		ladyTMournsBigguns.ladyT = GetComponent<QuestGiver>();
	}
	
	public void OnEnable() {
		// The banner check comes first and returns, so carrying the flag gives the turn-in
		// dialogue and skips the introduction check.
		if (hero.inventory.equippedItem.GetComponent<FlagBanner>()!=null) {
			PrepForFlagTurnIn();
			return;
		}
		// Counts rooms across this game and the previous one. A fresh first room gives 1 + 0 = 1
		// and keeps the introduction pending, while 2 + 0 or 1 + 3 marks her as introduced and
		// drops the importance flag.
		if ((hero.levelCreator.roomsCreated.Count + hero.levelCreator.roomsClearedInPreviousGame) > 1) {
			hasIntroducedHerself = true;
			conversation.isImportant = false;
			conversation.CheckForImportance();
		}
	}
	
	public ConversationSentence CreateSentence(int vocalPlays, string words) {
		ConversationSentence s = new ConversationSentence();
		s.vocalPlays = vocalPlays;
		s.words = words;
		s.talkingPoint = talkingPoint;
		return s;
	}
	
	/// <summary>
	/// Clearing hasBeenPlayed lets the refilled conversation play again.
	/// </summary>
	public void ResetConversation() {
		conversation.sentences.Clear();
		if (conversation.exclamationMark!=null) {
			Destroy(conversation.exclamationMark.gameObject);
		}
		conversation.hasBeenPlayed = false;
	}
	
	public void PrepForBiggunsBeatdown() {
		ResetConversation();
		conversation.sentences.Add(CreateSentence(3, "How did this happen?!"));
		conversation.sentences.Add(CreateSentence(4, "Stop it, both of you!"));
		conversation.sentences.Add(CreateSentence(3, "No!  Leave Mr Bigguns alone!"));
		conversation.sentences.Add(CreateSentence(4, "Help me!  Please, please..."));
		conversation.sentences.Add(CreateSentence(6, "Oh my...  Can...  Can you unlock this cage?"));
	}
	
	public void PrepForIntroduction() {
		hasIntroducedHerself = true;
		ResetConversation();
		if (hero.inventory.equippedItem.GetComponent<MrBiggunsWeapon>()!=null) {
			conversation.sentences.Add(CreateSentence(8, "Please take good care of Mr Bigguns for me."));
			conversation.sentences.Add(CreateSentence(10, "I'm sure he'll have plenty of keys for you to use."));
		}
		else {
			conversation.sentences.Add(CreateSentence(2, "Greetings, "+(hero.ui.gameInfo.heroes.Count==1 ? "hero." : "heroes.")));
			conversation.sentences.Add(CreateSentence(3, "I am Lady Tallowmere."));
			conversation.sentences.Add(CreateSentence(5, "I have created a new dungeon for you."));
			conversation.sentences.Add(CreateSentence(5, "Venture out and discover all it has to offer..."));
			conversation.sentences.Add(CreateSentence(5, "If you ever need a heal, I'll be here waiting."));
		}
	}
	
	/// <summary>
	/// Only the injured path can attach healHero, and only after the punishment and challenge
	/// checks, which each return early with refusal lines and no event.
	/// </summary>
	public void PrepForHealing() {
		ResetConversation();
		if (hero.ui.gameInfo.SomeoneIsInjured()) {
			string conversationSentence = hero.ui.gameInfo.heroes.Count==1 ? "You look injured." : "Your party looks injured.";
			if (hero.inventory.equippedItem.GetComponent<MrBiggunsWeapon>()!=null) {
				conversationSentence = "Is Mr Bigguns okay?";
			}
			conversation.sentences.Add(CreateSentence(2, conversationSentence));

			if (hero.ui.punisher.finalPunishments.NoHealingFromLadyTallowmere()) {
				conversation.sentences.Add(CreateSentence(7, "But the Punisher instructed me to be mean, so..."));
				conversation.sentences.Add(CreateSentence(4, "No heals for you!"));
				return;
			}
			
			if (ChallengeManager.Get().currentChallenge.type==ChallengeType.OneHundredHealthChallenge) {
				conversation.sentences.Add(CreateSentence(7, "But because you're doing the 100-Health Challenge..."));
				conversation.sentences.Add(CreateSentence(4, "No heals for you."));
				return;
			}
			
			conversation.sentences.Add(CreateSentence(4, "Let me heal your wounds."));
			// Index 1 is the heal line, because exactly one sentence, the injury remark, was added
			// before it.
			conversation.sentences[1].conversationEvent = healHero;
		}
		else {
			if (hero.inventory.equippedItem.GetComponent<MrBiggunsWeapon>()!=null) {
				conversation.sentences.Add(CreateSentence(8, "Please take good care of Mr Bigguns for me."));
				conversation.sentences.Add(CreateSentence(10, "I'm sure he'll have plenty of keys for you to use."));
			}
			else {
				conversation.sentences.Add(CreateSentence(3, "How goes the dungeoneering?"));
				conversation.sentences.Add(CreateSentence(5, "Let me know if you need a heal."));
			}
		}
	}
	
	public void PrepForFlagTurnIn() {
		ResetConversation();
		hasIntroducedHerself = true;
		conversation.sentences.Add(CreateSentence(5, "You've retrieved my cursed flag!  Well done."));
		int souls = Random.Range(4, 33);
		
		// Special cases
		if (souls==0) {
			// The 0 case
			conversation.sentences.Add(CreateSentence(5, "I wasn't exactly impressed, though, so no reward for you."));
			conversation.sentences.Add(CreateSentence(5, "Perhaps I'll be in a more generous mood next time."));
		}
		else if (souls==1) {
			// The 1 case
			conversation.sentences.Add(CreateSentence(4, "In return, I have 1 soul for you, and a key."));
		}
		else {
			conversation.sentences.Add(CreateSentence(6, "In return, here are "+souls+" souls, and a key."));
		}
		awardSouls.soulsToAward = souls;
		// The soul award goes on whichever reward line was added last, so it fires with that line.
		conversation.sentences[conversation.sentences.Count-1].conversationEvent = awardSouls;
		// The heal is offered only with a positive reward and when this hero is below maxHealth.
		// It appends a line carrying healHero and then a closing line.
		if ((souls > 0) && (hero.health < hero.maxHealth)) {
			conversation.sentences.Add(CreateSentence(5, "Oh, let me heal you as well."));
			conversation.sentences[conversation.sentences.Count-1].conversationEvent = healHero;
			conversation.sentences.Add(CreateSentence(2, "You're welcome."));
		}
		conversation.isImportant = true;
		conversation.CheckForImportance();
	}
	
}
