/*
 * Turns the attached 2D collider on while the renderer is visible to any camera and off otherwise,
 * rechecking whenever visibility changes.
 */
using UnityEngine;

public class RendererTriggerToggler : MonoBehaviour {

	public Renderer thisRenderer;
	public Collider2D thisCollider2D;

	private void ToggleAsRequired ()
	{
		// rendering optimization
		if (thisRenderer && thisRenderer.isVisible)
		{
			if (!thisCollider2D.enabled)
			{
				thisCollider2D.enabled = true;
			}
		}else if (thisCollider2D && thisCollider2D.enabled)
		{
			thisCollider2D.enabled = false;	
		}
	}
	
	private void OnBecameVisible ()
	{
		ToggleAsRequired();		
	}
	
	private void OnBecameInvisible ()
	{
		ToggleAsRequired();
	}
}
