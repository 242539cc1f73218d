// Stand-in for the UnityEngine rendering API: renderers, sprites, textures, materials, cameras, particles; they hold values, Camera does orthographic maths.
namespace UnityEngine
{
	/// <summary>
	/// These rendering types only hold values and draw nothing. ParticleSystem's Play only sets a
	/// flag, and its Emit and Clear do nothing. Camera always maps points as an orthographic camera
	/// that ignores its own rotation, whereas Unity's camera also handles perspective and rotation.
	/// </summary>
	public class Texture : Object { }

	public class Font : Object { }

	public class Material : Object { }

	public class Display
	{
		public static Display main = new Display();
		public static Display[] displays = { main };
		public int renderingWidth => Screen.width;
		public int renderingHeight => Screen.height;
	}

	public class Sprite : Object
	{
		public Rect rect;
		public float pixelsPerUnit = 100;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public bool isVisible => StandIn.visible.Contains(this);
		internal virtual Vector3 LocalSize => Vector3.zero;
		public Bounds bounds
		{
			get { Vector3 s = transform.lossyScale, l = LocalSize; return new Bounds(transform.position, new Vector3(System.Math.Abs(l.x * s.x), System.Math.Abs(l.y * s.y), 0)); }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Sprite sprite;
		public Color color = Color.white;
		internal override Vector3 LocalSize => sprite != null ? sprite.bounds.size : Vector3.zero;
	}

	public class Camera : Behaviour
	{
		public float orthographicSize = 5;

		public static Camera[] allCameras => System.Array.FindAll(FindObjectsOfType<Camera>(), c => c.enabled);
		public static Camera main
		{
			get
			{
				Camera[] all = allCameras;
				foreach (Camera c in all) if (c.CompareTag("MainCamera")) return c;
				return all.Length > 0 ? all[0] : null;
			}
		}

		// orthographic: orthographicSize world units from the centre to the top edge of the screen
		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			float u = Screen.height / 2f / orthographicSize;
			return new Vector3((p.x - c.x) * u + Screen.width / 2f, (p.y - c.y) * u + Screen.height / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			float u = Screen.height / 2f / orthographicSize;
			return new Vector3(c.x + (s.x - Screen.width / 2f) / u, c.y + (s.y - Screen.height / 2f) / u, c.z + s.z);
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true;
		public float emissionRate = 10;
		public bool isPlaying { get; private set; }
		public bool isStopped => !isPlaying;
		public void Play() => isPlaying = true;
		public void Stop() => isPlaying = false;
		public void Clear() { }
		public void Emit(int count) { }
	}
}
