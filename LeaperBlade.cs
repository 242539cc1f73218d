/*
 * While enabled, each frame it linecasts between two points to detect a hero or shield on layers
 * 13 and 20. A hero hit deals the leaper's baseDamage unless the hero can block from the leaper's
 * position, and a shield hit always counts as a block. Any hit knocks the leaper back, pushes the
 * hero slightly, and disables this blade until Leaper enables it again on BecomeAngry or its next
 * leap.
 */
using UnityEngine;

public class LeaperBlade : MonoBehaviour
{
	public Leaper leaper;
	public GameObject pointA;
	public GameObject pointB;

	public void Update()
	{
		if (leaper.monster.monsterIsStunned.isStunned) {
			return;
		}

		Vector3 pointALocation = Vector3.zero;
		Vector3 pointBLocation = Vector3.zero;

		// Linecast reports the first collider from its start point, so the endpoint order depends
		// on which point is further right and which way the leaper faces.
		if (pointA.transform.position.x >= pointB.transform.position.x) {
			if (leaper.transform.localScale.x >= 0f) {
				pointALocation = pointB.transform.position;
				pointBLocation = pointA.transform.position;
			} else {
				pointALocation = pointA.transform.position;
				pointBLocation = pointB.transform.position;
			}
		} else {
			pointALocation = pointA.transform.position;
			pointBLocation = pointB.transform.position;
		}

		RaycastHit2D ray = Physics2D.Linecast (pointALocation, pointBLocation, (1 << 13) | (1 << 20));
		if (ray) 
		{
			Vector3 floatingTextSpwanPosition = Vector3.zero;

			Hero hero = leaper.hero;
			CombatLog combatLog = hero.ui.combatLog;

			switch (ray.collider.gameObject.tag) 
			{
			case "Hero":
				// A hero who cannot take damage gets no damage or block, but the knockback below
				// still runs.
				if (hero.CanTakeDamage()) {
					if (hero.CanBlockExplosion (leaper.transform.position)) {
						hero.stats.shieldBlocks++;
						hero.shield.Vibrate ();

						FloatingText.CreateFloatingText (ray.point, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);

						hero.shield.HitShield (ray.point);
						combatLog.AddEntryWithTextures ("Your <color=" + Shield.fontColor + ">Shield</color> blocked <color=" + Leaper.fontColor + ">Leaper's Blades</color>.", combatLog.shieldTexture, combatLog.shieldTexture, combatLog.leaperTexture);
					} else {
						if (hero.floatingTextSpawnPoint != null) {
							floatingTextSpwanPosition = hero.floatingTextSpawnPoint.transform.position;
						} else {
							floatingTextSpwanPosition = ray.point;
						}

						int damageReceived = hero.DealDamage (leaper.monster.baseDamage, ElementType.Physical);
						FloatingText.CreateFloatingText (floatingTextSpwanPosition, FloatingText.FormatDamageForText (damageReceived), Color.white, FloatingText.HeroTookDamageFontSize, hero);

						hero.ui.prefabMaster.CreateBloodSplat (ray.point);
						hero.ui.EmitBloodSplashAtPosition (ray.point);

						hero.ui.combatLog.AddEntryWithTextures (CombatLog.WrapTextWithDamageReceivedColor("<color=" + Leaper.fontColor + ">Leaper's Blades</color> lashed you for " + damageReceived + " damage."), hero.ui.combatLog.leaperTexture, null, null);
					}
				}
				break;

			case "Shield":
				hero.stats.shieldBlocks++;
				hero.shield.Vibrate ();

				FloatingText.CreateFloatingText (ray.point, "Blocked", Color.white, FloatingText.BlockedFontSize, hero);

				hero.shield.HitShield (ray.point);
				combatLog.AddEntryWithTextures ("Your <color=" + Shield.fontColor + ">Shield</color> blocked <color=" + Leaper.fontColor + ">Leaper's Blades</color>.", combatLog.shieldTexture, combatLog.shieldTexture, combatLog.leaperTexture);

				break;
			}

			// A leaper at or right of the hero is pushed right by 250 to 350, otherwise left by
			// the same amount.
			float leaperForce = leaper.transform.position.x >= hero.transform.position.x ? Random.Range (250f, 350f) : Random.Range (-250f, -350f);
			leaper.GetComponent<Rigidbody2D>().AddForce (new Vector2 (leaperForce, Random.Range (200f, 300f)));

			// The hero gets a quarter of the opposite push, e.g. +300 for the leaper gives -75 for
			// the hero.
			leaperForce *= -0.25f;
			hero.GetComponent<Rigidbody2D>().AddForce (new Vector2 (leaperForce, Random.Range (100f, 200f)));

			// Disabling itself means one swing lands at most one hit.
			GetComponent<LeaperBlade>().enabled = false;
		}
	}
}
