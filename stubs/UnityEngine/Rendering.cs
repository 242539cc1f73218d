// Stand-in for the UnityEngine rendering API: renderers, sprites, textures, materials, cameras, particles; they hold values, Camera does orthographic maths.
using System.Collections.Generic;

namespace UnityEngine
{
	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
	}

	public class Font : Object { }

	public class Display
	{
		public static Display main = new Display();
		public static Display[] displays = { main };
		public int renderingWidth => Screen.width;
		public int renderingHeight => Screen.height;
	}

	public class Shader : Object { }

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public Shader shader;
		internal Renderer owner;
		public Material(Shader shader) { this.shader = shader; }
		public Material(Material source) { color = source.color; mainTexture = source.mainTexture; shader = source.shader; name = source.name; }
	}

	public class Sprite : Object
	{
		public Rect rect;
		public float pixelsPerUnit = 100;
		public Texture2D texture;
		public Bounds bounds => new Bounds(Vector3.zero, new Vector3(rect.width / pixelsPerUnit, rect.height / pixelsPerUnit, 0));
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public int sortingOrder;
		public string sortingLayerName = "Default";
		public Material sharedMaterial;
		public Material material
		{
			get { if (sharedMaterial != null && sharedMaterial.owner != this) sharedMaterial = new Material(sharedMaterial) { owner = this }; return sharedMaterial; }
			set => sharedMaterial = value;
		}
		public bool isVisible => enabled && gameObject.activeInHierarchy;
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

	public class ParticleSystemRenderer : Renderer { }

	public class Camera : Behaviour
	{
		public bool orthographic = true;
		public float orthographicSize = 5;
		public Color backgroundColor;
		public float depth;
		public int cullingMask = -1;
		public float aspect => (float)Screen.width / Screen.height;
		public int pixelWidth => Screen.width;
		public int pixelHeight => Screen.height;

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

		public Vector3 WorldToScreenPoint(Vector3 p)
		{
			Vector3 c = transform.position;
			return new Vector3((p.x - c.x) / (orthographicSize * aspect) * pixelWidth / 2 + pixelWidth / 2f, (p.y - c.y) / orthographicSize * pixelHeight / 2 + pixelHeight / 2f, p.z - c.z);
		}
		public Vector3 ScreenToWorldPoint(Vector3 s)
		{
			Vector3 c = transform.position;
			return new Vector3(c.x + (s.x - pixelWidth / 2f) / (pixelWidth / 2f) * orthographicSize * aspect, c.y + (s.y - pixelHeight / 2f) / (pixelHeight / 2f) * orthographicSize, c.z + s.z);
		}
	}

	public class ParticleSystem : Component
	{
		public bool enableEmission = true, playOnAwake = true, loop = true;
		public float emissionRate = 10, duration = 5, startLifetime = 5, startSize = 1, startSpeed = 5;
		public Color startColor = Color.white;
		public int particleCount;
		public bool isPlaying { get; private set; }
		public bool isPaused { get; private set; }
		public bool isStopped => !isPlaying && !isPaused;
		public void Play() { isPlaying = true; isPaused = false; }
		public void Stop() { isPlaying = false; isPaused = false; }
		public void Pause() { isPlaying = false; isPaused = true; }
		public void Clear() => particleCount = 0;
		public void Emit(int count) => particleCount += count;
	}
}
