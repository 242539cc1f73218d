/*
 * Builds the combat log's icon rows once and toggles the log with the combat log input action.
 * Start must finish before any redraw indexes iconGroups. Update plays the show or hide sound only
 * when the log actually changes state.
 */
using UnityEngine;
using UnityEngine.SceneManagement;

public class CombatLogController : MonoBehaviour {
	public CombatLog combatLog;
	public AudioSource showSound;
	public AudioSource hideSound;
	
	public void Start() {
		combatLog.hero = Hero.GetHero();
		combatLog.isLocked = false;

		// create and position the icon groups
		for (int i = 0; i <= 49; i++) {
			CombatLogIconGroup combatLogIconGroup = ((GameObject)Instantiate(combatLog.iconGroupPrefab)).GetComponent<CombatLogIconGroup>();
			combatLogIconGroup.transform.parent = combatLog.iconGroupContainer.transform;
			combatLogIconGroup.transform.localPosition = new Vector3(0, 0, 1);

			float yPos = 21 + (17 * i);

			Rect rect1 = combatLogIconGroup.icon1.pixelInset;
			rect1.y = yPos;
			combatLogIconGroup.icon1.pixelInset = rect1;

			Rect rect2 = combatLogIconGroup.icon2.pixelInset;
			rect2.y = yPos;
			combatLogIconGroup.icon2.pixelInset = rect2;

			Rect rect3 = combatLogIconGroup.icon3.pixelInset;
			rect3.y = yPos;
			combatLogIconGroup.icon3.pixelInset = rect3;

			combatLog.iconGroups.Add(combatLogIconGroup);
		}
	}

	public void Update() {
		MyUI ui = combatLog.hero.ui;
		// Opening is blocked while time is stopped or the weapon wheel is open.
		if (Time.timeScale > 0 && HeroInput.GetAction(MimAction.CombatLog, combatLog.hero) && !ui.weaponWheel.IsActive()) {
			if (!combatLog.gameObject.activeSelf) {
				combatLog.ShowCombatLog();
				ui.vm.PlaySoundEffect(showSound);
			}
		} else if (HeroInput.GetActionUp(MimAction.CombatLog, combatLog.hero)) {
			if (combatLog.gameObject.activeSelf) { // if the combat log is currently shown
				combatLog.HideCombatLog();
				ui.vm.PlaySoundEffect(hideSound);
			}
		}
	}
}
