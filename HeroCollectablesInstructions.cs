/*
 * Flashes the instructions panel: ChangeBackgroundFromBlueToBlack starts it at a blue background
 * with black text and enables this component, whose Update eases over .75 seconds to a black
 * background with white text and then disables itself.
 */
using UnityEngine;

public class HeroCollectablesInstructions : MonoBehaviour {
	
	public Color blue;
	public Color black;
	public GUITexture background;
	public SmoothStepHelper ssh;
	public Hero hero;
	
	public void ChangeBackgroundFromBlueToBlack () {
		background.color = blue;
		GetComponent<GUIText>().color = Color.black;
		
		// The helper must exist before the component is enabled, because Update reads it at once.
		ssh = SmoothStepHelper.CreateWithDuration(.75f);
		GetComponent<HeroCollectablesInstructions>().enabled = true;
		hero.ui.vm.PlaySoundEffect(hero.ui.newObjectiveSound);
	}
	
	public void Update () {
		float percentage = Mathf.SmoothStep(0f, 1f, ssh.GetPercentage());
		
		background.color = Color.Lerp(blue, black, percentage);
		GetComponent<GUIText>().color = Color.Lerp(Color.black, Color.white, percentage);
		
		if (ssh.IsDone()) {
			GetComponent<HeroCollectablesInstructions>().enabled = false;
		}
	}
}
