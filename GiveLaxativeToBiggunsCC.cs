/*
 * Scripts the nine-step scene in which the hero gives the laxative to mrBigguns, who ends up
 * replaced by a boss. Most steps are talking lines advanced by input. Step 3 throws a spawned
 * laxative and advances on its own after one second through DestroyLaxative. Step 5 sets
 * isPlayingEvent to block input while the hero is launched backward, and HeroHasLanded lifts that
 * block and advances to step 6. Finish swaps mrBigguns for a boss prefab, gives it ladyT and,
 * unless a punishment rules chests out, the scene's treasure chests, then clears the town's
 * laxative flags.
 */
using UnityEngine;

[System.Serializable]
public class GiveLaxativeToBiggunsCC : CutsceneController {
	
	public QuestGiver ladyT;
	public GameObject humanCage;
	public RhinoCat mrBigguns;
	public Laxative laxative;
	public AudioSource enlargeSound;
	public AudioSource rhinoCatDrinkSound;
	
	public override int GetTotalSequences() {
		return 9;
	}
	
	/// <summary>
	/// Plays the drink sound and makes mrBigguns jump.
	/// </summary>
	public void PlayDrinkSound() {
		hero.ui.vm.PlaySoundEffect(rhinoCatDrinkSound);
		cutscene.rigidbodyJumper.SetRigidbody(mrBigguns.GetComponent<Rigidbody2D>());
	}
	
	public override void BeginNextSequence() {
		ObjectIsFlipping g1;
		ObjectIsFlipping g2;
		ObjectIsFlipping g3;
		sequence++;
		if (sequence > totalSequences-1) {
			EndScene();
		}
		else {
			switch (sequence) {
			case 0 :
				//Set the anchor position to be at the centre of Mr Bigguns
				anchor.transform.position = mrBigguns.transform.position;
				//Zoom the camera to about Mr Bigguns
				cutscene.PanToTarget(anchor, 7f, 1f);
				cutscene.SetTalkingPoint(mrBigguns.talkingPoint);
				subtitle = "Meow?";
				g1 = mrBigguns.GetComponent<ObjectIsFlipping>();
				g1.FlipTowardsX(hero.transform.position.x);
				FadeOutTextAndBackground.ApplyToGameObject(hero.ui.collectablesText.instructionsText.gameObject, gameObject);
				cutscene.rigidbodyJumper.SetRigidbody(mrBigguns.GetComponent<Rigidbody2D>());
				g2 = (ObjectIsFlipping) hero.GetComponent(typeof(ObjectIsFlipping));
				g2.FlipTowardsX(mrBigguns.transform.position.x);
				UpdateCutscene();
				break;
			case 1:
				//Set the anchor position to be at the centre of Mr Bigguns' cage
				//Set the camera to zoom to the cage
				cutscene.SetTalkingPoint(ladyT.talkingPoint);
				subtitle = "Did you get the laxative for Mr Bigguns?";
				cutscene.rigidbodyJumper.SetRigidbody(null);
				// ladyT's auto-facing is turned off so the manual flip toward x + 10 holds; Finish
				// turns it back on.
				ObjectAlwaysFacesHero g4 = ladyT.GetComponent<ObjectAlwaysFacesHero>();
				g4.enabled = false;
				g3 = ladyT.GetComponent<ObjectIsFlipping>();
				g3.FlipTowardsX(ladyT.transform.position.x+10f);
				// The anchor is placed 4.5 units below the cage.
				anchor.transform.position = humanCage.transform.position + new Vector3(0f, -4.5f, 0f);
				cutscene.PanToTarget(anchor, 7f, 1f);
				UpdateCutscene();
				break;
			case 2:
				subtitle = "Go ahead and give it to him.";
				g2 = (ObjectIsFlipping) hero.GetComponent(typeof(ObjectIsFlipping));
				g2.FlipTowardsX(mrBigguns.transform.position.x);
				anchor.transform.position = mrBigguns.transform.position;
				//Set the camera to zoom to Mr Bigguns
				cutscene.PanToTarget(anchor, 6.5f, 1f);
				UpdateCutscene();
				break;
			case 3 :
				//Throw the laxative to mr biggun.  Use script function.
				laxative = ((GameObject) Object.Instantiate(hero.ui.prefabMaster.laxative.gameObject, hero.transform.position, Quaternion.identity)).GetComponent<Laxative>();
				laxative.GetComponent<Rigidbody2D>().velocity = BaseballGrenade.GetDesiredVelocity(hero.transform.position, mrBigguns.head.transform.position, 1f);
				cutscene.rigidbodyJumper.SetRigidbody(hero.GetComponent<Rigidbody2D>());
				hero.ui.vm.PlaySoundEffect(rhinoCatDrinkSound);
				// DestroyLaxative calls BeginNextSequence itself, so step 4 begins without player
				// input.
				Invoke("DestroyLaxative", 1f);
				// An empty subtitle finishes the typewriter at once, and the null talking point
				// keeps the voice silent.
				subtitle = string.Empty;
				cutscene.SetTalkingPoint(null);
				UpdateCutscene();
				break;
			case 4 :
				subtitle = "Mazaar's laxatives can be fast-acting, so you might want to move back.";
				g1 = mrBigguns.GetComponent<ObjectIsFlipping>();
				g1.FlipTowardsX(hero.transform.position.x);
				cutscene.SetTalkingPoint(ladyT.talkingPoint);
				UpdateCutscene();
				break;
			case 5 :
				// This blocks the input-driven advance in the base Update until HeroHasLanded
				// clears it.
				cutscene.isPlayingEvent = true;
				subtitle = string.Empty;
				cutscene.SetTalkingPoint(null);
				g2 = (ObjectIsFlipping) hero.GetComponent(typeof(ObjectIsFlipping));
				g2.FlipTowardsX(hero.transform.position.x-10f);
				// The launch aims 12 units left of mrBigguns; HeroHasLanded then places the hero
				// exactly there.
				hero.GetComponent<Rigidbody2D>().velocity = BaseballGrenade.GetDesiredVelocity(hero.transform.position, mrBigguns.transform.position + new Vector3(-12f, 0, 0), 1f);
				hero.DoJumpEffects(true);
				Invoke("HeroHasLanded", 1f);
				g1 = mrBigguns.GetComponent<ObjectIsFlipping>();
				g1.FlipTowardsX(hero.transform.position.x);
				UpdateCutscene();
				break;
			case 6 :
				subtitle = "...Meow...";
				cutscene.rigidbodyJumper.SetRigidbody(mrBigguns.GetComponent<Rigidbody2D>());
				cutscene.SetTalkingPoint(mrBigguns.talkingPoint);
				// The anchor is still where step 2 left it; only the zoom changes here.
				cutscene.PanToTarget(anchor, 6f, 1f);
				UpdateCutscene();
				break;
			case 7 :
				cutscene.rigidbodyJumper.SetRigidbody(mrBigguns.GetComponent<Rigidbody2D>());
				subtitle = "... Meow?!";
				mrBigguns.transform.localScale = new Vector3(-1f, 1f, 1f);
				hero.ui.vm.PlaySoundEffect(enlargeSound);
				UpdateCutscene();
				break;
			case 8 :
				cutscene.rigidbodyJumper.SetRigidbody(null);
				cutscene.SetTalkingPoint(ladyT.talkingPoint);
				subtitle = "Oh no, not again...";
				UpdateCutscene();
				break;
			}
		}
	}

	public void DestroyLaxative() {
		// Removes the thrown laxative and moves on to step 4.
		Object.Destroy(laxative.gameObject);
		BeginNextSequence();
	}

	public void HeroHasLanded() {
		// The hero is stopped and snapped to the jump's intended spot, then turned back toward
		// mrBigguns. The typewriter is re-run on step 5's empty subtitle before isPlayingEvent is
		// cleared and step 6 begins.
		hero.GetComponent<Rigidbody2D>().velocity = Vector2.zero;
		hero.transform.position = mrBigguns.transform.position + new Vector3(-12f, 0, 0);
		ObjectIsFlipping g2 = (ObjectIsFlipping) hero.GetComponent(typeof(ObjectIsFlipping));
		g2.FlipTowardsX(mrBigguns.transform.position.x);
		UpdateCutscene();
		cutscene.isPlayingEvent = false;
		BeginNextSequence();

	
	}

	public override void Finish () {
		hero.currentConversation = null;
		// The old mrBigguns is destroyed and a rhinoCatBoss prefab takes its place at the same
		// position. The new object is registered with the current level, and the mrBigguns field
		// now refers to it.
		Vector3 originalPosition = mrBigguns.transform.position;
		Object.Destroy(mrBigguns.gameObject);
		mrBigguns = ((GameObject) Object.Instantiate(hero.ui.prefabMaster.rhinoCatBoss, originalPosition, Quaternion.identity)).GetComponent<RhinoCat>();
		hero.levelCreator.AddToCurrentLevel(mrBigguns.gameObject);
		//turn mrBigguns around to face the wrong way
		Vector3 originalScale = mrBigguns.transform.localScale;
		originalScale.x *= -1;
		mrBigguns.transform.localScale = originalScale;
		ObjectAlwaysFacesHero g4 = ladyT.GetComponent<ObjectAlwaysFacesHero>();
		g4.enabled = true;
		RhinoCatBoss rcb = mrBigguns.GetComponent<RhinoCatBoss>();
		rcb.ladyT = ladyT;
		// Each object tagged TreasureChest is added to the boss's list only when NoTreasureChests
		// returns false.
		if (!hero.ui.punisher.finalPunishments.NoTreasureChests()) {
			foreach (GameObject tc in GameObject.FindGameObjectsWithTag("TreasureChest")) {
				TreasureChest treasureChest = tc.GetComponent<TreasureChest>();
				rcb.treasureChests.Add(treasureChest);
			}
		}
		// biggunsNeedsLaxative was set to true when GoGetLaxativeFromTownCC began; both flags are
		// cleared here.
		hero.ui.homeTownManager.biggunsNeedsLaxative = false;
		hero.ui.homeTownManager.heroHasLaxativeForBigguns = false;
		ladyT.PrepForBiggunsBeatdown();
	}
}
