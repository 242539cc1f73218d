/*
 * Scripts a fourteen-step exchange between oldMan, ladyT and the hero, moving one step per player
 * input through the base controller. Each step moves the shared anchor, pans and zooms the camera
 * onto it, picks the speaker, flips characters to face one another, makes the speaker's rigidbody
 * jump and restarts the typewriter with the new subtitle. When the steps run out, EndScene fades
 * out, and Finish then clears the hero's conversation and has the FinaleManager spawn the next
 * wave.
 */
using UnityEngine;

[System.Serializable]
public class FinaleCC : CutsceneController {
	
	public QuestGiver ladyT;
	public OldMan1 oldMan;
	
	public override int GetTotalSequences() {
		// This count must match the cases 0 to 13 below. A larger value would add steps that match
		// no case and only wait for another input; a smaller one would cut off the last lines.
		return 14;
	}
	
	public override void BeginNextSequence() {
		sequence++;
		// The fifteenth call (sequence 14) passes the last index and ends the scene.
		if (sequence > totalSequences-1) {
			EndScene();
		}
		else {
			switch (sequence) {
			case 0 :
				//Set the anchor position to be at the centre of the old man
				anchor.transform.position = oldMan.transform.position;
				//Zoom the camera to about the old man
				cutscene.PanToTarget(anchor, 7f, 1.5f);
				cutscene.SetTalkingPoint(oldMan.talkingPoint);
				subtitle = "Lady Tallowmere, you must reconsider...";
				//face each other
				oldMan.GetComponent<ObjectIsFlipping>().FlipTowardsX(ladyT.transform.position.x);
				cutscene.rigidbodyJumper.SetRigidbody(oldMan.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 1:
				//zoom in to about the lady tallowmere
				anchor.transform.position = ladyT.transform.position;
				cutscene.PanToTarget(anchor, 5f, 0.5f);
				subtitle = "Silence, fool. It's over.";
				cutscene.SetTalkingPoint(ladyT.talkingPoint);
				ladyT.GetComponent<ObjectIsFlipping>().FlipTowardsX(oldMan.transform.position.x);
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 2:
				// Steps 2 to 4 keep the anchor and talking point from step 1 and only widen the
				// zoom (5.5, 6, then 7), so the camera pulls back a little with each of ladyT's
				// lines.
				cutscene.PanToTarget(anchor, 5.5f, 1f);
				subtitle = "My hydra is dead, Mr Bigguns is gone...";
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 3:
				cutscene.PanToTarget(anchor, 6f, 1f);
				subtitle = "Jazza is no more, my flag is worthless...";
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 4:
				cutscene.PanToTarget(anchor, 7f, 1f);
				subtitle = "At this rate, Room 1,000 isn't far off.";
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 5:
				//zoom in to about the hero
				anchor.transform.position = hero.transform.position;
				cutscene.PanToTarget(anchor, 5f, 1f);
				subtitle = "The hero must be stopped.";
				ladyT.GetComponent<ObjectIsFlipping>().FlipTowardsX(hero.transform.position.x);
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 6:
				//zoom in to about the old man
				anchor.transform.position = oldMan.transform.position;
				cutscene.PanToTarget(anchor, 4f, 0.5f);
				subtitle = "No!";
				cutscene.SetTalkingPoint(oldMan.talkingPoint);
				cutscene.rigidbodyJumper.SetRigidbody(oldMan.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 7:
				cutscene.PanToTarget(anchor, 7f, 1f);
				subtitle = "You must not interfere with the original dungeon design...";
				cutscene.rigidbodyJumper.SetRigidbody(oldMan.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 8:
				//zoom in to about the lady tallowmere
				anchor.transform.position = ladyT.transform.position;
				cutscene.PanToTarget(anchor, 4f, 0.5f);
				subtitle = "ENOUGH!";
				cutscene.SetTalkingPoint(ladyT.talkingPoint);
				ladyT.GetComponent<ObjectIsFlipping>().FlipTowardsX(oldMan.transform.position.x);
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 9:
				// Steps 9 and 10 stay on the anchor placed on ladyT in step 8.
				cutscene.PanToTarget(anchor, 6f, 1f);
				subtitle = "I will do as I please.";
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 10:
				cutscene.PanToTarget(anchor, 6f, 1f);
				subtitle = "Away with you!";
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 11:
				//zoom out to see both characters
				anchor.transform.position = (ladyT.transform.position+hero.transform.position)/2f;
				cutscene.PanToTarget(anchor, 5.5f, 1f);
				subtitle = "This is it, hero; the final stand.";
				ladyT.GetComponent<ObjectIsFlipping>().FlipTowardsX(hero.transform.position.x);
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 12:
				cutscene.PanToTarget(anchor, 5f, 1f);
				subtitle = "Your run ends here.";
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 13:
				// The last step tightens to 4.5. The next input after its text finishes calls
				// EndScene.
				cutscene.PanToTarget(anchor, 4.5f, 1f);
				subtitle = "Enjoy your last breath.";
				cutscene.rigidbodyJumper.SetRigidbody(ladyT.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			}
		}
	}

	public override void Finish () {
		hero.currentConversation = null;
		// Runs from the cutscene teardown after the fade. It needs an object tagged FinaleManager
		// that carries a FinaleManager component.
		GameObject.FindWithTag("FinaleManager").GetComponent<FinaleManager>().SpawnNextWave();
	}
}
