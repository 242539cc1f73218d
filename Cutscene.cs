/*
 * Runs the shared presentation of a cutscene: letterbox bars and dialogue placement at the start,
 * a typewriter reveal of the subtitle with a repeating voice blip, a smoothed camera pan and zoom
 * toward a target, and a fade-to-black teardown that returns the camera to the hero. A controller
 * calls StartCutscene once, then for each line calls PanToTarget and sets textToDisplay before
 * calling DisplayNextDialogueCharacter. PanToTarget enables this component so Update moves the
 * camera until the SmoothStepHelper is done, and then the component disables itself again.
 * EndCutscene defers EndCutscenePart2 until the overlay has had time to appear; that method calls
 * the hero's controller Finish and then clears the controller reference on each hero.
 */
using UnityEngine;
using System;

public class Cutscene : MonoBehaviour {

	public MyUI ui;

	public SmoothStepHelper ssh;
	public float origCameraSize;
	public float targetCameraSize;
	public Vector3 ccOrigPosition;

	public GUITexture blackBarTop;
	public GUITexture blackBarBottom;
	public GUIText dialogue;
	public string textToDisplay;
	public int substringPosition;
	public bool isWritingDialogue;
	public bool isPlayingEvent;
	public TalkingPoint talkingPoint;
	public CutsceneRigidbodyJumper rigidbodyJumper;
	public bool hurryUp;
	
	public void Awake () {
		ui = MyUI.GetUI();
	}

	/// <summary>
	/// Disables the outgoing talking point before replacing it. Passing null leaves no speaker, so
	/// the voice loop and the typewriter's enable step both skip it.
	/// </summary>
	public void SetTalkingPoint(TalkingPoint newTalkingPoint) {
		if (talkingPoint != null) {
			talkingPoint.enabled = false;
		}
		talkingPoint = newTalkingPoint;
	}

	/// <summary>
	/// Plays the speaker's sound at a random pitch between 0.9 and 1.1 and reschedules itself every
	/// 0.095 s while the talking point stays enabled. The typewriter disables the talking point
	/// when the text is finished, and that is what stops this loop.
	/// </summary>
	public void PlayVocalSource() {
		if (talkingPoint != null && talkingPoint.vocalSource != null && talkingPoint.enabled) {
			talkingPoint.vocalSource.pitch = UnityEngine.Random.Range(0.9f, 1.1f);
			ui.vm.PlaySoundEffect(talkingPoint.vocalSource);
			Invoke ("PlayVocalSource", 0.095f);
		}
	}

	public void DisplayNextDialogueCharacter() {
		// Each call reveals one more character. The first substringPosition characters are shown
		// normally and the rest are wrapped in a black color tag, so the line's layout never
		// shifts; for example, "Hi!" at position 1 becomes "H<color=black>i!</color>". When the
		// position equals Length, textPart2 is empty and writing stops. The increment then moves
		// the position past Length, so any later call does nothing.
		if (substringPosition <= textToDisplay.Length) {
			string textPart1 = textToDisplay.Substring(0, substringPosition);
			string textPart2 = textToDisplay.Substring(textPart1.Length);
			dialogue.text = textPart1 + "<color=black>"+textPart2+"</color>";
			substringPosition++;
			if (textPart2.Length == 0) {
				isWritingDialogue = false;
				hurryUp = false;
				if (talkingPoint != null && talkingPoint.enabled) {
					talkingPoint.enabled = false;
				}
			}
			else {
				// The talking point is enabled only when it is off, so the voice loop starts once
				// per line rather than once per character.
				if (talkingPoint != null && !talkingPoint.enabled) {
					talkingPoint.enabled = true;
					PlayVocalSource();
				}
				// With hurryUp set, the remaining text is revealed by direct recursion in the same
				// frame, one call per remaining character. Otherwise the next step runs after
				// 0.025 s.
				if (hurryUp) {
					DisplayNextDialogueCharacter();
				}
				else {
					Invoke("DisplayNextDialogueCharacter", 0.025f);
				}
			}
		}
	}

	public void StartCutscene() {
		ui.bigRoomText.gameObject.SetActive(false);
		//set the black bar height according to the resolution
		ui.cameraContainer.enabled = false;
		// Both bars span the full screen width and a quarter of its height (270 px on a 1080-pixel
		// screen); the top bar's height is negated.
		Rect r = blackBarTop.pixelInset;
		r.width = Screen.width;
		r.height = -(Screen.height/4f);
		blackBarTop.pixelInset = r;
		Rect r2 = blackBarBottom.pixelInset;
		r2.width = Screen.width;
		r2.height = Screen.height/4f;
		blackBarBottom.pixelInset = r2;
		//Change the dialogue pixel offset to be in the middle of the black bar
		Vector2 v = dialogue.pixelOffset;
		// Places the dialogue 50 px below the top edge of the bottom bar, for example 220 px up on
		// a 1080-pixel-high screen.
		v.y = blackBarBottom.pixelInset.height-50f;
		dialogue.pixelOffset = v;
		ui.cutsceneBlackBars.SetActive(true);
	}
	
	/// <summary>
	/// Reparents the camera container's target to the given object at its origin. It records the
	/// container's current position and the main camera's size as start values, then enables this
	/// component so Update interpolates toward them over zoomDuration seconds. Calling it again in
	/// the middle of a pan restarts the move from wherever the camera is now.
	/// </summary>
	public void PanToTarget(GameObject target, float cameraSize, float zoomDuration) {
		ui.cameraContainer.target.transform.parent = target.transform;
		ui.cameraContainer.target.transform.localPosition = Vector3.zero;
		ccOrigPosition = ui.cameraContainer.transform.position;
		ssh = SmoothStepHelper.CreateWithDuration(zoomDuration);
		origCameraSize = Camera.main.orthographicSize;
		targetCameraSize = cameraSize;
		GetComponent<Cutscene>().enabled = true;
	}
	
	public void EndCutscene() {
		dialogue.text = string.Empty;
		ui.bigBlackScreenOverlay.useCutsceneDuration = true;
		ui.bigBlackScreenOverlay.ShowOverlay();
		// Teardown waits for the overlay's quick cutscene duration plus 0.1 s, so the camera reset
		// and the controller's Finish happen after the overlay has shown.
		Invoke("EndCutscenePart2", BigBlackScreenOverlay.quickCutsceneDuration+0.1f);
	}
	
	public void EndCutscenePart2 () {
		Hero hero = Hero.GetHero();
		// Finish has to run before the loop at the end, which sets cutsceneController to null on
		// each hero.
		if (hero.cutsceneController != null) {
			hero.cutsceneController.Finish();
		}
		ui.cutsceneBlackBars.SetActive(false);
		// Sends the camera target back to the hero, snaps the container onto it and restores the
		// configured size before re-enabling it, so no pan back is shown.
		ui.cameraContainer.target.transform.parent = ui.cameraContainer.hero.transform;
		ui.cameraContainer.target.transform.localPosition = Vector3.zero;
		ui.cameraContainer.SetSize(ui.cameraContainer.targetSize);
		ui.cameraContainer.transform.position = ui.cameraContainer.target.transform.position;
		ui.cameraContainer.enabled = true;
		ui.bigBlackScreenOverlay.HideOverlay(hero);
		ui.bigBlackScreenOverlay.useCutsceneDuration = false;
		foreach (Hero nextHero in hero.ui.gameInfo.heroes) {
			nextHero.cutsceneController = null;
		}
	}
	
	public void Update () {
		// The container's position is lerped with a smoothstepped fraction. The size of each
		// camera parented directly under the container is smoothstepped from origCameraSize to
		// targetCameraSize; at percentage 0.5 both are halfway. Disabling itself once the helper
		// is done is also the signal the controller waits for before it advances.
		float percentage = ssh.GetPercentage();
		//Zoom the camera and pan to the target location
		ui.cameraContainer.transform.position = Vector3.Lerp(ccOrigPosition, ui.cameraContainer.target.transform.position, Mathf.SmoothStep(0f, 1f, percentage));
		Camera[] cameras = Camera.allCameras;
		foreach (Camera c in cameras) {
			if (c.transform.parent == ui.cameraContainer.transform) {
				c.orthographicSize = Mathf.SmoothStep(origCameraSize, targetCameraSize, percentage);
			}
		}
		if (ssh.IsDone()) {
			GetComponent<Cutscene>().enabled = false;
		}
	}
}
