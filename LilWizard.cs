using UnityEngine;

/// <summary>
/// The little wizard by the controller buttons. His lines change with why the hero talks to him.
/// </summary>
public class LilWizard : MonoBehaviour
{
	public Conversation conversation;
	public TalkingPoint talkingPoint;

	public void PrepForControllerSetup(ControllerSetup controllerSetup)
	{
		conversation.sentences.Clear();
		conversation.sentences.Add(CreateSentence(5, "Let's get that controller of yours working."));
		conversation.sentences.Add(CreateSentence(6, "Press each button as its picture lights up."));
	}

	public void PrepForSmallTalk()
	{
		conversation.sentences.Clear();
		conversation.sentences.Add(CreateSentence(4, "Controller giving you grief?"));
		conversation.sentences.Add(CreateSentence(6, "Touch those buttons and I'll sort it out."));
	}

	public ConversationSentence CreateSentence(int vocalPlays, string words)
	{
		ConversationSentence c = new ConversationSentence();
		c.vocalPlays = vocalPlays;
		c.words = words;
		c.talkingPoint = talkingPoint;
		return c;
	}
}
