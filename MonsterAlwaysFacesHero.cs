using UnityEngine;

/// <summary>
/// Keeps a monster turned toward its hero by driving ObjectIsFlipping.
/// </summary>
public class MonsterAlwaysFacesHero : MonoBehaviour {

	public Monster monster; // assigned from Monster prefab
	public Zaerie zaerie; // i break the rules!

	// Update is called once per frame to keep the monster turned towards the hero
	public void Update () {
		// Zaerie doesn't track a stealthed hero
		if(this.zaerie != null && monster.hero.isStealthed) {
			return;
		}

		// Stunned monsters keep their current facing.
		if(this.monster.monsterIsStunned.isStunned){
			return;
		}
		if(this.monster.hero != null && this.monster.spriteRenderer.isVisible && !this.monster.isFlinching){
			ObjectIsFlipping objectIsFlipping = this.GetComponent<ObjectIsFlipping>();
			// face always towards hero
			if(this.monster.hero.transform.position.x >= this.transform.position.x) {
				// Starts a flip only if one toward the same side is not already running, so facing
				// is not restarted every frame.
				if(!(objectIsFlipping.enabled&&objectIsFlipping.flippingToPositive)){
					objectIsFlipping.FlipToPositive();
				}
			}else{
				if(!(objectIsFlipping.enabled&&!objectIsFlipping.flippingToPositive)){
					objectIsFlipping.FlipToNegative();
				}
			}
		}
	}
}
