/*
 * Handles a friendly cat NPC. Init drops it one unit, stores the hero and activates it.
 * PrepareConversation replaces its dialogue with a single line and, when the hero is talking to
 * it, tilts the head and enables the component. Update then straightens the head once the hero has
 * no current conversation.
 */
using UnityEngine;

public class RhinoCat : MonoBehaviour {

	// Setup
	public AudioSource jumpSound;
	public Conversation conversation;
	public TalkingPoint talkingPoint;
	public GameObject head;
	public Hero hero;
	public GiveLaxativeToBiggunsCC giveLaxativeToBiggunsCC;
	public ParticleSystem jumpParticles;
	
	// Use this for initialization
	public void Init (Hero newHero)
	{
		Vector3 pos = transform.position;
		pos.y--;
		transform.position = pos;
		hero = newHero;
		
		gameObject.SetActive(true);
	}

	public void PrepareConversation (bool heroIsTalkingToRhinoCat)
	{
		// Clearing first means repeated calls always leave exactly one sentence.
		conversation.sentences.Clear();
		conversation.sentences.Add(CreateSentence(1, "Meow?"));
		conversation.CheckForImportance();
		
		if (heroIsTalkingToRhinoCat)
		{
			Vector3 headAngle = head.transform.localEulerAngles;
			headAngle.z = 27.24f;
			head.transform.localEulerAngles = headAngle;
			// Enabling the component starts Update, which resets this tilt later.
			GetComponent<RhinoCat>().enabled = true;
		}
	}

	public ConversationSentence CreateSentence (int vocalPlays, string words)
	{
		ConversationSentence sentence = new ConversationSentence();
		sentence.vocalPlays = vocalPlays;
		sentence.words = words;
		sentence.talkingPoint = talkingPoint;
		
		return sentence;
	}
	
	// Update is called once per frame
	public void Update () {
		if (hero == null)
		{
			// Fills hero when Init never supplied one.
			hero = Hero.GetHero();
		}
		
		if (hero.currentConversation == null)
		{
			Vector3 headAngle = head.transform.localEulerAngles;
			headAngle.z = 0;
			head.transform.localEulerAngles = headAngle;
		}
	}
}
