using UnityEngine;

// The path of breadcrumb names above the menu title; MassiveGuiCategory.SetAsCurrentCategory fills it.
public class MassiveGuiBreadcrumbTrail : MonoBehaviour
{
	public GUIText text;
	public GUIText textShadow;

	public void SetTrail(MassiveGuiCategory category)
	{
		string trail = category.breadcrumbName;
		for (MassiveGuiCategory c = category.parentCategory; c != null; c = c.parentCategory) {
			trail = c.breadcrumbName + "  »  " + trail;
		}
		text.text = trail;
		textShadow.text = trail;
	}
}
