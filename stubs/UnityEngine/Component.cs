// Stand-in for the UnityEngine engine API: Component, Behaviour, MonoBehaviour (Invoke).
using System;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		/// <summary>
		/// A tag not defined in the project just compares unequal here, while Unity treats a
		/// comparison against such a tag as an error.
		/// </summary>
		public bool CompareTag(string t) => gameObject.tag == t;
		internal virtual void Sync() { }
		internal virtual void Fresh() { }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
		public void BroadcastMessage(string methodName, object parameter = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.BroadcastMessage(methodName, parameter, options);
	}

	public class Behaviour : Component
	{
		bool _enabled = true;
		public bool enabled { get => _enabled; set { if (_enabled == value) return; _enabled = value; Sync(); } }
	}

	public class MonoBehaviour : Behaviour
	{
		internal bool awoken, on, started;
		internal override void Sync() => StandIn.Sync(this);
		internal override void Fresh() => awoken = on = started = false;

		public void Invoke(string methodName, float time) => InvokeRepeating(methodName, time, 0);
		public void InvokeRepeating(string methodName, float time, float repeatRate) => StandIn.invokes.Add(new StandIn.Inv { b = this, m = methodName, at = Time.time + time, rate = repeatRate });
		public void CancelInvoke() => StandIn.invokes.RemoveAll(i => i.b == this && (i.dead = true));
		public void CancelInvoke(string methodName) => StandIn.invokes.RemoveAll(i => i.b == this && i.m == methodName && (i.dead = true));
		public bool IsInvoking(string methodName) => StandIn.invokes.Exists(i => i.b == this && i.m == methodName);
	}
}
