/*
 * Scripts the eight-step scene in which ladyT asks the hero to fetch a laxative for mrBigguns.
 * Starting the scene marks the town as needing a laxative, and the first step removes the
 * exclamation mark. The anchor is parented to mrBigguns or to the cage in some steps, so the
 * camera follows them, and moved by world position in others. Each hero, mrBigguns and ladyT are
 * flipped to face whoever is speaking. Finish respawns mobs at once and sets the new objective
 * after a delay.
 */
using UnityEngine;

[System.Serializable]
public class GoGetLaxativeFromTownCC : CutsceneController {
		
	public QuestGiver ladyT;
	public GameObject humanCage;
	public RhinoCat mrBigguns;
	public GameObject leaperGibs;
	public BoxCollider2D trigger;
	public ExclamationMark exclamationMark;
		
	public override int GetTotalSequences() {
		// This side effect runs once from StartScene, before step 0, so the flag is set even if
		// the scene is cut short.
		hero.ui.homeTownManager.biggunsNeedsLaxative = true;
		return 8;
	}
	
	public override void BeginNextSequence() {
		ObjectIsFlipping g1;
		ObjectIsFlipping g2;
		ObjectIsFlipping g3;
		ObjectAlwaysFacesHero g4;
		sequence++;
		if (sequence > totalSequences-1) {
			EndScene();
		}
		else {
			switch (sequence) {
			case 0 :
				Object.Destroy(exclamationMark.gameObject);
				//Set the anchor position to be at the centre of Mr Bigguns
				anchor.transform.parent = mrBigguns.transform;
				//Zoom the camera to about Mr Bigguns
				cutscene.PanToTarget(anchor, 6f, 0.9f);
				anchor.transform.localPosition = new Vector3(0f, 0f, 0f);
				subtitle = "Meow?";
				// Every hero in the game is turned, not only the one who started the scene.
				foreach (Hero nextHero in hero.ui.gameInfo.heroes) {
					g1 = (ObjectIsFlipping) nextHero.GetComponent(typeof(ObjectIsFlipping));
					g1.FlipTowardsX(mrBigguns.transform.position.x);
				}
				g2 = mrBigguns.GetComponent<ObjectIsFlipping>();
				g2.FlipTowardsX(hero.transform.position.x);
				cutscene.SetTalkingPoint((TalkingPoint) mrBigguns.transform.Find("TalkingPoint").GetComponent(typeof(TalkingPoint)));
				cutscene.rigidbodyJumper.SetRigidbody(mrBigguns.GetComponent<Rigidbody2D>());
				UpdateCutscene();
				break;
			case 1:
				//Set the anchor position to be at the centre of Mr Bigguns' cage
				//Set the camera to zoom to the cage
				anchor.transform.parent = humanCage.transform;
				anchor.transform.localPosition = new Vector3(0f, -4.5f, 0f);
				cutscene.PanToTarget(anchor, 7f, 1f);
				cutscene.SetTalkingPoint(ladyT.talkingPoint);
				subtitle = "Oh hero, there you are!";
				cutscene.rigidbodyJumper.SetRigidbody(null);
				foreach (Hero nextHero in hero.ui.gameInfo.heroes) {
					g1 = (ObjectIsFlipping) nextHero.GetComponent(typeof(ObjectIsFlipping));
					g1.FlipTowardsX(ladyT.transform.position.x);
				}
				UpdateCutscene();
				break;
			case 2:
				subtitle = "Mr Bigguns managed to kill that horrible monster...";
				g4 = ladyT.GetComponent<ObjectAlwaysFacesHero>();
				g4.enabled = false;
				g3 = ladyT.GetComponent<ObjectIsFlipping>();
				g3.FlipTowardsX(ladyT.transform.position.x+10f);
				//Set the camera to zoom in and out a bit and stay around the leapers
				anchor.transform.position = (mrBigguns.transform.position+new Vector3(leaperGibs.transform.position.x, mrBigguns.transform.position.y+2f, mrBigguns.transform.position.z))*0.5f;
				cutscene.PanToTarget(anchor, 6f, 1f);
				UpdateCutscene();
				break;
			case 3:
				subtitle = "...but then Mr Bigguns ate the keys he was holding.";
				foreach (Hero nextHero in hero.ui.gameInfo.heroes) {
					g1 = (ObjectIsFlipping) nextHero.GetComponent(typeof(ObjectIsFlipping));
					g1.FlipTowardsX(mrBigguns.transform.position.x);
				}
				UpdateCutscene();
				break;
			case 4:
				subtitle = "Bad Mr Bigguns!";
				// The world position is set while the anchor is still parented to the cage, so
				// from here it moves with the cage, not with mrBigguns.
				anchor.transform.position = mrBigguns.transform.position;
				//Set the camera to go closer to mr bigguns and stay there
				cutscene.PanToTarget(anchor, 5f, 0.33f);
				UpdateCutscene();
				break;
			case 5:
				subtitle = "Meow?";
				g2 = mrBigguns.GetComponent<ObjectIsFlipping>();
				g2.FlipTowardsX(hero.transform.position.x);
				cutscene.SetTalkingPoint((TalkingPoint) mrBigguns.transform.Find("TalkingPoint").GetComponent(typeof(TalkingPoint)));
				cutscene.rigidbodyJumper.SetRigidbody(mrBigguns.GetComponent<Rigidbody2D>());
				// Same anchor as step 4; the zoom tightens further, to 4.1.
				cutscene.PanToTarget(anchor, 4.1f, 0.75f);
				UpdateCutscene();
				break;
			case 6:
				g4 = ladyT.GetComponent<ObjectAlwaysFacesHero>();
				// Turns back on the auto-facing that step 2 disabled.
				g4.enabled = true;
				cutscene.SetTalkingPoint(ladyT.talkingPoint);
				subtitle = "Could you ask Ol' Mazaar if he has a laxative we could try?";
				foreach (Hero nextHero in hero.ui.gameInfo.heroes) {
					g1 = (ObjectIsFlipping) nextHero.GetComponent(typeof(ObjectIsFlipping));
					g1.FlipTowardsX(ladyT.transform.position.x);
				}
				g2 = mrBigguns.GetComponent<ObjectIsFlipping>();
				g2.FlipTowardsX(ladyT.transform.position.x);
				anchor.transform.parent = humanCage.transform;
				// The anchor is reattached 4.5 units below the cage, matching step 1's framing.
				anchor.transform.localPosition = new Vector3(0f, -4.5f, 0f);
				cutscene.PanToTarget(anchor, 7f, 1f);
				UpdateCutscene();
				break;
			case 7:
				subtitle = "Please hurry!  This cage is uncomfortable.";
				UpdateCutscene();
				break;
			}
		}
	}

	public override void Finish () {
		// Mobs respawn right away, but the objective text waits twice the quick cutscene duration
		// plus 0.25 s.
		Invoke("UpdateObjective", BigBlackScreenOverlay.quickCutsceneDuration*2f+0.25f);
		FlagBanner.RespawnMobs(hero);
	}

	public void UpdateObjective() {
		hero.ui.collectablesText.SetInstructionText("Return home and talk to Old Man Mazaar.");
		hero.ui.heroCollectablesInstructions.ChangeBackgroundFromBlueToBlack();
	}

}
