// Stand-in for the UnityEngine engine API: GameObject (components, tag, layer, activation, finding, messages).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public sealed class GameObject : Object
	{
		internal readonly List<Component> components = new List<Component>();
		internal bool live, keep;
		bool _active = true;
		public Transform transform;
		public string tag = "Untagged";
		public int layer;

		public GameObject() : this("New Game Object") { }
		public GameObject(string name, params Type[] components)
		{
			this.name = name;
			live = StandIn.building == 0;
			if (live) StandIn.objects.Add(this);
			transform = (Transform)AddComponent(typeof(Transform));
			foreach (Type t in components) AddComponent(t);
		}

		public GameObject gameObject => this;
		public bool activeSelf => _active;
		public bool activeInHierarchy => _active && (transform.parent == null || transform.parent.gameObject.activeInHierarchy);
		public void SetActive(bool value)
		{
			if (_active == value) return;
			_active = value;
			StandIn.Sync(this);
		}
		public bool CompareTag(string t) => tag == t;

		public T AddComponent<T>() where T : Component => (T)AddComponent(typeof(T));
		public Component AddComponent(Type type)
		{
			Component c = (Component)Activator.CreateInstance(type, true);
			c.gameObject = this;
			if (c is Transform t && transform != null)
			{
				transform.MoveTo(t);
				components[0] = transform = t;
			}
			else components.Add(c);
			if (live) StandIn.Add(c);
			c.Sync();
			return c;
		}

		public T GetComponent<T>() => (T)(object)GetComponent(typeof(T));
		public Component GetComponent(Type type)
		{
			foreach (Component c in components) if (type.IsInstanceOfType(c) && !c.destroyed) return c;
			return null;
		}
		public T GetComponentInChildren<T>() => (T)(object)GetComponentInChildren(typeof(T));
		public Component GetComponentInChildren(Type type)
		{
			if (!activeInHierarchy) return null;
			Component c = GetComponent(type);
			if (c != null) return c;
			foreach (Transform ch in transform.children) if ((c = ch.gameObject.GetComponentInChildren(type)) != null) return c;
			return null;
		}
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => Collect<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false)
		{
			List<Component> l = new List<Component>();
			foreach (Component c in Collect<Component>(includeInactive)) if (type.IsInstanceOfType(c)) l.Add(c);
			return l.ToArray();
		}
		T[] Collect<T>(bool inactive)
		{
			List<T> l = new List<T>();
			Collect(l, inactive);
			return l.ToArray();
		}
		void Collect<T>(List<T> l, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return;
			foreach (Component c in components) if (c is T t && !c.destroyed) l.Add(t);
			foreach (Transform ch in transform.children) ch.gameObject.Collect(l, inactive);
		}

		public static GameObject Find(string name)
		{
			bool rooted = name.StartsWith("/");
			string[] path = name.TrimStart('/').Split('/');
			foreach (GameObject g in StandIn.objects)
			{
				if (g.destroyed || g.name != path[0] || (rooted && g.transform.parent != null)) continue;
				Transform t = g.transform;
				for (int i = 1; i < path.Length && t != null; i++) t = t.Find(path[i]);
				if (t != null && t.gameObject.activeInHierarchy) return t.gameObject;
			}
			return null;
		}
		/// <summary>
		/// A tag that is not defined gives null in this stub, unlike Unity, which throws for an
		/// undefined tag.
		/// </summary>
		public static GameObject FindWithTag(string tag)
		{
			foreach (GameObject g in StandIn.objects) if (!g.destroyed && g.tag == tag && g.activeInHierarchy) return g;
			return null;
		}
		public static GameObject FindGameObjectWithTag(string tag) => FindWithTag(tag);
		/// <summary>
		/// An undefined tag gives an empty array here, while Unity throws for it, as it does in
		/// FindWithTag.
		/// </summary>
		public static GameObject[] FindGameObjectsWithTag(string tag) => StandIn.objects.FindAll(g => !g.destroyed && g.tag == tag && g.activeInHierarchy).ToArray();

		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!StandIn.Send(this, methodName, value) && options == SendMessageOptions.RequireReceiver)
				Debug.LogError("SendMessage " + methodName + " has no receiver!");
		}
		public void SendMessage(string methodName, SendMessageOptions options) => SendMessage(methodName, null, options);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			bool got = false;
			foreach (Transform t in transform.GetComponentsInChildren<Transform>()) got |= StandIn.Send(t.gameObject, methodName, parameter);
			if (!got && options == SendMessageOptions.RequireReceiver) Debug.LogError("BroadcastMessage " + methodName + " has no receiver!");
		}
	}
}
