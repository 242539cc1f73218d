using UnityEngine;

// A short message over the menu. It runs on real time, because the open menu stops game time.
public class MassiveGuiAlert : MonoBehaviour
{
	public GUIText text;
	public float duration = 2f;
	public float hideTime;

	public void ShowAlert(string message, AlertColor color, Hero hero)
	{
		text.text = "<color=" + (color == AlertColor.Green ? "#05cb00" : "#cb0000") + ">" + message + "</color>";
		hideTime = Time.realtimeSinceStartup + duration;
		gameObject.SetActive(true);
		if (color == AlertColor.Red) {
			hero.ui.vm.PlaySoundEffect(hero.ui.massiveGui.errorSound);
		}
	}

	public void Update()
	{
		if (Time.realtimeSinceStartup >= hideTime) {
			gameObject.SetActive(false);
		}
	}
}
