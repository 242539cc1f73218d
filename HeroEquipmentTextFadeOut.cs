using System.Collections.Generic;
using UnityEngine;

// this script is used to fade out the equipment text that is created by
// the HeroEquipmentText prefab
// this script should be on each HeroEquipmentText

public class HeroEquipmentTextFadeOut : MonoBehaviour {
	
	
	// fade out all the GUITexts in this
	public SmoothStepHelperRealTime ssh;
	public GUITexture bg;
	public GUITexture icon;
	public List<GUIText> guiTexts = new List<GUIText>();
	
	/// <summary>
	/// A fade that is already running is not restarted, so calling this again keeps its timing.
	/// </summary>
	public void FadeOut () {
		// Cancels any pending Invoke call on this component so it cannot run after the fade has
		// begun.
		CancelInvoke();
		
		if (ssh == null || ssh.IsDone()) {
			ssh = SmoothStepHelperRealTime.CreateWithDuration(.75f);
			GetComponent<HeroEquipmentTextFadeOut>().enabled = true;
		}
	}
	
	public void Update () {
		float percentage = ssh.GetPercentage();
		
		// The texts, background and icon each fade from their own resting alpha (1, 0.3922, 0.5)
		// down to 0.
		float newAlpha = Mathf.SmoothStep(1, 0, percentage);
		for (int i = 0; i < guiTexts.Count; i++) {
			GUIText thisGuiText = guiTexts[i];
			Color newColor = thisGuiText.color;
			newColor.a = newAlpha;
			thisGuiText.color = newColor;
		}
		
		Color newColor2 = bg.color;
		newColor2.a = Mathf.SmoothStep(.3922f, 0f, percentage);
		bg.color = newColor2;
		
		Color newColor3 = icon.color;
		newColor3.a = Mathf.SmoothStep(.5f, 0f, percentage);
		icon.color = newColor3;
		
		// Checks against Time.time even though the helper is the real-time one.
		if (Time.time >= ssh.endTime) {
			GetComponent<HeroEquipmentTextFadeOut>().enabled = false;
			
			// deactivate instead of destroying, so the text can be shown again later
			gameObject.SetActive(false);
		}
	}
	
	/// <summary>
	/// Puts back the text and background alphas but not the icon's; OnEnable sets the icon alpha
	/// when the object is turned on again.
	/// </summary>
	public void StopFading() {
		GetComponent<HeroEquipmentTextFadeOut>().enabled = false;
		
		for (int i = 0; i < guiTexts.Count; i++) {
			GUIText thisGuiText = guiTexts[i];
			Color newColor = thisGuiText.color;
			newColor.a = 1;
			thisGuiText.color = newColor;
		}
		
		Color newColor2 = bg.color;
		newColor2.a = .3922f;
		bg.color = newColor2;
		
		gameObject.SetActive(true);
	}
}
