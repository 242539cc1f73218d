// Stand-in for the UnityEngine engine API: Transform (hierarchy and local/world position, rotation, scale).
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
	/// <summary>
	/// World position and rotation are recomputed through the parent chain on every read.
	/// InverseTransformPoint is internal here, whereas Unity's is public, so only code in this
	/// assembly can call it.
	/// </summary>
	public class Transform : Component, IEnumerable
	{
		internal Transform _parent;
		internal List<Transform> children = new List<Transform>();
		Vector3 lp, ls = new Vector3(1, 1, 1);
		Quaternion lr = Quaternion.identity;

		public Vector3 localPosition { get => lp; set => lp = value; }
		public Quaternion localRotation { get => lr; set => lr = value; }
		public Vector3 localScale { get => ls; set => ls = value; }
		public Vector3 localEulerAngles { get => lr.eulerAngles; set => lr = Quaternion.Euler(value); }
		public Vector3 position { get => _parent == null ? lp : _parent.TransformPoint(lp); set => lp = _parent == null ? value : _parent.InverseTransformPoint(value); }
		public Quaternion rotation { get => _parent == null ? lr : _parent.rotation * lr; set => lr = _parent == null ? value : Quaternion.Inverse(_parent.rotation) * value; }
		public Vector3 eulerAngles { get => rotation.eulerAngles; set => rotation = Quaternion.Euler(value); }
		public Vector3 lossyScale => _parent == null ? ls : Mul(_parent.lossyScale, ls);
		public Vector3 forward { get => rotation * new Vector3(0, 0, 1); set => rotation = LookRotation(value); }

		public Vector3 TransformPoint(Vector3 p) { Vector3 v = lp + lr * Mul(ls, p); return _parent == null ? v : _parent.TransformPoint(v); }
		public Vector3 TransformPoint(float x, float y, float z) => TransformPoint(new Vector3(x, y, z));
		internal Vector3 InverseTransformPoint(Vector3 p)
		{
			Vector3 v = Quaternion.Inverse(lr) * ((_parent == null ? p : _parent.InverseTransformPoint(p)) - lp);
			return Div(v, ls);
		}
		static Vector3 Mul(Vector3 a, Vector3 b) => new Vector3(a.x * b.x, a.y * b.y, a.z * b.z);
		static Vector3 Cross(Vector3 a, Vector3 b) => new Vector3(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x);
		static Vector3 Div(Vector3 a, Vector3 b) => new Vector3(b.x == 0 ? 0 : a.x / b.x, b.y == 0 ? 0 : a.y / b.y, b.z == 0 ? 0 : a.z / b.z);

		public void Rotate(Vector3 eulers) => lr = lr * Quaternion.Euler(eulers);
		public void Rotate(float x, float y, float z) => Rotate(new Vector3(x, y, z));
		public void LookAt(Transform target) => LookAt(target.position);
		public void LookAt(Vector3 worldPosition)
		{
			Vector3 d = worldPosition - position;
			if (d.sqrMagnitude > 1e-12f) rotation = LookRotation(d);
		}
		static Quaternion LookRotation(Vector3 f)
		{
			f = f.normalized;
			Vector3 r = Cross(new Vector3(0, 1, 0), f);
			r = r.sqrMagnitude < 1e-12f ? new Vector3(1, 0, 0) : r.normalized;
			Vector3 u = Cross(f, r);
			float t = r.x + u.y + f.z, s;
			if (t > 0) { s = (float)Math.Sqrt(t + 1) * 2; return new Quaternion((u.z - f.y) / s, (f.x - r.z) / s, (r.y - u.x) / s, s / 4); }
			if (r.x > u.y && r.x > f.z) { s = (float)Math.Sqrt(1 + r.x - u.y - f.z) * 2; return new Quaternion(s / 4, (u.x + r.y) / s, (f.x + r.z) / s, (u.z - f.y) / s); }
			if (u.y > f.z) { s = (float)Math.Sqrt(1 + u.y - r.x - f.z) * 2; return new Quaternion((u.x + r.y) / s, s / 4, (f.y + u.z) / s, (f.x - r.z) / s); }
			s = (float)Math.Sqrt(1 + f.z - r.x - u.y) * 2;
			return new Quaternion((f.x + r.z) / s, (f.y + u.z) / s, s / 4, (r.y - u.x) / s);
		}

		public Transform parent { get => _parent; set => SetParent(value); }
		public Transform root => _parent == null ? this : _parent.root;
		public void SetParent(Transform p, bool worldPositionStays = true)
		{
			Vector3 wp = position, ws = lossyScale;
			Quaternion wr = rotation;
			_parent?.children.Remove(this);
			_parent = p;
			p?.children.Add(this);
			if (worldPositionStays) { position = wp; rotation = wr; ls = p == null ? ws : Div(ws, p.lossyScale); }
			StandIn.Sync(gameObject);
		}
		internal void MoveTo(Transform t)
		{
			t.lp = lp; t.lr = lr; t.ls = ls; t._parent = _parent; t.children = children;
			if (_parent != null) _parent.children[_parent.children.IndexOf(this)] = t;
			foreach (Transform c in children) c._parent = t;
			destroyed = true;
		}

		public Transform Find(string n)
		{
			Transform t = this;
			foreach (string part in n.Split('/'))
				if ((t = t.children.Find(c => c.name == part)) == null) return null;
			return t;
		}
		public IEnumerator GetEnumerator() => children.ToArray().GetEnumerator();
	}
}
