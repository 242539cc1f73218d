/*
 * Picks an auto-aim target on screen for the hero. GetClosestMonster and GetClosestBossBody gather
 * every collider inside the main camera's view into fixed 40-slot buffers and drop anything behind
 * the hero's facing. They can require a clear linecast from the spawn point, and they keep the
 * candidate whose height is closest to the hero's. Both return null during a cutscene, and hero
 * must be set before either is called.
 */
using UnityEngine;

[System.Serializable]
public class WeaponWithAutoaim : Weapon2
{
    public Hero hero;
    public Monster lastClosestMonster;
    public SpriteRenderer redArrow;

    public Monster GetClosestMonster(Vector3 projectileSpawnPoint, bool requireLineOfSight)
    {
        if (hero.cutsceneController != null)
        {
            return null;
        }
        // The world-space bottom-left and top-right screen corners bound the search area.
        Vector3 cameraSize = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector3 maxSizeWorld = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        int numCollide = Physics2D.OverlapAreaNonAlloc(new Vector2(cameraSize.x, cameraSize.y), new Vector2(maxSizeWorld.x, maxSizeWorld.y), monsterColliders, 256);
        float shortestDistance = 0;
        Monster closestMonster = null;
        bool noMonsterHasLineOfSight = false;
        for (int i = 0; i < numCollide; i++)
        {
            Collider2D otherCollider = monsterColliders[i];
            if (otherCollider) {
                Monster currentMonster = otherCollider.gameObject.GetComponent<Monster>();
                if (currentMonster != null)
                {
                    // Facing right (x scale of 0 or more) skips targets to the left; facing left
                    // skips targets at or to the right of the hero.
                    if (hero.transform.localScale.x >= 0f && currentMonster.transform.position.x < hero.transform.position.x ||
                        hero.transform.localScale.x < 0f && currentMonster.transform.position.x >= hero.transform.position.x)
                    {
                        continue;
                    }
                    RaycastHit2D raycastHit = new RaycastHit2D ();
                    raycastHit = Physics2D.Linecast(new Vector2(projectileSpawnPoint.x, projectileSpawnPoint.y),
                                                                new Vector2(currentMonster.transform.position.x, currentMonster.transform.position.y),
                                                                1);
          		    // When line of sight is required, only targets the linecast doesn't hit are
          		    // kept.
          		    if (!requireLineOfSight || !raycastHit)
                    {
                        // Distance is measured vertically only; horizontal distance plays no part.
                        float absoluteDifference = Mathf.Abs(hero.transform.position.y - currentMonster.transform.position.y);
                        // A clear target replaces an obstructed pick whatever its distance, and a
                        // nearer target replaces any pick. For example, with the hero at y 0, an
                        // obstructed monster at y 2 and then a clear one at y 3: the first is
                        // taken, then the second replaces it, leaving shortestDistance at 3.
                        if (shortestDistance == 0 || absoluteDifference < shortestDistance ||
                            (!requireLineOfSight && !raycastHit && !noMonsterHasLineOfSight))
                        {
                            shortestDistance = absoluteDifference;
                            closestMonster = currentMonster;
                            // True when the current pick is unobstructed.
                            noMonsterHasLineOfSight = !raycastHit;
                        }
                    }
                }
            }
        }
        return closestMonster;
    }

    public BossBody GetClosestBossBody (Vector3 projectileSpawnPoint, bool requireLineOfSight)
    {
        if (hero.cutsceneController != null)
        {
            return null;
        }
        Vector3 cameraSize = Camera.main.ScreenToWorldPoint(new Vector3(0, 0, 0));
        Vector3 maxSizeWorld = Camera.main.ScreenToWorldPoint(new Vector3(Screen.width, Screen.height, 0));
        int numCollide = Physics2D.OverlapAreaNonAlloc(new Vector2(cameraSize.x, cameraSize.y), new Vector2(maxSizeWorld.x, maxSizeWorld.y), bossBodyColliders, 1 << 30);
        float shortestDistance = 0;
        BossBody closestBody = null;
        bool noMonsterHasLineOfSight = false;
        for (int i = 0; i < numCollide; i++)
        {
            Collider2D otherCollider = bossBodyColliders[i];
            if (otherCollider)
            {
                BossBody currentBody = otherCollider.gameObject.GetComponent<BossBody>();
                if (currentBody != null)
                {
                    if (hero.transform.localScale.x >= 0f && currentBody.transform.position.x < hero.transform.position.x ||
                        hero.transform.localScale.x < 0f && currentBody.transform.position.x >= hero.transform.position.x)
                    {
                        continue;
                    }
                    RaycastHit2D raycastHit = Physics2D.Linecast(new Vector2(projectileSpawnPoint.x, projectileSpawnPoint.y),
                                                                new Vector2(currentBody.transform.position.x, currentBody.transform.position.y),
                                                                1);
        		    // Uses the same rules as the monster search above.
        		    if (!requireLineOfSight || !raycastHit)
                    {
                        float absoluteDifference = Mathf.Abs(hero.transform.position.y - currentBody.transform.position.y);
                        if (shortestDistance == 0 || absoluteDifference < shortestDistance || 
                            (!requireLineOfSight && !raycastHit && !noMonsterHasLineOfSight))
                        {
                            shortestDistance = absoluteDifference;
                            closestBody = currentBody;
                            noMonsterHasLineOfSight = !raycastHit;
                        }
                    }
                }
            }
        }
        // A hydra body is swapped for the BossBody on its boss's head, so the aim goes to the
        // head.
        if (closestBody != null)
        {
            HydraBody hydraBody = closestBody.GetComponent<HydraBody>();
            if (hydraBody != null)
            {
                Hydra closestHydra = hydraBody.boss.GetComponent<Hydra>();
                closestBody = closestHydra.head.GetComponent<BossBody>();
            }
        }
        return closestBody;
    }

    /// <summary>
    /// Reused buffers; any colliders past 40 in one query are not considered.
    /// </summary>
    public Collider2D[] bossBodyColliders = new Collider2D[40];
    
    public Collider2D[] monsterColliders = new Collider2D[40];

}
