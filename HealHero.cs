/*
 * A conversation event that drops a super heart on the hero when someone is injured, except during
 * the one-hundred-health challenge. It advances the conversation 0.35 s later. For an apparition,
 * it also disables the colliders, marks it as talked to, makes it float away and plays its fade
 * sound.
 */
using UnityEngine;

[System.Serializable]
public class HealHero : ConversationEvent {
	public Hero hero;
	public bool isForApparition;

#region implemented abstract members of ConversationEvent

	public override void ExecuteEvent (Hero commandingHero)
	{
		hero = commandingHero;
		if (ChallengeManager.Get().currentChallenge.type != ChallengeType.OneHundredHealthChallenge &&
			hero.ui.gameInfo.SomeoneIsInjured())		{			
			GiveSuperHeart(hero);
		}
		Invoke("Finish", 0.35f);
	}

	public static void GiveSuperHeart(Hero newHero)
	{
		Hero hero = newHero;
		bool doingCraftableItemAchievementDemo = false;
		if (hero.ui.steamManager != null ||
			(hero.mobileButtonArea != null  && GameObject.FindWithTag("GameCenterAuthenticated") != null) ||
			LocalAchievementManager.Get() != null ||
			 doingCraftableItemAchievementDemo)		{
			// The heal achievement is sent only if an achievement service is present, the cheat
			// console lines are hidden and the hero has exactly 1 health.
			if (!hero.ui.devConsole.cheatLines.gameObject.activeSelf && hero.health == 1)			{
				hero.ui.achievementHelper.SendMessage("HealPlease");
			}
		}
		Heart heartSuper = hero.ui.poolManager.PutHeartAtPosition(new Vector3(-1000, -1000, 0));
		heartSuper.physicalCircleCollider.enabled = false;
		heartSuper.isSuperHeart = true;
		heartSuper.transform.position = hero.transform.position;
	}
	
	public void Finish()
	{
		if (isForApparition)		{
			CircleCollider2D collider = (CircleCollider2D)transform.parent.GetComponent(typeof(CircleCollider2D));
			collider.enabled = false;
			QuestGiverApparition giver = (QuestGiverApparition)transform.parent.parent.GetComponent(typeof(QuestGiverApparition));
			giver.hasBeenTalkedTo = true;
			// A negative gravity scale makes the apparition drift upward.
			transform.parent.parent.GetComponent<Rigidbody2D>().gravityScale = -0.4f;
			BoxCollider2D box = (BoxCollider2D)transform.parent.parent.GetComponent(typeof(BoxCollider2D));
			box.enabled = false;
			hero.ui.vm.PlaySoundEffect(giver.fadeSound);
		}
		Conversation convo = null;
		// Without a hero conversation, the Conversation on the parent object is advanced instead.
		if (hero != null && hero.currentConversation != null)		{
			convo = hero.currentConversation;
		}		
		else  {
			convo = (Conversation)transform.parent.GetComponent(typeof (Conversation));
		}
		convo.eventBeingExecuted = null;	
		convo.Advance();
	}

#endregion
}
