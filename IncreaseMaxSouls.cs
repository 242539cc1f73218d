/*
 * A conversation event that raises the hero's max souls by the shared increment. It updates the
 * text, plays a sound, emits 40 sparkles, then advances one second later.
 */
using UnityEngine;

[System.Serializable]
public class IncreaseMaxSouls : ConversationEvent {
	public OldMan1 oldMan;

#region implemented abstract members of ConversationEvent

	public override void ExecuteEvent (Hero commandingHero)
	{
		oldMan.hero = commandingHero;
		oldMan.hero.maxSouls += Hero.maxSoulsIncrement;
		HeroCollectablesText.UpdateSoulText(oldMan.hero);
		oldMan.hero.ui.vm.PlaySoundEffect(oldMan.maxSoulsIncreasedSound);
		oldMan.hero.ui.maxSoulsIncreasedSparkles.Emit(40);
		Invoke("AdvanceConvo", 1.0f);
	}
	
	public void AdvanceConvo()
	{
		oldMan.conversation.eventBeingExecuted = null;
		oldMan.conversation.Advance();
	}

#endregion
}
