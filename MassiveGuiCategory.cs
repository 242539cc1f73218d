/*
 * Runs one page of MassiveGui. SetAsCurrentCategory hides the previously current page, shows this
 * one, fills the shared title, icon and breadcrumb, and then selects an item. SetSelectedItem
 * stores the selection, marks news entries read, and refreshes the actions text only while this
 * page is current. The removal methods destroy item objects, drop them from the list and move the
 * selection when the selected item goes.
 */
using System.Collections.Generic;
using System.Text.RegularExpressions;
using UnityEngine;

// One page of the menu: its title, breadcrumb name, items and selected item.
public class MassiveGuiCategory : MonoBehaviour
{
	public MassiveGui massiveGui;
	public string categoryName;
	public string breadcrumbName;
	public MassiveGuiCategory parentCategory;
	public Merchant merchant;
	public Texture iconTexture;
	public float titleTextXOffset;
	public float titleIconXOffset;
	public List<MassiveGuiPanelItem> items = new List<MassiveGuiPanelItem>();
	public MassiveGuiPanelItem selectedItem;

	public void SetAsCurrentCategory()
	{
		// Skipped when this page is already current, so the page is never switched off before
		// being shown again.
		if (massiveGui.currentCategory != this) {
			massiveGui.currentCategory.gameObject.SetActive(false);
			massiveGui.currentCategory = this;
		}
		gameObject.SetActive(true);
		massiveGui.titleText.text = categoryName;
		massiveGui.titleTextShadow.text = categoryName;
		massiveGui.titleIcon.texture = iconTexture;
		massiveGui.titleIcon.gameObject.SetActive(iconTexture != null);
		massiveGui.breadcrumbTrail.SetTrail(this);
		// The first item is picked only when nothing is selected yet; an empty page selects null.
		SetSelectedItem(selectedItem == null && items.Count > 0 ? items[0] : selectedItem);
	}

	public void SetSelectedItem(MassiveGuiPanelItem item)
	{
		selectedItem = item;
		// Selecting a news entry marks it read.
		if (item != null && item.newsUpdateId != null && !PlayerPrefs.HasKey("NewsUpdate_" + item.newsUpdateId)) {
			PlayerPrefs.SetInt("NewsUpdate_" + item.newsUpdateId, 1);
			item.SetText(item.textOrig, "#ffffff");
			massiveGui.UpdateUnreadNewsCount();
		}
		if (massiveGui.currentCategory == this) {
			massiveGui.UpdateActionsText();
			// The shadow gets the same actions text with its colour tags stripped, so it renders
			// in one shadow colour.
			massiveGui.actionsShadow.text = Regex.Replace(massiveGui.actions.text, "</?color[^>]*>", string.Empty);
		}
	}

	public MassiveGuiCategory GetRootCategory()
	{
		MassiveGuiCategory root = this;
		while (root.parentCategory != null) {
			root = root.parentCategory;
		}
		return root;
	}

	public void DestroyPanelItems()
	{
		foreach (MassiveGuiPanelItem item in items) {
			Destroy(item.gameObject);
		}
		items.Clear();
		SetSelectedItem(null);
	}

	public void DestroySelectedItem()
	{
		RemoveItem(selectedItem);
	}

	public void DestroyPanelItemBelongingToGameObject(GameObject go)
	{
		RemoveItem(items.Find(i => i.correspondingGameObject == go));
	}

	// The item below the removed one (or the new last item) takes the selection.
	void RemoveItem(MassiveGuiPanelItem item)
	{
		int index = items.IndexOf(item);
		if (index < 0) {
			return;
		}
		items.RemoveAt(index);
		Destroy(item.gameObject);
		if (item == selectedItem) {
			// Example: removing the selected item at index 2 of 3 leaves 2 items, so Min(2, 1)
			// selects the new last item.
			SetSelectedItem(items.Count > 0 ? items[Mathf.Min(index, items.Count - 1)] : null);
		}
	}
}
