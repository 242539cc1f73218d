/*
 * Sets up a short-lived apparition of the quest giver whose dialogue depends on the current room's
 * prefab type. Init turns her toward the hero and, for recognised rooms, replaces the conversation
 * with one of two or three randomly chosen scripts. It then attaches healHero to whatever sentence
 * ends up last and activates her. OnEnable marks the conversation as not important. Once
 * hasBeenTalkedTo is set, becoming invisible or being disabled destroys the object. CreateSentence
 * and ResetConversation build and clear dialogue the same way as in QuestGiver.
 */
using UnityEngine;

public class QuestGiverApparition : MonoBehaviour {
	public Conversation conversation;
	public Hero hero;
	public TalkingPoint talkingPoint;
	public static string fontColor = "#e8a3e5";
	public ParticleSystem kidnappingTearsLeftEye;
	public ParticleSystem kidnappingTearsRightEye;
	public HealHero healHero;
	/// <summary>
	/// Gate for the self-destruction in OnBecameInvisible and OnDisable.
	/// </summary>
	public bool hasBeenTalkedTo;
	public AudioSource fadeSound;
	
	/// <summary>
	/// Both callbacks destroy the object only after it has been talked to; before that, leaving the
	/// screen or being deactivated keeps it alive.
	/// </summary>
	public void OnBecameInvisible() {
		if (hasBeenTalkedTo) {
			Destroy(gameObject);
		}
	}
	
	public void OnDisable() {
		if (hasBeenTalkedTo) {
			Destroy(gameObject);
		}
	}
	
	public void Init(Hero newHero) {
		hero = newHero;
		foreach (ConversationSentence sentence in conversation.sentences) {
			sentence.lookAtTarget = hero.gameObject;
		}
		// Mirrors her by setting scale.x to exactly -1 when the hero is to her left, as
		// QuestGiver.Init does.
		if (hero.transform.position.x < transform.position.x) {
			Vector3 scale = transform.localScale;
			scale.x = -1f;
			transform.localScale = scale;
		}
		// Requires the current level container to carry a LevelCreatorRoom. Prefabs without a case
		// keep their existing sentences, so the heal event below lands on their last one.
		switch (hero.levelCreator.currentLevelContainer.GetComponent<LevelCreatorRoom>().prefab) {
			case LevelCreatorRoomPrefab.AttackOfTheZaeries:
				// Each recognised room first calls ResetConversation, so the prefab's own
				// sentences are discarded and hasBeenPlayed is reset before the script is added.
				ResetConversation();
				// Random.Range with ints excludes the upper bound, so (0,3) picks 0, 1 or 2 with
				// equal chance and every case can occur; the two-script rooms use (0,2) for 0 or
				// 1.
				switch (Random.Range(0,3)) {
					case 0:
						conversation.sentences.Add(CreateSentence(7, "Are you seriously standing still in this room?"));
						conversation.sentences.Add(CreateSentence(7, "You should be jumping around like a madman."));
						conversation.sentences.Add(CreateSentence(7, "Go; slay my little zaeries if you please..."));
						break;
					case 1:
						conversation.sentences.Add(CreateSentence(3, "Why aren't you jumping?"));
						conversation.sentences.Add(CreateSentence(5, "You're standing there like a fool."));
						conversation.sentences.Add(CreateSentence(8, "C'mon, hop back to it. I'll see you later."));
						break;
					case 2:
						conversation.sentences.Add(CreateSentence(8, "The floor isn't quite lava, but it's close enough."));
						conversation.sentences.Add(CreateSentence(9, "Keep moving if you know what's good for you..."));
						break;
				}
				break;
			case LevelCreatorRoomPrefab.CTF:
				ResetConversation();
				switch (Random.Range(0,2)) {
					case 0:
						conversation.sentences.Add(CreateSentence(4, "I want my flag back."));
						conversation.sentences.Add(CreateSentence(7, "Don't ask me why it's out here..."));
						conversation.sentences.Add(CreateSentence(5, "Just return it to me, please..."));
						break;
					case 1:
						conversation.sentences.Add(CreateSentence(5, "A cursed flag, a cursed flag..."));
						conversation.sentences.Add(CreateSentence(6, "Pick it up and see what happens."));
						conversation.sentences.Add(CreateSentence(10, "And if you return it to me, I shall give you a key."));
						break;
				}
				break;
			case LevelCreatorRoomPrefab.HydraLair:
				ResetConversation();
				switch (Random.Range(0,2)) {
					case 0:
						conversation.sentences.Add(CreateSentence(3, "Hydras make great pets."));
						conversation.sentences.Add(CreateSentence(9, "You can pet them, hold them, and feed them cheese."));
						conversation.sentences.Add(CreateSentence(10, "My hydra, however, would prefer to spit acid in your eye."));
						conversation.sentences.Add(CreateSentence(8, "But that's not going to stop you, is it?"));
						break;
					case 1:
						conversation.sentences.Add(CreateSentence(7, "My sister was bitten by a hydra once."));
						conversation.sentences.Add(CreateSentence(7, "No, really! She got quite a bad infection."));
						conversation.sentences.Add(CreateSentence(8, "I would hate for something similar to happen to you."));
						conversation.sentences.Add(CreateSentence(7, "Hug your shield and try to play nice..."));
						break;
				}
				break;
			case LevelCreatorRoomPrefab.JazzaLair:
				ResetConversation();
				switch (Random.Range(0,2)) {
					case 0:
						conversation.sentences.Add(CreateSentence(4, "I had a nightmare once."));
						conversation.sentences.Add(CreateSentence(5, "And no, it wasn't this dungeon..."));
						conversation.sentences.Add(CreateSentence(2, "It was Jazza."));
						conversation.sentences.Add(CreateSentence(7, "See if you can put him to rest..."));
						break;
					case 1:
						conversation.sentences.Add(CreateSentence(4, "What are you doing, hero?"));
						conversation.sentences.Add(CreateSentence(5, "Jazza isn't going to slay himself."));
						conversation.sentences.Add(CreateSentence(7, "Mind his projectiles and be done with it."));
						conversation.sentences.Add(CreateSentence(4, "Time waits for no one..."));
						break;
				}
				break;
			case LevelCreatorRoomPrefab.ScreenShotSaturday:
				ResetConversation();
				switch (Random.Range(0,2)) {
					case 0:
						conversation.sentences.Add(CreateSentence(2, "Monsters... Monsters everywhere."));
						conversation.sentences.Add(CreateSentence(4, "The more the merrier, right?"));
						conversation.sentences.Add(CreateSentence(12, "Kill them all, or maybe spare one or two if you're feeling merciful..."));
						break;
					case 1:
						conversation.sentences.Add(CreateSentence(1, "More!"));
						conversation.sentences.Add(CreateSentence(2, "More, more, more."));
						conversation.sentences.Add(CreateSentence(11, "This room is brimming with violence, but there's always room for more..."));
						break;
				}
				break;
			case LevelCreatorRoomPrefab.TimeFlux:
				ResetConversation();
				switch (Random.Range(0,2)) {
					case 0:
						conversation.sentences.Add(CreateSentence(7, "Time goes fast and time goes slow..."));
						conversation.sentences.Add(CreateSentence(11, "This is one of many tricks up my sleeve, wouldn't you know?"));
						conversation.sentences.Add(CreateSentence(6, "Stay on target and make it through..."));
						break;
					case 1:
						conversation.sentences.Add(CreateSentence(1, "Having fun?"));
						conversation.sentences.Add(CreateSentence(5, "You're doing well, all things considered."));
						conversation.sentences.Add(CreateSentence(6, "Keep your shield up and push through..."));
						break;
				}
				break;
			case LevelCreatorRoomPrefab.Vials:
				ResetConversation();
				switch (Random.Range(0,3)) {
					case 0:
						conversation.sentences.Add(CreateSentence(8, "Old Man Mazaar once kept his vials stored safely."));
						conversation.sentences.Add(CreateSentence(7, "Now they're just strewn about like yesterday's trash..."));
						conversation.sentences.Add(CreateSentence(9, "Regardless, please take a sip. Don't let them go to waste..."));
						break;
					case 1:
						conversation.sentences.Add(CreateSentence(1, "What does the red vial taste like?"));
						conversation.sentences.Add(CreateSentence(5, "Purple's easily my favourite."));
						conversation.sentences.Add(CreateSentence(10, "Green's a bit yuck - how would attack power ever help me?"));
						conversation.sentences.Add(CreateSentence(7, "In any case, drink up if you dare..."));
						break;
					case 2:
						conversation.sentences.Add(CreateSentence(3, "Delicious, scrumptious coloured liquid..."));
						conversation.sentences.Add(CreateSentence(2, "Purple, green, red..."));
						conversation.sentences.Add(CreateSentence(5, "Ol' Mazaar has really outdone himself."));
						conversation.sentences.Add(CreateSentence(3, "Drink to his health..."));
						break;
				}
				break;
		}
		// Attaches healing to the final line of whichever script was chosen, for example the third
		// line in zaeries case 0 or the fourth in Vials case 2. At least one sentence is needed,
		// or the index -1 throws.
		conversation.sentences[conversation.sentences.Count-1].conversationEvent = healHero;
		// Activating last means OnEnable, when it fires, runs after the dialogue is already in
		// place.
		gameObject.SetActive(true);
	}
	
	/// <summary>
	/// Always drops the importance flag, whereas QuestGiver can raise it.
	/// </summary>
	public void OnEnable() {
		conversation.isImportant = false;
		conversation.CheckForImportance();
	}
	
	/// <summary>
	/// Every line shares this object's talkingPoint, so all of them are spoken from the same point.
	/// </summary>
	public ConversationSentence CreateSentence(int vocalPlays, string words) {
		ConversationSentence s = new ConversationSentence();
		s.vocalPlays = vocalPlays;
		s.words = words;
		s.talkingPoint = talkingPoint;
		return s;
	}
	
	/// <summary>
	/// Empties the dialogue, removes any exclamation mark object and clears hasBeenPlayed so the
	/// rebuilt script can play again.
	/// </summary>
	public void ResetConversation() {
		conversation.sentences.Clear();
		if (conversation.exclamationMark!=null) {
			Destroy(conversation.exclamationMark.gameObject);
		}
		conversation.hasBeenPlayed = false;
	}
	
	/// <summary>
	/// Replaces any room script with the same five-line cage plea that QuestGiver uses; no heal
	/// event is attached here.
	/// </summary>
	public void PrepForBiggunsBeatdown() {
		ResetConversation();
		conversation.sentences.Add(CreateSentence(3, "How did this happen?!"));
		conversation.sentences.Add(CreateSentence(4, "Stop it, both of you!"));
		conversation.sentences.Add(CreateSentence(3, "No!  Leave Mr Bigguns alone!"));
		conversation.sentences.Add(CreateSentence(4, "Help me!  Please, please..."));
		conversation.sentences.Add(CreateSentence(6, "Oh my...  Can...  Can you unlock this cage?"));
	}
	
}
