/*
 * Each frame counts how many of the hero's collider corner points sit inside a Block-tagged
 * collider other than a LockedBlock clone. With four or more embedded, the hero is moved back to
 * the last position where fewer were; otherwise that position is recorded.
 */
using UnityEngine;

public class HeroColliderChecker : MonoBehaviour {
	
	public Hero hero;
	public Vector3 lastGoodPosition;
	
	private Collider2D[] collidersHit = new Collider2D[40];
	
	public void Update () {
		int cornersInBlocksCount = 0;
		for (int colliderCornerPointIndex = 0; colliderCornerPointIndex < hero.colliderCornerPoints.Count; colliderCornerPointIndex++) {
			GameObject newGameObject = hero.colliderCornerPoints[colliderCornerPointIndex];
			
			// Layer mask 1 tests only layer 0; the 40-entry buffer is reused every frame, and hits
			// beyond 40 are not returned.
			int hits = Physics2D.OverlapPointNonAlloc(newGameObject.transform.position, collidersHit, 1);
			
			for (int collidersHitIndex = 0; collidersHitIndex < hits; collidersHitIndex++) {
				Collider2D colliderHit = collidersHit[collidersHitIndex];
				
				if (colliderHit != null && colliderHit.gameObject != null && colliderHit.gameObject.CompareTag("Block") && colliderHit.gameObject.name != "LockedBlock(Clone)") {
					cornersInBlocksCount++;
					
					// The break counts a corner once even when it overlaps several blocks.
					break;
				}
			}
		}
		
		bool heroIsStuck = false;
		if (cornersInBlocksCount >= 4) {
			heroIsStuck = true;
		}
		else {
			heroIsStuck = false;
		}
		
		if (heroIsStuck) {
			hero.transform.position = lastGoodPosition;
		}
		else {
			lastGoodPosition = hero.transform.position;
		}
	}
}
