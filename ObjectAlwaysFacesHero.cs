/*
 * Turns a sprite object left or right toward a hero through its ObjectIsFlipping component. Update
 * runs only while the sprite is visible. With several heroes it retargets to the nearest alive
 * hero in view, then flips if CanFlip allows, where stealth and line of sight can block the turn.
 * FaceHero and FaceAwayFromHero flip at once and skip those checks.
 */
using UnityEngine;

public class ObjectAlwaysFacesHero : MonoBehaviour {

	public SpriteRenderer spriteRenderer;
	public Hero hero;
	public bool requireLineOfSight;
	public bool ignoreStealth;

	// Use this for initialization
	public void Start () {
		hero = Hero.GetHero();
	}

	public void EnableComponent()
	{
		GetComponent<ObjectAlwaysFacesHero>().enabled = true;
	}
	
	// Update is called once per frame
	public void Update () {
		if (spriteRenderer.isVisible) 
		{
			var flipping = GetComponent<ObjectIsFlipping>();
			if (hero.ui.gameInfo.heroes.Count > 1)
			{
				Hero nearestVisibleHero = null;
				// Despite its name, this holds a plain distance, not a squared one. A value of 0
				// means no candidate has been found yet.
				var sqrDist = 0.0f;

				for (var i = 0; i < hero.ui.gameInfo.heroes.Count; i++)
				{
					var h = hero.ui.gameInfo.heroes[i];
					if (h.isAlive && h.IsInViewFromPosition(transform.position))
					{
						var sd = Vector2.Distance(h.transform.position, transform.position);

						if (sqrDist == 0.0f || sd < sqrDist)
						{
							nearestVisibleHero = h;
							sqrDist = sd;
						}
					}
				}

				// If no hero is alive and in view, the previously tracked hero is kept.
				if (nearestVisibleHero != null && hero != nearestVisibleHero)
				{
					hero = nearestVisibleHero;
				}
			}

			// When the x positions are equal, the object faces the positive direction.
			if (hero.transform.position.x >= transform.position.x)
			{
				// The flip only happens when flipping is idle or heading the other way, so it is
				// not restarted every frame.
				if (!flipping.enabled || !flipping.flippingToPositive)
				{
					if (CanFlip())
					{
						flipping.FlipToPositive();
					}
				}
			}
			else
			{
				if (!flipping.enabled || flipping.flippingToPositive)
				{
					if (CanFlip())
					{
						flipping.FlipToNegative();
					}
				}
			}
		}
	}

	public bool CanFlip() {

		// If hero is stealthed but not ignoreStealth is true, return false.
		if (hero.isStealthed && !ignoreStealth) {
			return false;
		}

		if (requireLineOfSight)
		{
			// Trigger colliders are excluded for this linecast and then switched back on. Mask 1
			// is the Default layer, so any hit there blocks the view.
			Physics2D.queriesHitTriggers = false;
			RaycastHit2D hit = Physics2D.Linecast(transform.position, hero.transform.position, 1);
			Physics2D.queriesHitTriggers = true;

			if (hit)
			{
				return false;
			}

			return true;
		}

		return true;
	}

	/// <summary>
	/// Unlike Update, this lazily finds the hero and flips without checking stealth or line of
	/// sight.
	/// </summary>
	public void FaceHero()
	{
		if (hero == null) {
			hero = Hero.GetHero();
		}

		// Face the hero.
		var flipping = GetComponent<ObjectIsFlipping>();
		if (hero.transform.position.x >= transform.position.x)
		{
			if (!flipping.enabled || !flipping.flippingToPositive)
			{
				flipping.FlipToPositive();
			}
		}
		else
		{
			if (!flipping.enabled || flipping.flippingToPositive)
			{
				flipping.FlipToNegative();
			}
		}
	}

	public void FaceAwayFromHero()
	{
		if (hero == null) {
			hero = Hero.GetHero();
		}

		// Face away from the hero.
		var flipping = GetComponent<ObjectIsFlipping>();
		// This mirrors FaceHero. A hero at the same x still leads to FlipToPositive.
		if (hero.transform.position.x <= transform.position.x)
		{
			if (!flipping.enabled || !flipping.flippingToPositive)
			{
				flipping.FlipToPositive();
			}
		}
		else
		{
			if (!flipping.enabled || flipping.flippingToPositive)
			{
				flipping.FlipToNegative();
			}
		}
	}
}
