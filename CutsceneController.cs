/*
 * Base class for scripted cutscenes. StartScene registers this controller on each hero, starts the
 * shared Cutscene and calls BeginNextSequence for step 0, and Update advances on player input.
 * Subclasses supply the step count, the steps and Finish, and call UpdateCutscene to restart the
 * typewriter with the current subtitle.
 */
using UnityEngine;

public class CutsceneController : MonoBehaviour {

	public MyUI ui;
	public Cutscene cutscene;
	public string subtitle;
	public GameObject anchor;
	public bool isRunning;
	public int sequence;
	public int totalSequences;
	public Hero hero;

	public void StartScene(Hero commandingHero) {
		hero = commandingHero;
		foreach (Hero nextHero in hero.ui.gameInfo.heroes) {
			nextHero.cutsceneController = GetComponent<CutsceneController>();
		}
		// Starts at -1 because BeginNextSequence increments before it picks a step.
		sequence = -1;
		// Called after hero is set, since an override may read hero.ui.
		totalSequences = GetTotalSequences();
		ui = hero.ui;
		cutscene = ui.cutscene;
		cutscene.StartCutscene();
		isRunning = true;
		BeginNextSequence();
		GetComponent<CutsceneController>().enabled = true;
	}

	public virtual int GetTotalSequences() {
		return 0;
	}
	
	public void EndScene() {
		cutscene.EndCutscene();
		isRunning = false;
		GetComponent<CutsceneController>().enabled = false;
	}
	
	public virtual void BeginNextSequence() {
	}

	public virtual void Finish() {
	}
	
	public void UpdateCutscene() {
		cutscene.hurryUp = false;
		cutscene.isWritingDialogue = true;
		cutscene.substringPosition = 0;
		cutscene.textToDisplay = subtitle;
		cutscene.DisplayNextDialogueCharacter();
	}
	
	public void Update () {
		bool inputDown = HeroInput.AnyActionDown(hero) || (hero.mobileButtonArea != null && (MobileButtonArea.AnyTouchDown()));
		// Input advances the scene only once the line is fully written, no scripted event is
		// running and the camera pan has finished. During writing, a press after the third
		// revealed character makes the rest appear at once instead.
		if (inputDown && !cutscene.isWritingDialogue && !cutscene.isPlayingEvent && !cutscene.enabled) {
			BeginNextSequence();
		}
		if (inputDown && cutscene != null && cutscene.substringPosition > 3) {
			cutscene.hurryUp = true;
		}
	}


}
