/*
 * A conversation event in which the old man conjures a laxative and throws it to the hero.
 * ExecuteEvent records that the hero has it and adds a cutscene object to the level. Phase 0 then
 * spawns the item at zero scale, and Update grows and moves it to the spawn point over 0.5 s. Half
 * a second later, phase 1 throws it at the hero's item-get point. When it arrives, its physics
 * body is removed, the cutscene starts and the conversation advances.
 */
using UnityEngine;

[System.Serializable]
public class GiveLaxativeToHero : ConversationEvent {
	public Hero hero;
	public OldMan1 oldMan;
	public Laxative laxative;
	public int phase;
	public SmoothStepHelper ssh;
	public HeroGotLaxativeCC heroGotLaxativeCC;

#region implemented abstract members of ConversationEvent

	public override void ExecuteEvent (Hero commandingHero)
	{
		hero = commandingHero;
		hero.ui.homeTownManager.heroHasLaxativeForBigguns = true;
		heroGotLaxativeCC = (HeroGotLaxativeCC)GameObject.Instantiate(hero.ui.prefabMaster.heroGotLaxativeCC.gameObject).GetComponent<HeroGotLaxativeCC>();
		hero.levelCreator.AddToCurrentLevel(heroGotLaxativeCC.gameObject);
		DoPhase();
	}
	
	public void DoPhase()
	{
		switch(phase)		{
			case 0:
				laxative = ((GameObject)Instantiate(hero.ui.prefabMaster.laxative, oldMan.transform.position, Quaternion.identity)).GetComponent<Laxative>();
				hero.ui.vm.PlaySoundEffect(laxative.spawnSound);
				// Kinematic keeps physics from moving it while Update drives its position and
				// scale.
				laxative.GetComponent<Rigidbody2D>().isKinematic = true;
				laxative.transform.localScale = Vector3.zero;
				heroGotLaxativeCC.laxative = laxative;
				ssh = SmoothStepHelper.CreateWithDuration(0.5f);
				hero.levelCreator.AddToCurrentLevel(laxative.gameObject);
				GiveLaxativeToHero giveLaxativeToHero = (GiveLaxativeToHero)GetComponent(typeof(GiveLaxativeToHero));
				giveLaxativeToHero.enabled = true;
				break;
			case 1:
				laxative.GetComponent<Rigidbody2D>().isKinematic = false;
				float throwTime = 0.75f;
				// The same throwTime is passed to the velocity calculation and used as the catch
				// delay.
				laxative.GetComponent<Rigidbody2D>().velocity = BaseballGrenade.GetDesiredVelocity(laxative.transform.position, hero.itemGet.transform.position, throwTime);
				hero.ui.vm.PlaySoundEffect(laxative.throwSound);
				Invoke("HaveHeroCatchLaxative", throwTime);
				break;
			case 2:
				break;
		}
	}
	
	public void HaveHeroCatchLaxative()
	{
		Destroy(laxative.GetComponent<Rigidbody2D>());
		laxative.transform.position = hero.itemGet.transform.position;
		hero.itemGet.DoGetPose();
		heroGotLaxativeCC.StartScene(hero);
		oldMan.conversation.eventBeingExecuted = null;
		oldMan.conversation.Advance();
	}
	
	public void IncreaseAndDoNextPhase()
	{
		phase++;
		DoPhase();
	}
	
	public void Update()
	{
		float percentage = ssh.GetPercentage();		
		float adjustedPercentage = Mathf.SmoothStep(0.0f, 1.0f, percentage);
		switch(phase)		{
			case 0:
				laxative.transform.position = Vector3.Lerp(oldMan.transform.position, oldMan.laxativeSpawnPoint.transform.position, adjustedPercentage);
				laxative.transform.localScale = Vector3.Lerp(Vector3.zero, new Vector3(0.25f, 0.25f, 1.0f), adjustedPercentage);
				if (ssh.IsDone())				{
					Invoke("IncreaseAndDoNextPhase", 0.5f);
					GiveLaxativeToHero giveLaxativeToHero = (GiveLaxativeToHero)GetComponent(typeof(GiveLaxativeToHero));
					// Disabling the component stops Update, so the phase advance is scheduled only
					// once.
					giveLaxativeToHero.enabled = false;
				}
				break;
			case 1:
				break;
			case 2:
				break;
		}
	}

#endregion
}
