using UnityEngine;

// The highlight drawn over the selected item of the left panel.
public class MassiveGuiPanelItemSelector : MonoBehaviour
{
	public MassiveGuiPanelLeft panel;
	public GUITexture texture;

	public void UpdatePosition()
	{
		MassiveGuiPanelItem item = panel.massiveGui.currentCategory.selectedItem;
		bool show = item != null && item.gameObject.activeInHierarchy;
		if (show) {
			texture.pixelInset = item.background.pixelInset;
		}
		if (texture.gameObject.activeSelf != show) {
			texture.gameObject.SetActive(show);
		}
	}
}
