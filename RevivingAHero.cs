/*
 * Lets one hero revive a downed teammate by holding Interact. BeginRevivingHero stores the target,
 * starts a 3.4 s timer, shows the bar and enables this component. LateUpdate then runs each frame:
 * when the timer finishes, the target is restored and the component disables itself. Releasing
 * Interact, or either hero's alive state changing, cancels the revive.
 */
using UnityEngine;

public class RevivingAHero : MonoBehaviour {

	public Hero hero;
	public Hero heroBeingRevived;
	public SmoothStepHelper ssh;

	public void LateUpdate ()
	{
		bool isReviving = HeroInput.GetAction(MimAction.Interact, hero);
		
		if (isReviving && !heroBeingRevived.isAlive && hero.isAlive)
		{
			if (ssh.IsDone())
			{
				// Revive the hero
				heroBeingRevived.isAlive = true;
				// The hero comes back at a third of max health, rounded up; a max of 10 gives
				// ceil(3.33) = 4.
				heroBeingRevived.health = Mathf.CeilToInt(heroBeingRevived.maxHealth * 0.333f);
				heroBeingRevived.transform.localRotation = Quaternion.identity;
				Vector3 pos = heroBeingRevived.transform.position;
				// The body is lifted one unit after its rotation is reset to upright.
				pos.y++;
				heroBeingRevived.transform.position = pos;

				hero.ui.revivalSplash.transform.position = heroBeingRevived.transform.position - (Vector3)new Vector2(0f, 1.5f);
				hero.ui.revivalSplash.Emit(100);
				
				heroBeingRevived.reviveTrigger.SetActive(false);
				heroBeingRevived.reviveBar.gameObject.SetActive(false);
				GetComponent<RevivingAHero>().enabled = false;
			}
		}else
		{
			// On cancel, the bar is hidden, the revival tune stops and keyRequiredSound plays.
			heroBeingRevived.reviveBar.gameObject.SetActive(false);
			heroBeingRevived.revivalTune.Stop();
			hero.ui.vm.PlaySoundEffect(hero.keyRequiredSound);
			GetComponent<RevivingAHero>().enabled = false;
		}
	}

	public void BeginRevivingHero (Hero targetHero)
	{		
		heroBeingRevived = targetHero;
		ssh = SmoothStepHelper.CreateWithDuration(3.4f);
		
		heroBeingRevived.reviveBar.revivingAHero = GetComponent<RevivingAHero>();
		GetComponent<RevivingAHero>().enabled = true;
		
		heroBeingRevived.reviveBar.gameObject.SetActive(true);
		
		hero.ui.vm.PlaySoundEffect(heroBeingRevived.revivalTune);
	}
}
