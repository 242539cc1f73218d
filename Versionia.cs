/*
 * Fills a conversation with lines about the client's version each time the object is enabled. It
 * compares thisVersion and latestVersion from the level creator's version checker and picks one of
 * three sets of sentences. It then marks the conversation important only when the client is
 * outdated and lets it react through CheckForImportance.
 */
using UnityEngine;

public class Versionia : MonoBehaviour {


	public Conversation conversation;
	public static string fontColor = "#ab5d93";
	
	public TalkingPoint talkingPoint;
	public LevelCreator levelCreator;
	
	public WWW www;
	
	public void Awake(){
	
		// Awake runs before OnEnable, so levelCreator is already set when PrepareConversation
		// reads it.
		levelCreator = LevelCreator.GetLevelCreator();
	}
	
	public void OnEnable(){
		
		this.PrepareConversation();
	}
	
	public void PrepareConversation(){
	
		// Clearing first keeps repeated enables from stacking duplicate sentences.
		conversation.sentences.Clear();
		
		if(ClientIsOutdated()){
			conversation.sentences.Add(CreateSentence(5, "A new version of Tallowmere is available in another dimension..."));
			conversation.sentences.Add(CreateSentence(5, "But don't tell her that; she'd probably get upset."));
			conversation.sentences.Add(CreateSentence(5, "You're using version "+levelCreator.versionChecker.thisVersion+".  Version "+levelCreator.versionChecker.latestVersion+" has been released."));
			conversation.sentences.Add(CreateSentence(5, "Anyway, please visit www.dungeon-news.example for details."));
			conversation.isImportant = true;
		}else if(levelCreator.versionChecker.latestVersion == -1){
			conversation.sentences.Add(CreateSentence(5,"I wish this dungeon had Internet access."));
			conversation.isImportant = false;
		}else{
			conversation.sentences.Add(CreateSentence(5,"Cellular reception isn't great down here, but..."));
			
			conversation.sentences.Add(CreateSentence(7, "According to my feed, this is the latest version of Tallowmere."));
			conversation.sentences.Add(CreateSentence(6, "I'll let you know when a new build is out."));
			conversation.isImportant = false;
		}
		
		conversation.CheckForImportance();
	}
	
	public bool ClientIsOutdated(){
	
		// Strictly greater: equal versions count as current; for example, this 12 and latest 13
		// counts as outdated.
		return levelCreator.versionChecker.latestVersion > levelCreator.versionChecker.thisVersion;
	}
	
	public ConversationSentence CreateSentence(int vocalPlays, string words){
	
		// Every sentence shares this object's talkingPoint; vocalPlays is passed through as given.
		return new ConversationSentence() { vocalPlays = vocalPlays, words = words, talkingPoint = this.talkingPoint };
	}
	
}
