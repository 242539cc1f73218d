using UnityEngine;

// Menu data kept on an item's own object: its icon, name and type.
public class MassiveGuiPanelItemVars : MonoBehaviour
{
	public Texture iconTexture;
	public string itemName;
	public string itemType;
}
