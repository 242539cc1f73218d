/*
 * Five-step cutscene after mrBigguns is lost: ladyT speaks four subtitle lines, heroes are healed
 * and turned toward her, then she jumps off to the right. GetTotalSequences creates the camera
 * anchor. A timed EndTheCutscene sets the home town flags, advances past the last step to end the
 * scene, and reports the achievement. Finish destroys ladyT.
 */
using UnityEngine;

[System.Serializable]
public class LadyTMournsBiggunsCC : CutsceneController
{
	public QuestGiver ladyT;
	
	public override int GetTotalSequences()
	{
		hero = Hero.GetHero();
		anchor = new GameObject();
		// The new anchor joins the current level's objects.
		hero.levelCreator.AddToCurrentLevel(anchor);
		return 5;
	}
	
	public override void BeginNextSequence()
	{
		sequence ++;
		
		if(sequence > totalSequences - 1)
		{
			EndScene();
		}
		else
		{
			switch(sequence)
			{
			case 0:
				anchor.transform.position = ladyT.transform.position;
				cutscene.PanToTarget(anchor, 5.5f, 1);
				cutscene.SetTalkingPoint(ladyT.talkingPoint);
				subtitle = "Thank you, hero...  Poor Mr Bigguns...";
				
				// Uses the same heal rule as the kidnapping scene: missing health is added to
				// healthRecovered before the refill.
				if(!hero.ui.punisher.finalPunishments.NoHealingFromLadyTallowmere() && 
					ChallengeManager.Get().currentChallenge.type != ChallengeType.OneHundredHealthChallenge) //can't give back health in a 100 health challenge
				{
					foreach(Hero h in hero.ui.gameInfo.heroes)
					{
						h.stats.healthRecovered += h.maxHealth - h.health;
						h.health = h.maxHealth;
					}
				}
				
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				
				//flip towards lady T
				foreach(Hero h in hero.ui.gameInfo.heroes)
				{
					h.GetComponent<ObjectIsFlipping>().FlipTowardsX(ladyT.transform.position.x);
				}
				
				UpdateCutscene();
				break;
			case 1:
				subtitle = "He doesn't usually have an allergic reaction like that, honest!";
				UpdateCutscene();
				break;
			case 2:
				subtitle = "Cats have multiple lives so he's bound to come back, right?";
				UpdateCutscene();
				break;
			case 3:
				subtitle = "...  I'm returning to town now.  Visit me if you need some comfort.";
				UpdateCutscene();
				break;
			case 4:
				subtitle = "";
				cutscene.SetTalkingPoint(null);
				cutscene.rigidbodyJumper.SetRigidbody(null);
				// She is lifted 0.1 units before the launch toward a point 6 units to her right.
				ladyT.GetComponent<Rigidbody2D>().position = (Vector2)(ladyT.transform.position + new Vector3(0,0.1f,0));
				ladyT.GetComponent<Rigidbody2D>().velocity = (Vector2)BaseballGrenade.GetDesiredVelocity(ladyT.transform.position, ladyT.transform.position + new Vector3(6,0,0), 0.75f);
				hero.ui.vm.PlaySoundEffect(ladyT.jumpSound);
				ladyT.GetComponent<ObjectAlwaysFacesHero>().enabled = false;
				// Facing x+50 turns her right, the way she jumps.
				ladyT.GetComponent<ObjectIsFlipping>().FlipTowardsX(ladyT.transform.position.x + 50);
				Invoke ("EndTheCutscene", 1.5f);
				cutscene.isPlayingEvent = true;
				UpdateCutscene();
				break;
			}
		}
	}
	
	public void EndTheCutscene()
	{
		// Advancing from step 4 makes sequence 5, which ends the scene; the achievement message is
		// sent only when the hero can submit achievements.
		hero.eventsCompleted ++;
		cutscene.isPlayingEvent = false;
		hero.ui.homeTownManager.ladyTHasReturnedHomeFromCage = true;
		hero.ui.homeTownManager.showLadyT = true;
		BeginNextSequence();
		
		if(hero.CanSubmitAchievements())
			hero.ui.achievementHelper.SendMessage("TallowmereRescued");
	}
	
	/// <summary>
	/// ladyT's object is removed from this level when the scene ends.
	/// </summary>
	public override void Finish()
	{
		Destroy(ladyT.gameObject);
	}
}
