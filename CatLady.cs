/*
 * Sets up the kitten-sacrifice dialogue. Awake mirrors the sprite. PrepConvo clears the
 * conversation and fills it with one script, chosen from the home town's cage state, whether Mr
 * Bigguns' weapon is equipped, and the kittens left in the basket.
 */
using UnityEngine;

public class CatLady : MonoBehaviour
{
	public Conversation		conversation;
	public Hero				hero;
	public TalkingPoint		talkingPoint;
	public PixelKittenBasket basket;
	
	public void Awake ()
	{
		Vector3 localScale = transform.localScale;
		// Negating x scale flips the sprite horizontally.
		localScale.x *= -1;
		transform.localScale = localScale;
	}
	
	public ConversationSentence CreateSentence ( int vocalPlays, string words )
	{
		// Every sentence is tied to this NPC's talkingPoint.
		return new ConversationSentence
		{
			vocalPlays		= vocalPlays,
			words			= words,
			talkingPoint	= talkingPoint
		};
	}
	
	public void ResetConversation ()
	{
		// Clears old lines, removes any exclamation marker and marks the conversation unplayed, so
		// PrepConvo can rebuild it from scratch.
		conversation.sentences.Clear();
		
		if ( conversation.exclamationMark != null )
		{
			Destroy( conversation.exclamationMark.gameObject );
		}
		
		conversation.hasBeenPlayed = false;
	}
	
	public void PrepConvo()
	{
		if ( hero == null )
		{
			hero = Hero.GetHero();
		}
		
		ResetConversation();
		
		HomeTownManager homeTown = hero.ui.homeTownManager;
		// && binds tighter than ||. This branch runs when the lady is caged, or when she escaped
		// and has not yet returned home.
		if ( homeTown.ladyTIsCaged || homeTown.ladyTHasEscapedFromCage && !homeTown.ladyTHasReturnedHomeFromCage )
		{
			conversation.sentences.Add( CreateSentence( 8, "Aww, is Lady Tallowmere not here to heal you?" ) );
			
			if ( basket.bottomRowKittens.Count > 0 )
			{
				conversation.sentences.Add( CreateSentence( 6, "You could always sacrifice a kitten instead..." ) );
			}
			else
			{
				conversation.sentences.Add( CreateSentence( 6, "And there's no more kittens to sacrifice." ) );
				conversation.sentences.Add( CreateSentence( 3, "Such a pity." ) );
			}
		}
		else if ( hero.inventory.equippedItem.GetComponent<MrBiggunsWeapon>() != null )
		{
			conversation.sentences.Add( CreateSentence( 6, "Mr Bigguns! So good to see you!" ) );
			conversation.sentences.Add( CreateSentence( 10, "Your kittens are safe and sound up here, not to worry." ) );
		}
		else if ( basket.topRowKittens.Count == 4 )
		{
			conversation.sentences.Add( CreateSentence( 3, "Life getting you down?" ) );
			conversation.sentences.Add( CreateSentence( 3, "Dying too often?" ) );
			conversation.sentences.Add( CreateSentence( 5, "...  Sacrifice a kitten for +10 Max Health!" ) );
			conversation.sentences.Add( CreateSentence( 6, "The more you kill, the easier the dungeon gets." ) );
			conversation.sentences.Add( CreateSentence( 6, "No one will judge you up here, don't worry." ) );
			conversation.sentences.Add( CreateSentence( 6, "However, each sacrifice will damn you to a different score board." ) );
			conversation.sentences.Add( CreateSentence( 7, "Keep this in mind when contemplating their rejuvenating tastiness!" ) );
			conversation.sentences.Add( CreateSentence( 6, "For the greatest reward, though, heed your morals..." ) );
		}
		else
		{
			conversation.sentences.Add( CreateSentence( 4, "That feels better, doesn't it?" ) );
			conversation.sentences.Add( CreateSentence( 4, "Your secret's safe with me." ) );
			conversation.sentences.Add( CreateSentence( 5, "I'll clean the mess up later..." ) );
			conversation.sentences.Add( CreateSentence( 6, "Kittens usually go quite well with garlic, by the way." ) );
		}

	}
}
