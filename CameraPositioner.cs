/*
 * Pins the camera's follow target to a fixed anchor while a hero is inside this trigger, and hands
 * it back to the hero on exit.
 */
using UnityEngine;

public class CameraPositioner : MonoBehaviour
{
	public BoxCollider2D	box;
	public GameObject		target;
	
	public void OnTriggerEnter2D ( Collider2D coll )
	{
		// The entering collider is expected to carry a Hero component.
		Hero hero = coll.gameObject.GetComponent<Hero>();
		
		// The anchor keeps its own x and z and takes the hero's height, so the camera holds one
		// column at the hero's level.
		Vector3 newPosition 	= target.transform.position;
		newPosition.y			= hero.transform.position.y;
		target.transform.position		= newPosition;
		
		hero.ui.cameraContainer.target.transform.parent			= target.transform;
		hero.ui.cameraContainer.target.transform.localPosition	= Vector3.zero;
	}
	
	public void OnTriggerExit2D( Collider2D coll )
	{
		Hero hero = coll.gameObject.GetComponent<Hero>();
		hero.ui.cameraContainer.target.transform.parent			= hero.transform;
		hero.ui.cameraContainer.target.transform.localPosition	= Vector3.zero;
	}
}
