/*
 * Deactivates this canvas text whenever the massive GUI object itself is inactive.
 */
using UnityEngine;

public class MassiveGuiRightPanelCanvasText : MonoBehaviour {

	public MassiveGui massiveGui;

	public void LateUpdate()
	{
		if( massiveGui.gameObject.activeSelf == false ){
			gameObject.SetActive( false );
		}
	}
}
