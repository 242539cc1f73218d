/*
 * Ten-step cutscene in which a spawned leaper walks to ladyT and carries her off, and mrBigguns
 * leaps after it. GetTotalSequences does the setup, spawning the leaper and its walk target. Each
 * BeginNextSequence call raises sequence and runs the matching case, ending the scene once
 * sequence passes 9. Steps that play out in the world set cutscene.isPlayingEvent; after steps 5
 * and 9 a timed Invoke clears it and advances. Finish destroys the leaper and mrBigguns and
 * cancels pending invokes.
 */
using UnityEngine;

[System.Serializable]
public class Kidnapping : CutsceneController
{
	public float duration;
	public KidnappingTrigger trigger;
	public NPC ladyT;
	public Leaper leaper;
	public TalkingPoint leaperTalkingPoint;
	public Vector3 leaperSpawnPoint;
	public RhinoCat mrBigguns;

	
	public SmoothStepHelper ssh;
	
	public override int GetTotalSequences()
	{
		PrefabMaster PM = hero.ui.prefabMaster;
		leaperSpawnPoint = trigger.transform.position + new Vector3(13,0,0);
		leaper = ((GameObject)Instantiate(PM.leaper, leaperSpawnPoint, Quaternion.identity)).GetComponent<Leaper>();
		leaper.cutsceneController = (CutsceneController)GetComponent(typeof(CutsceneController));
		// The Leaper and Monster behaviours are turned off, and patrolling is removed outright.
		leaper.enabled = false;
		leaper.GetComponent<Monster>().enabled = false;
		Destroy(leaper.GetComponent<MonsterIsPatrolling>());
		leaper.gameObject.layer = 10;
		Vector3 newScale = leaper.transform.localScale;
		newScale.x = -1;
		leaper.transform.localScale = newScale;
		leaper.GetComponent<Monster>().baseMoveSpeed *= 3;
		
		hero.levelCreator.AddToCurrentLevel(leaper.gameObject);
		
		//the target
		GameObject target = new GameObject();
		target.transform.position = ladyT.transform.position + new Vector3(2,0,0);
		hero.levelCreator.AddToCurrentLevel(target);
		leaper.monsterIsWalkingToTarget.target = target;
		leaper.monsterIsWalkingToTarget.startSpot = leaper.transform.position;
		leaper.monsterIsWalkingToTarget.cutsceneController = leaper.cutsceneController;
		// Walking stays off until step 1 enables it.
		leaper.GetComponent<MonsterIsWalking>().enabled = false;
		
		leaperTalkingPoint = (TalkingPoint)leaper.transform.Find("TalkingPoint").GetComponent(typeof(TalkingPoint));
		
		return 10;
	}
	
	public override void BeginNextSequence()
	{
		sequence ++;
		
		// With 10 steps, the eleventh call (sequence 10) ends the scene.
		if(sequence > totalSequences - 1)
		{
			EndScene();
		}
		else
		{
			switch(sequence)
			{
			case 0:
				
				// Heals fully unless the punishment or a hundred-health challenge forbids it. The
				// missing amount is counted first: at max 100 and health 35, healthRecovered gains
				// 65.
				if(!hero.ui.punisher.finalPunishments.NoHealingFromLadyTallowmere() && 
					ChallengeManager.Get().currentChallenge.type != ChallengeType.OneHundredHealthChallenge) //can't give back health in a 100 health challenge
				{
					foreach(Hero h in hero.ui.gameInfo.heroes)
					{
						h.stats.healthRecovered += h.maxHealth - h.health;
						h.health = h.maxHealth;
					}
				}
				
				foreach(Hero h in hero.ui.gameInfo.heroes)
				{
					h.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
				}
				
				// The anchor follows ladyT, 0.4 units above her origin.
				anchor.transform.parent = ladyT.transform;
				anchor.transform.localPosition = new Vector3(0,0.4f,0);
				cutscene.PanToTarget(anchor, 6, 1);
				cutscene.SetTalkingPoint(ladyT.GetComponent<QuestGiver>().talkingPoint);
				subtitle = "Hello, hero!  I'm taking Mr Bigguns for a walk.";
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				
				//flip towards lady T
				foreach(Hero h in hero.ui.gameInfo.heroes)
				{
					h.GetComponent<ObjectIsFlipping>().FlipTowardsX(ladyT.transform.position.x);
				}
				
				UpdateCutscene();
				break;
			case 1:
				// A random upward force of 125 to 135 makes ladyT hop.
				ladyT.GetComponent<Rigidbody2D>().AddForce(new Vector2(0, Random.Range(125f,135f)));
				subtitle = "Um...";
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				// ladyT stops facing the hero and turns to the leaper; FlipKitty turns mrBigguns
				// one second later.
				ladyT.GetComponent<ObjectAlwaysFacesHero>().enabled = false;
				ladyT.GetComponent<ObjectIsFlipping>().FlipTowardsX(leaper.transform.position.x);
				Invoke ("FlipKitty", 1);
				// The leaper starts walking to its target, and isPlayingEvent marks this step as
				// playing out in the world.
				leaper.monsterIsWalkingToTarget.enabled = true;
				cutscene.isPlayingEvent = true;
				leaper.GetComponent<MonsterIsWalking>().enabled = true;
				UpdateCutscene();
				break;
			case 2:
				// Reparenting keeps the anchor's world position; zeroing local x then centres it
				// horizontally on the leaper.
				anchor.transform.parent = leaper.transform;
				Vector3 newPos = anchor.transform.localPosition;
				newPos.x = 0;
				anchor.transform.localPosition = newPos;
				cutscene.PanToTarget(anchor, 5.5f, 0.7f);
				cutscene.rigidbodyJumper.SetRigidbody(leaper.GetComponent<Rigidbody2D>());
				subtitle = "Ah, Lady Tallowmere!  Come here, my pretty.";
				cutscene.SetTalkingPoint(leaperTalkingPoint);
				UpdateCutscene();
				break;
			case 3:
				// Her Rigidbody2D is removed before she is parented to the leaper, so she is
				// carried with it rather than simulated.
				Destroy(ladyT.GetComponent<Rigidbody2D>());
				ladyT.transform.parent = leaper.transform;
				// The snatching component is added disabled; its Init captures the poses and then
				// enables it.
				KidnappingSnatching s = gameObject.AddComponent<KidnappingSnatching>();
				s.enabled = false;
				s.cutsceneController = (Kidnapping)GetComponent(typeof(Kidnapping));
				s.Init();
				ladyT.GetComponent<KidnappingThrashing>().Init();
				// The leaper and its arm components are switched off, then the arms are posed at
				// fixed angles.
				leaper.enabled = false;
				leaper.leftArm.enabled = false;
				leaper.rightArm.enabled = false;
				Vector3 leftE = leaper.leftArm.transform.localEulerAngles;
				leftE.z = 113.6f;
				leaper.leftArm.transform.localEulerAngles = leftE;
				Vector3 rightE = leaper.rightArm.transform.localEulerAngles;
				rightE.z = 281.0863f;
				leaper.rightArm.transform.localEulerAngles = rightE;
				
				// Arms and blades move to the PathDwellers0 layer with negative orders, the blades
				// lowest, so they draw behind sprites of that layer whose order is zero or more.
				leaper.leftArm.GetComponent<SpriteRenderer>().sortingLayerName = "PathDwellers0";
				leaper.leftArm.GetComponent<SpriteRenderer>().sortingOrder = -1;
				leaper.rightArm.GetComponent<SpriteRenderer>().sortingLayerName = "PathDwellers0";
				leaper.rightArm.GetComponent<SpriteRenderer>().sortingOrder = -1;
				leaper.leftBlade.GetComponent<SpriteRenderer>().sortingLayerName = "PathDwellers0";
				leaper.leftBlade.GetComponent<SpriteRenderer>().sortingOrder = -2;
				leaper.rightBlade.GetComponent<SpriteRenderer>().sortingLayerName = "PathDwellers0";
				leaper.rightBlade.GetComponent<SpriteRenderer>().sortingOrder = -3;
				
				cutscene.PanToTarget(anchor, 5, 0.7f);
				cutscene.rigidbodyJumper.SetRigidbody(leaper.GetComponent<Rigidbody2D>());
				subtitle = "Ha ha ha!  Feel the wrath of the immobilising cutscene!";
				UpdateCutscene();
				break;
			case 4:
				// The anchor stays parented to the leaper, so after moving onto ladyT it travels
				// with them.
				anchor.transform.position = ladyT.transform.position;
				cutscene.PanToTarget(anchor, 4.75f, 0.6f);
				cutscene.SetTalkingPoint(ladyT.GetComponent<QuestGiver>().talkingPoint);
				subtitle = "Help!  Help me, hero!";
				cutscene.rigidbodyJumper.SetRigidbody(null);
				UpdateCutscene();
				break;
			case 5:
				subtitle = "";
				cutscene.isPlayingEvent = true;
				// The same target object moves back to the spawn point, and the walk restarts from
				// the leaper's current spot.
				leaper.GetComponent<ObjectIsFlipping>().FlipTowardsX(leaperSpawnPoint.x);
				leaper.monsterIsWalkingToTarget.target.transform.position = leaperSpawnPoint;
				leaper.monsterIsWalkingToTarget.startSpot = leaper.transform.position;
				leaper.monsterIsWalkingToTarget.enabled = true;
				leaper.GetComponent<MonsterIsWalking>().enabled = true;
				cutscene.rigidbodyJumper.SetRigidbody(null);
				// The walker's cutsceneController is cleared; after 1.5 seconds LeaperHasEscaped
				// clears isPlayingEvent and advances.
				leaper.monsterIsWalkingToTarget.cutsceneController = null;
				Invoke ("LeaperHasEscaped", 1.5f);
				UpdateCutscene();
				break;
			case 6:
				TalkingPoint tp = (TalkingPoint)mrBigguns.transform.Find("TalkingPoint").GetComponent(typeof(TalkingPoint));
				cutscene.SetTalkingPoint(tp);
				subtitle = "Meow...?";
				cutscene.rigidbodyJumper.SetRigidbody(mrBigguns.GetComponent<Rigidbody2D>());
				anchor.transform.parent = mrBigguns.transform;
				Vector3 newPos2 = anchor.transform.localPosition;
				newPos2.x = 0;
				anchor.transform.localPosition = newPos2;
				// The second argument steps down through 4.66, 4.33 and 4 over steps 6 to 8.
				cutscene.PanToTarget(anchor, 4.66f, 0.5f);
				UpdateCutscene();
				break;
			case 7:
				subtitle = "Meow?!";
				cutscene.rigidbodyJumper.SetRigidbody(mrBigguns.GetComponent<Rigidbody2D>());
				// mrBigguns turns toward lower x here, then toward higher x in step 8.
				mrBigguns.GetComponent<ObjectIsFlipping>().FlipTowardsX(mrBigguns.transform.position.x - 10);
				cutscene.PanToTarget(anchor, 4.33f, 0.5f);
				UpdateCutscene();
				break;
			case 8:
				subtitle = "MEOW!!!";
				cutscene.rigidbodyJumper.SetRigidbody(mrBigguns.GetComponent<Rigidbody2D>());
				mrBigguns.GetComponent<ObjectIsFlipping>().FlipTowardsX(mrBigguns.transform.position.x + 10);
				cutscene.PanToTarget(anchor, 4, 0.5f);
				UpdateCutscene();
				break;
			case 9:
				subtitle = "";
				cutscene.rigidbodyJumper.SetRigidbody(null);
				cutscene.isPlayingEvent = true;
				// mrBigguns is launched with a velocity from BaseballGrenade.GetDesiredVelocity
				// aimed at the leaper's spawn point.
				mrBigguns.GetComponent<Rigidbody2D>().velocity = (Vector2)BaseballGrenade.GetDesiredVelocity(mrBigguns.transform.position, leaperSpawnPoint, 0.75f);
				hero = Hero.GetHero();
				hero.ui.vm.PlaySoundEffect(mrBigguns.jumpSound);
				mrBigguns.jumpParticles.Emit(30);
				// After one second, BiggunsHasLanded clears isPlayingEvent and makes the final
				// call, which ends the scene.
				Invoke ("BiggunsHasLanded", 1);
				UpdateCutscene();
				break;
			default:
				break;
			}
		}
	}
	
	/// <summary>
	/// Invoked 1.5 seconds after step 5; clears the event flag, then starts step 6.
	/// </summary>
	public void LeaperHasEscaped()
	{
		cutscene.isPlayingEvent = false;
		BeginNextSequence();
	}
	
	/// <summary>
	/// Invoked one second after step 9; clears the event flag, then advances past the last step,
	/// ending the scene.
	/// </summary>
	public void BiggunsHasLanded()
	{
		cutscene.isPlayingEvent = false;
		BeginNextSequence();
	}
	
	/// <summary>
	/// Invoked one second after step 1; turns mrBigguns toward the leaper's position at that
	/// moment.
	/// </summary>
	public void FlipKitty()
	{
		mrBigguns.GetComponent<ObjectAlwaysFacesHero>().enabled = false;
		mrBigguns.GetComponent<ObjectIsFlipping>().FlipTowardsX(leaper.transform.position.x);
	}
	
	/// <summary>
	/// Removes the leaper and mrBigguns, marks ladyT as caged for the home town, and cancels
	/// pending invokes such as FlipKitty so none fire afterwards.
	/// </summary>
	public override void Finish()
	{
		Destroy (leaper.gameObject);
		Destroy (mrBigguns.gameObject);
		cutscene.rigidbodyJumper.SetRigidbody(null);
		MyUI.GetUI().homeTownManager.ladyTIsCaged = true;
		CancelInvoke();
	}
}
