// Stand-in for the UnityEngine engine API: Object (naming, null after Destroy, Instantiate, Destroy, finding).
using System;
using System.Collections.Generic;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
	/// <summary>
	/// Unlike Unity, FindObjectOfType and FindObjectsOfType here search only components, so they
	/// never return an object that is not a Component.
	/// </summary>
	public class Object
	{
		internal bool destroyed;
		string _name = "";
		public virtual string name { get => _name; set => _name = value; }

		static bool Dead(Object o) => o is null || o.destroyed;
		public static bool operator ==(Object a, Object b) => Dead(a) ? Dead(b) : ReferenceEquals(a, b);
		public static bool operator !=(Object a, Object b) => !(a == b);
		public static implicit operator bool(Object o) => !Dead(o);
		public override bool Equals(object o) => o is Object b ? this == b : o == null && destroyed;
		public override int GetHashCode() => RuntimeHelpers.GetHashCode(this);
		public override string ToString() => name + " (" + GetType().FullName + ")";
		internal Object Copy() => (Object)MemberwiseClone();

		public static T Instantiate<T>(T original) where T : Object => (T)StandIn.Clone(original, null, null);
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object => (T)StandIn.Clone(original, position, rotation);

		public static void Destroy(Object obj, float t = 0) { if (!Dead(obj)) StandIn.destroyQueue.Add((obj, t > 0 ? Time.time + t : float.NegativeInfinity)); }
		public static void DontDestroyOnLoad(Object target)
		{
			GameObject g = target as GameObject ?? (target as Component)?.gameObject;
			if (g != null && g.transform.parent == null) g.keep = true; // the engine keeps root objects only
		}

		public static T FindObjectOfType<T>() where T : Object { T[] all = FindObjectsOfType<T>(); return all.Length > 0 ? all[0] : null; }
		public static T[] FindObjectsOfType<T>() where T : Object
		{
			List<T> l = new List<T>();
			foreach (Component c in StandIn.comps)
				if (c is T t && !c.destroyed && c.gameObject.activeInHierarchy) l.Add(t);
			return l.ToArray();
		}
	}
}
