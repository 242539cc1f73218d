// Stand-in for the UnityEngine engine API: Component, Behaviour, MonoBehaviour (Invoke, coroutines) and yield instructions.
using System;
using System.Collections;

namespace UnityEngine
{
	public class Component : Object
	{
		public GameObject gameObject { get; internal set; }
		public Transform transform => gameObject.transform;
		public string tag { get => gameObject.tag; set => gameObject.tag = value; }
		public override string name { get => gameObject.name; set => gameObject.name = value; }
		public bool CompareTag(string t) => gameObject.tag == t;
		internal virtual void Sync() { }
		internal virtual void Fresh() { }

		public T GetComponent<T>() => gameObject.GetComponent<T>();
		public Component GetComponent(Type type) => gameObject.GetComponent(type);
		public T[] GetComponents<T>() => gameObject.GetComponents<T>();
		public T GetComponentInChildren<T>() => gameObject.GetComponentInChildren<T>();
		public Component GetComponentInChildren(Type type) => gameObject.GetComponentInChildren(type);
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) => gameObject.GetComponentsInChildren<T>(includeInactive);
		public Component[] GetComponentsInChildren(Type type, bool includeInactive = false) => gameObject.GetComponentsInChildren(type, includeInactive);
		public void SendMessage(string methodName, object value = null, SendMessageOptions options = SendMessageOptions.RequireReceiver) => gameObject.SendMessage(methodName, value, options);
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

		public Coroutine StartCoroutine(IEnumerator routine)
		{
			Coroutine c = new Coroutine { e = routine, owner = this };
			StandIn.Step(c);
			if (!c.done) StandIn.routines.Add(c);
			return c;
		}
		public void StopCoroutine(Coroutine routine) => routine.done = true;
		public void StopAllCoroutines() { foreach (Coroutine c in StandIn.routines) if (c.owner == this) c.done = true; }
	}

	public class YieldInstruction { }
	public sealed class Coroutine : YieldInstruction
	{
		internal IEnumerator e;
		internal MonoBehaviour owner;
		internal Coroutine child;
		internal int phase, frame, step;
		internal float until;
		internal bool done;
	}
	public sealed class WaitForSeconds : YieldInstruction { internal float s; public WaitForSeconds(float seconds) { s = seconds; } }
	public sealed class WaitForEndOfFrame : YieldInstruction { }
	public sealed class WaitForFixedUpdate : YieldInstruction { }
}
