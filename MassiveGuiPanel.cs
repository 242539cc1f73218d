using UnityEngine;

// Base of the menu's two panels: the background and the borders and shadows MassiveGui lays out around it.
[System.Serializable]
public class MassiveGuiPanel : MonoBehaviour
{
	public MassiveGui massiveGui;
	public GUITexture background;
	public GUITexture borderTop;
	public GUITexture borderRight;
	public GUITexture borderBottom;
	public GUITexture borderLeft;
	public GUITexture shadowTop;
	public GUITexture shadowRight;
	public GUITexture shadowBottom;
	public GUITexture shadowLeft;
}
