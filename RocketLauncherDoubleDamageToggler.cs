/*
 * Shows one effect object on the launcher's loaded rocket while this component is enabled and
 * hides it when disabled, picking the effect by stone type.
 */
using UnityEngine;

public class RocketLauncherDoubleDamageToggler : MonoBehaviour {
	
	public RocketLauncher rocketLaucher;
	
	public ShrineStoneType stoneEffectToToggle;
	
	public void OnEnable(){
		// Nothing happens when no rocket is loaded, and stone types other than the three listed
		// are ignored; Unity's object-to-bool check also treats a destroyed rocket as not loaded.
		if(rocketLaucher.loadedRocket){
			switch(stoneEffectToToggle){
			case ShrineStoneType.DoubleDamage: rocketLaucher.loadedRocket.GetComponent<RocketLauncherRocket>().doubleDamageEffect.SetActive(true); break;
			case ShrineStoneType.Cold: rocketLaucher.loadedRocket.GetComponent<RocketLauncherRocket>().coldEffect.SetActive(true); break;
			case ShrineStoneType.Fire: rocketLaucher.loadedRocket.GetComponent<RocketLauncherRocket>().fireEffect.SetActive(true); break;
			}
		}
	}
	
	private void OnDisable(){
		if(rocketLaucher.loadedRocket){
			switch(stoneEffectToToggle){
			case ShrineStoneType.DoubleDamage: rocketLaucher.loadedRocket.GetComponent<RocketLauncherRocket>().doubleDamageEffect.SetActive(false); break;
			case ShrineStoneType.Cold: rocketLaucher.loadedRocket.GetComponent<RocketLauncherRocket>().coldEffect.SetActive(false); break;
			case ShrineStoneType.Fire: rocketLaucher.loadedRocket.GetComponent<RocketLauncherRocket>().fireEffect.SetActive(false); break;
			}
		}
	}
}
