// Stand-in for the UnityEngine UI API (RectTransform, Canvas, CanvasGroup, UnityEngine.UI Text/Image): they hold values.
namespace UnityEngine
{
	public class RectTransform : Transform
	{
		public Vector2 anchoredPosition, sizeDelta, anchorMin, anchorMax, pivot = new Vector2(0.5f, 0.5f);
		/// <summary>
		/// Unlike Unity, anchors and the parent are ignored here, so the size is sizeDelta alone.
		/// </summary>
		public Rect rect => new Rect(-pivot.x * sizeDelta.x, -pivot.y * sizeDelta.y, sizeDelta.x, sizeDelta.y);
	}

	public class CanvasGroup : Behaviour { }

	public class Canvas : Behaviour { }
}

namespace UnityEngine.UI
{
	public class Graphic : Behaviour
	{
		public Color color = Color.white;
		public Rect GetPixelAdjustedRect() => transform is RectTransform r ? r.rect : default;
	}

	public class MaskableGraphic : Graphic { }

	public class Text : MaskableGraphic
	{
		public string text = "";
		public float lineSpacing = 1;
	}

	public class Image : MaskableGraphic
	{
		public Sprite sprite;
	}
}
