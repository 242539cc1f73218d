/*
 * Runs a locked door's opening as a phase machine that Update drives while the component is
 * enabled. Unlock records hero, key and door start positions, disables the trigger collider, emits
 * key sparks, plays a sound, logs the unlock and enters phase 2. Each phase waits until
 * ssh.endTime, then restarts ssh with the next duration. Phase 3 raises the parent 2.66 units,
 * then stops the sparks and disables the component. MoveDoorUpForOldMan enters phase 3 directly
 * with a two-second rise.
 */
using UnityEngine;

public class LockedBlockTrigger : MonoBehaviour {
	
	public float duration0;
	public float duration1;
	public float duration2;
	public float duration3;
	
	public SmoothStepHelper ssh;
	public Vector3 origPosition;
	public GameObject key;
	public GameObject keyCover;
	public ParticleSystem sparks;
	
	public ParticleSystem keySparks;
	
	public int phase;
	
	public Hero hero;
	public Vector3 heroOrigPosition;
	public Vector3 keyOrigPosition;
	public Vector3 keyOrigLocalPosition;
	public bool keySparksHaveEmitted;
	
	public AudioSource openingSound;
	public AudioSource keyUnlockingSound;
	public AudioSource keyGoingIntoDoorSound;
	public AudioSource keyAboutToOpenDoorSound;
	
	public void Unlock(Hero newHero){
		hero = newHero;
		// Captured before anything moves: phase 1 lerps the key from heroOrigPosition, and phase 3
		// lifts the door from origPosition.
		heroOrigPosition = hero.transform.position;
		keyOrigPosition = key.transform.position;
		keyOrigLocalPosition = key.transform.localPosition;
		origPosition = transform.parent.position;
		GetComponent<BoxCollider2D>().enabled = false;
		ssh = SmoothStepHelper.CreateWithDuration(duration0);
		phase = 2;
		
		key.transform.localScale = new Vector3(0, 0, 1);
		key.gameObject.SetActive(true);
		GetComponent<LockedBlockTrigger>().enabled = true;
		
		hero.ui.vm.PlaySoundEffect(keyAboutToOpenDoorSound);
		
		hero.ui.combatLog.AddEntryWithTextures("You used a <color=" + SmallKey.fontColor + ">Key</color> and unlocked the door.", hero.ui.combatLog.doorTexture, null, null);
		
		EmitKeySparks();
		
		// progress attack of the zaeries
		if(hero.levelCreator.currentLevelContainer.GetComponent<LevelCreatorRoom>().prefab == LevelCreatorRoomPrefab.AttackOfTheZaeries){
			// The counter rises only when the current room's prefab is AttackOfTheZaeries.
			hero.eventsCompleted ++;
		}
		
	}
	
	// Update is called once per frame
	public void Update () {
		float percentage = ssh.GetPercentage();
		switch(phase){
		case(1):
			keyCover.SetActive(true);
			// Y grows from 0 to 1.176471 while X is overwritten below to go from 1.176471 to 0.95,
			// so at percentage 0.5 Y is about 0.59 and X about 1.06.
			float scaleDown = Mathf.SmoothStep(0, 1.176471f, percentage);
			key.transform.localScale = new Vector3(scaleDown, scaleDown, 1);
			key.transform.position = Vector3.Lerp(heroOrigPosition, keyOrigPosition, Mathf.SmoothStep(0, 1, percentage));
			
			Vector3 ls = key.transform.localScale;
			ls.x = Mathf.SmoothStep(1.176471f, .95f, percentage);
			key.transform.localScale = ls;
			
			// Phase changes compare Time.time with ssh.endTime rather than checking the
			// percentage.
			if(Time.time >= ssh.endTime){
				phase ++;
				ssh = SmoothStepHelper.CreateWithDuration(duration2);
				hero.ui.vm.PlaySoundEffect(keyGoingIntoDoorSound);
			}
			break;
		case(2):
			if(Time.time >= ssh.endTime){
				phase ++;
				ssh = SmoothStepHelper.CreateWithDuration(duration3);
				key.SetActive(false);
				keyCover.SetActive(false);
				hero.levelCreator.AddToCurrentLevel(sparks.gameObject);
				sparks.enableEmission = true;
				hero.ui.vm.PlaySoundEffect(openingSound);
			}
			break;
		case(3):
			
			Vector3 p = transform.parent.position;
			// Only Y changes: with origPosition.y at 1, the door ends near 3.66.
			p.y = Mathf.SmoothStep(origPosition.y, origPosition.y + 2.66f, ssh.GetPercentage());
			transform.parent.position = p;
			
			// Disabling the component stops Update, so the door stays where the last frame put it.
			if(Time.time >= ssh.endTime){
				sparks.enableEmission = false;
				GetComponent<LockedBlockTrigger>().enabled = false;
			}
			break;
		}
	}
	
	public void EmitKeySparks(){
		keySparks.Emit(30);
		keySparksHaveEmitted = true;
		hero.ui.vm.PlaySoundEffect(keyUnlockingSound);
	}
	
	public void MoveDoorUpForOldMan(){
		// Later lines dereference hero, so it falls back to Hero.GetHero when Unlock has not set
		// it.
		if(hero == null){
			hero = Hero.GetHero();
		}
		phase = 3;
		// Captured again here so the rise starts from where the door stands now.
		origPosition = transform.parent.position;
		ssh = SmoothStepHelper.CreateWithDuration(2);
		hero.levelCreator.AddToCurrentLevel(sparks.gameObject);
		sparks.enableEmission = true;
		hero.ui.vm.PlaySoundEffect(openingSound);
		GetComponent<LockedBlockTrigger>().enabled = true;
	}
}
