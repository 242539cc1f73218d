/*
 * Greets the player by local time of day, then points the GUI at the new hero and refreshes the
 * challenge breadcrumb.
 */
using UnityEngine;

public class ChallengeKeeper : MonoBehaviour
{
	public Hero hero;
	public Conversation conversation;
	
	public void PrepareConversation ( Hero newHero )
	{
		System.DateTime now  	= System.DateTime.Now;
		string			greeting	= null;
		
		// Hours 6–11 give morning and 12–16 afternoon. Everything else, including 17–23 and 0–5,
		// gives evening.
		if ( now.Hour >= 6 && now.Hour < 12 )
		{
			greeting = "morning";
		}
		else if ( now.Hour >= 12 && now.Hour < 17 )
		{
			greeting = "afternoon";
		}
		else
		{
			greeting = "evening";
		}
		
		// Overwrites the first sentence, so the conversation must already hold at least one.
		conversation.sentences[ 0 ].words = "Good " + greeting + ", sir.";
		
		hero						= newHero;
		hero.ui.massiveGui.hero		= hero;
		
		ChallengeManager.Get().UpdateBreadcrumbs( hero );
	}
}
