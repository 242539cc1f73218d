/*
 * Bobs a head between yDown and yUp with smooth-step easing, reversing each time a duration-long
 * timer ends. It runs only while visible. Becoming visible may also create a laxative cutscene for
 * a cat with no boss script when both town flags are set, wiring it to the characters of the town
 * cutscene.
 */
using UnityEngine;

public class RhinoCatHead : MonoBehaviour {

	// Setup
	public float duration;
	public float yUp;
	public float yDown;
	public SmoothStepHelper ssh;
	public bool isMovingUp;
	public RhinoCat mrBigguns;
	public Hero hero;

	// Use this for initialization
	public void Awake () {		
		hero = Hero.GetHero();
		// ChangeDirection toggles isMovingUp, so the first sweep runs opposite to its serialized
		// value.
		ChangeDirection();
		if (!GetComponent<SpriteRenderer>().isVisible)
		{
			// A head off screen at start stays disabled until OnBecameVisible.
			GetComponent<RhinoCatHead>().enabled = false;
		}
	}

	public void ChangeDirection ()
	{
		// Flip.
		isMovingUp = isMovingUp ? false : true;
		ssh = SmoothStepHelper.CreateWithDuration(duration);
	}

	// Update is called once per frame
	public void Update () {
		if (isMovingUp)
		{
			Vector3 localPos = transform.localPosition;
			// SmoothStep eases both ends of the sweep; at 50% progress the head is midway.
			localPos.y = Mathf.SmoothStep(yDown, yUp, ssh.GetPercentage());
			transform.localPosition = localPos;
		}else
		{
			Vector3 localPos = transform.localPosition;
			localPos.y = Mathf.SmoothStep(yUp, yDown, ssh.GetPercentage());
			transform.localPosition = localPos;
		}

		// Position is set before the check, so the final frame lands on the end value before
		// reversing.
		if (ssh.IsDone())
		{
			ChangeDirection();
		}
	}
	
	public void OnBecameInvisible ()
	{
		GetComponent<RhinoCatHead>().enabled = false;
	}
	
	public void OnBecameVisible ()
	{
		if (hero == null)
		{
			hero = Hero.GetHero();
		}
		
		RhinoCatBoss rcb = mrBigguns.GetComponent<RhinoCatBoss>();
		// The head moves again only for a plain cat or a living boss, so a slain boss's head stays
		// still.
		if (rcb == null || rcb.isAlive)
		{
			GetComponent<RhinoCatHead>().enabled = true;
		}
		
		// A non-null giveLaxativeToBiggunsCC marks the cutscene as created, so each cat gets at
		// most one.
		if (hero.ui.homeTownManager.biggunsNeedsLaxative &&
		    hero.ui.homeTownManager.heroHasLaxativeForBigguns &&
		    mrBigguns.GetComponent<RhinoCatBoss>() == null &&
		    mrBigguns.giveLaxativeToBiggunsCC == null)
		{
			// Create the cutscene.
			mrBigguns.giveLaxativeToBiggunsCC = 
				Object.Instantiate(hero.ui.prefabMaster.giveLaxativeToBiggunsCC.gameObject).GetComponent<GiveLaxativeToBiggunsCC>();
			
			GameObject s = GameObject.FindGameObjectWithTag("GoGetLaxativeFromTownCC");
			// Without the tagged town cutscene, the new cutscene is kept but not wired or added to
			// the level. The field is already set, so it is not retried.
			if (s != null)
			{
				GoGetLaxativeFromTownCC ggltftcc = s.GetComponent<GoGetLaxativeFromTownCC>();
				mrBigguns.giveLaxativeToBiggunsCC.ladyT = ggltftcc.ladyT;
				mrBigguns.giveLaxativeToBiggunsCC.humanCage = ggltftcc.humanCage;
				mrBigguns.giveLaxativeToBiggunsCC.mrBigguns = mrBigguns;
				
				hero.levelCreator.AddToCurrentLevel(mrBigguns.giveLaxativeToBiggunsCC.gameObject);
				// Turns on the conversation's circle collider.
				mrBigguns.conversation.GetComponent<CircleCollider2D>().enabled = true;
			}
		}
	}
}
