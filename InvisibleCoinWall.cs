/*
 * Pushes coins back toward the room on every physics step they touch this trigger.
 */
using UnityEngine;

public class InvisibleCoinWall : MonoBehaviour {
	public string sideOfRoom; //right or left
	
	public void OnTriggerEnter2D(Collider2D coll) {
		PushCoin(coll);
	}
	
	public void OnTriggerStay2D(Collider2D coll) {
		PushCoin(coll);
	}
	
	public void PushCoin(Collider2D coll) {
		Rigidbody2D other = null;
		// A collider with CoinTriggerHandler is a child, so the rigidbody is on its parent.
		// "right" pushes by (-4, 1); any other value pushes by (4, 1).
		if (coll.gameObject.GetComponent<CoinTriggerHandler>()) {
			other = coll.transform.parent.GetComponent<Rigidbody2D>();
		} else {
			other = coll.transform.GetComponent<Rigidbody2D>();
		}
		
		if (other != null) {
			if (sideOfRoom == "right") {
				other.AddForce(new Vector2(-4, 1), ForceMode2D.Force);
			} else {
				other.AddForce(new Vector2(4, 1), ForceMode2D.Force);
			}
		}
	}
}
