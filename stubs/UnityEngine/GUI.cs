// Stand-in for the UnityEngine legacy GUI elements (GUIText, GUITexture): they hold values; screen rects are estimated from position, inset and text size.
using System;
using System.Text.RegularExpressions;

namespace UnityEngine
{
	public enum TextAnchor { UpperLeft, UpperCenter, UpperRight, MiddleLeft, MiddleCenter, MiddleRight, LowerLeft, LowerCenter, LowerRight }
	public enum TextAlignment { Left }

	public class GUIElement : Behaviour
	{
		// screen position of the element's transform (viewport coordinates, as the engine places GUI elements)
		internal Vector2 ScreenPos => new Vector2(transform.position.x * Screen.width, transform.position.y * Screen.height);
	}

	public class GUITexture : GUIElement
	{
		public Texture texture;
		public Color color = new Color(0.5f, 0.5f, 0.5f, 0.5f);
		public Rect pixelInset;
		public Rect GetScreenRect(Camera camera = null)
		{
			Vector3 s = transform.lossyScale;
			float w = s.x * Screen.width, h = s.y * Screen.height;
			Vector2 p = ScreenPos;
			return new Rect(p.x - w / 2 + pixelInset.x, p.y - h / 2 + pixelInset.y, w + pixelInset.width, h + pixelInset.height);
		}
	}

	public class GUIText : GUIElement
	{
		public string text = "";
		public Color color = Color.white;
		public int fontSize;
		public Font font;
		public Material material;
		public Vector2 pixelOffset;
		public TextAnchor anchor;
		public TextAlignment alignment;
		public float lineSpacing = 1;

		// size estimate: half the font size per character, one font size per line
		public Rect GetScreenRect(Camera camera = null)
		{
			float size = fontSize > 0 ? fontSize : 16;
			string[] lines = Regex.Replace(text ?? "", "<[^>]*>", "").Split('\n');
			int longest = 0;
			foreach (string l in lines) longest = Math.Max(longest, l.Length);
			float w = longest * size * 0.5f, h = lines.Length * size * lineSpacing;
			Vector2 p = ScreenPos + pixelOffset;
			int a = (int)anchor;
			return new Rect(p.x - w * (a % 3) / 2, p.y - h * (2 - a / 3) / 2, w, h);
		}
	}
}
