// Stand-in for the UnityEngine engine loop: how a host drives the stand-in (frames, scenes, prefabs, input). Not part of the engine API.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class StandIn
	{
		internal sealed class Inv { public MonoBehaviour b; public string m; public float at, rate; public bool dead; }

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Component> comps = new List<Component>();
		internal static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		internal static readonly List<(Object obj, float at)> destroyQueue = new List<(Object, float)>();
		internal static readonly List<Inv> invokes = new List<Inv>();
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		static readonly Dictionary<string, Func<GameObject>> prefabs = new Dictionary<string, Func<GameObject>>();
		static readonly Dictionary<string, GameObject> assets = new Dictionary<string, GameObject>();
		static readonly Dictionary<string, string> texts = new Dictionary<string, string>();
		internal static int building, suspended;
		internal static string pendingLevel;
		static bool quitSent;

		public static bool QuitRequested;
		public static readonly List<Exception> Exceptions = new List<Exception>();

		public static void RegisterScene(string name, Action builder) => scenes[name] = builder;
		public static void RegisterPrefab(string resourcesPath, Func<GameObject> builder) => prefabs[resourcesPath] = builder;
		public static void RegisterText(string resourcesPath, string text) => texts[resourcesPath] = text;
		public static void SetKey(KeyCode key, bool down) => Input.Set(key, down);
		public static void SetTouches(params Touch[] touches) => Input.touches = touches;

		public static void Reset()
		{
			foreach (GameObject g in objects) g.destroyed = true;
			foreach (Component c in comps) c.destroyed = true;
			foreach (GameObject g in assets.Values) if (g != null) g.destroyed = true;
			visible.Clear();
			objects.Clear(); comps.Clear(); behaviours.Clear(); destroyQueue.Clear(); invokes.Clear(); assets.Clear();
			Exceptions.Clear();
			pendingLevel = null; QuitRequested = quitSent = false; building = suspended = 0;
			Time.Reset();
			Input.Reset();
			Application.data = null; PlayerPrefs.prefs = null; // a fresh start reads GAME_DATA_DIR and the prefs file again
		}

		public static void RunFrames(float seconds, float dt = 1 / 60f)
		{
			for (int n = (int)Math.Round(seconds / dt); n > 0; n--) RunFrame(dt);
		}

		public static void RunFrame(float dt = 1 / 60f)
		{
			Time.Begin(dt);
			Input.Begin();
			InControl.InputManager.Update();
			Starts();
			while (Time.fixedTime + Time.fixedDeltaTime <= Time.time + 1e-5f)
			{
				Time.fixedTime += Time.fixedDeltaTime;
				Time.inFixed = true;
				Pass(m => m.FixedUpdate);
				Physics2D.Simulate(Time.fixedDeltaTime);
				Time.inFixed = false;
			}
			Starts();
			Pass(m => m.Update);
			Invokes();
			Pass(m => m.LateUpdate);
			Visibility();
			EndOfFrame();
		}

		// the renderers drawn in the last frame (isVisible); OnBecameVisible/OnBecameInvisible when that changes on an active object
		internal static readonly HashSet<Renderer> visible = new HashSet<Renderer>();
		static void Visibility()
		{
			foreach (Component c in comps.ToArray())
			{
				if (!(c is Renderer r) || r.destroyed) continue;
				// A renderer counts as drawn whenever it is enabled on an active object, with no
				// camera or bounds check; Unity sends OnBecameVisible only when some camera
				// actually renders it.
				bool drawn = r.enabled && r.gameObject.activeInHierarchy;
				if (drawn == visible.Contains(r)) continue;
				if (drawn) visible.Add(r); else visible.Remove(r);
				if (r.gameObject.activeInHierarchy) r.gameObject.SendMessage(drawn ? "OnBecameVisible" : "OnBecameInvisible", SendMessageOptions.DontRequireReceiver);
			}
			visible.RemoveWhere(r => r.destroyed);
		}

		static void Pass(Func<Messages, MethodInfo> pick)
		{
			foreach (MonoBehaviour b in behaviours.ToArray()) if (b.on && b.started) Call(b, pick(Msgs(b)));
		}
		static void Starts()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.on && !b.started && !b.destroyed) { b.started = true; Call(b, Msgs(b).Start); }
		}

		static void EndOfFrame()
		{
			for (bool more = true; more;)
			{
				var due = destroyQueue.FindAll(d => d.at <= Time.time);
				destroyQueue.RemoveAll(d => d.at <= Time.time);
				foreach (var d in due) Kill(d.obj);
				more = due.Count > 0;
			}
			if (QuitRequested && !quitSent)
			{
				quitSent = true;
				foreach (MonoBehaviour b in behaviours.ToArray()) if (!b.destroyed) Call(b, Method(b.GetType(), "OnApplicationQuit"));
			}
			if (pendingLevel != null)
			{
				string n = pendingLevel;
				pendingLevel = null;
				Load(n);
			}
			objects.RemoveAll(g => g.destroyed);
			comps.RemoveAll(c => c.destroyed);
			behaviours.RemoveAll(b => b.destroyed);
		}

		static void Load(string n)
		{
			if (!scenes.TryGetValue(n, out Action build)) { Debug.LogError("Scene '" + n + "' couldn't be loaded"); return; }
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null && !g.keep) Kill(g);
			Time.levelStart = Time.time;
			suspended++;
			try { build(); }
			catch (Exception e) { Log(e); }
			finally { suspended--; }
			foreach (GameObject g in objects.ToArray()) if (!g.destroyed && g.transform.parent == null) Sync(g);
		}

		internal static GameObject Asset(string path)
		{
			if (assets.TryGetValue(path, out GameObject a) && a != null) return a;
			if (!prefabs.TryGetValue(path, out Func<GameObject> f)) return null;
			building++;
			try { return assets[path] = f(); }
			finally { building--; }
		}

		/// <summary>
		/// Each load builds a new TextAsset, so two loads of one path give different objects; Unity
		/// returns the same loaded asset.
		/// </summary>
		internal static TextAsset Text(string path) => texts.TryGetValue(path, out string t) ? new TextAsset { name = path, text = t } : null;

		// ---- lifecycle ----
		internal static void Add(Component c)
		{
			comps.Add(c);
			if (c is MonoBehaviour b) behaviours.Add(b);
		}

		internal static void Sync(GameObject g)
		{
			if (!g.live || suspended > 0) return;
			foreach (Component c in g.components.ToArray()) c.Sync();
			foreach (Transform t in g.transform.children.ToArray()) Sync(t.gameObject);
		}

		internal static void Sync(MonoBehaviour b)
		{
			if (b.destroyed || !b.gameObject.live || suspended > 0) return;
			bool act = b.gameObject.activeInHierarchy;
			if (act && !b.awoken)
			{
				b.awoken = true;
				Call(b, Msgs(b).Awake);
				if (b.destroyed) return;
				act = b.gameObject.activeInHierarchy;
			}
			bool want = act && b.enabled;
			if (want != b.on) { b.on = want; Call(b, want ? Msgs(b).OnEnable : Msgs(b).OnDisable); }
		}

		internal static void Kill(Object o)
		{
			if (o.destroyed) return;
			if (o is GameObject g)
			{
				foreach (Component c in g.components.ToArray()) if (c is MonoBehaviour b && b.on && g.live) { b.on = false; Call(b, Msgs(b).OnDisable); }
				foreach (Transform t in g.transform.children.ToArray()) Kill(t.gameObject);
				foreach (Component c in g.components.ToArray()) End(c);
				g.destroyed = true;
				g.transform._parent?.children.Remove(g.transform);
			}
			else if (o is Component c)
			{
				// Destroying a Transform is silently ignored here; Unity also refuses it, but logs
				// an error.
				if (c is Transform) return;
				End(c);
				c.gameObject.components.Remove(c);
			}
			else o.destroyed = true;
		}
		static void End(Component c)
		{
			if (c is MonoBehaviour b && b.gameObject.live)
			{
				if (b.on) { b.on = false; Call(b, Msgs(b).OnDisable); }
				if (b.awoken) Call(b, Msgs(b).OnDestroy);
			}
			c.destroyed = true;
		}

		// ---- messages ----
		internal sealed class Messages { public MethodInfo Awake, OnEnable, OnDisable, Start, Update, LateUpdate, FixedUpdate, OnDestroy; }
		static readonly Dictionary<Type, Messages> messages = new Dictionary<Type, Messages>();
		static readonly Dictionary<(Type, string), MethodInfo[]> methods = new Dictionary<(Type, string), MethodInfo[]>();

		static Messages Msgs(MonoBehaviour b)
		{
			Type t = b.GetType();
			if (!messages.TryGetValue(t, out Messages m))
				messages[t] = m = new Messages
				{
					Awake = Method(t, "Awake"), OnEnable = Method(t, "OnEnable"), OnDisable = Method(t, "OnDisable"), Start = Method(t, "Start"),
					Update = Method(t, "Update"), LateUpdate = Method(t, "LateUpdate"), FixedUpdate = Method(t, "FixedUpdate"), OnDestroy = Method(t, "OnDestroy")
				};
			return m;
		}

		// methods of that name taking 0 or 1 arguments, most derived first
		static MethodInfo[] Methods(Type t, string name)
		{
			if (methods.TryGetValue((t, name), out MethodInfo[] r)) return r;
			List<MethodInfo> l = new List<MethodInfo>();
			for (Type k = t; k != null && k != typeof(MonoBehaviour); k = k.BaseType)
				foreach (MethodInfo m in k.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition && !l.Exists(x => x.GetBaseDefinition() == m.GetBaseDefinition() && SameParams(x, m))) l.Add(m);
			return methods[(t, name)] = l.ToArray();
		}
		static bool SameParams(MethodInfo a, MethodInfo b) => a.GetParameters().Select(p => p.ParameterType).SequenceEqual(b.GetParameters().Select(p => p.ParameterType));
		internal static MethodInfo Method(Type t, string name) => Array.Find(Methods(t, name), m => m.GetParameters().Length == 0);

		internal static void Call(MonoBehaviour b, MethodInfo m, object arg = null, bool withArg = false)
		{
			if (m == null) return;
			try
			{
				m.Invoke(b, withArg ? new[] { arg } : null);
			}
			catch (TargetInvocationException e) { Log(e.InnerException); }
			catch (ArgumentException e) { Log(e); }
		}
		internal static void Log(Exception e)
		{
			Exceptions.Add(e);
			Console.WriteLine(e);
		}

		internal static bool Send(GameObject g, string name, object arg)
		{
			if (!g.activeInHierarchy) return false;
			bool got = false;
			foreach (Component c in g.components.ToArray())
			{
				if (!(c is MonoBehaviour b) || b.destroyed) continue;
				MethodInfo[] ms = Methods(b.GetType(), name);
				MethodInfo m = Array.Find(ms, x => x.GetParameters().Length == 1 && (arg == null ? !x.GetParameters()[0].ParameterType.IsValueType : x.GetParameters()[0].ParameterType.IsInstanceOfType(arg)))
					?? Array.Find(ms, x => x.GetParameters().Length == 0) ?? ms.FirstOrDefault();
				if (m == null) continue;
				got = true;
				Call(b, m, arg, m.GetParameters().Length == 1);
			}
			return got;
		}

		static void Invokes()
		{
			foreach (Inv i in invokes.Where(i => i.at <= Time.time).OrderBy(i => i.at).ToArray())
			{
				if (i.dead) continue;
				bool gone = i.b.destroyed || !i.b.gameObject.activeInHierarchy;
				if (gone || i.rate <= 0) { i.dead = true; invokes.Remove(i); }
				else i.at += i.rate;
				if (gone) continue;
				MethodInfo m = Method(i.b.GetType(), i.m);
				if (m == null) Debug.LogError("Trying to Invoke method: " + i.b.GetType().Name + "." + i.m + " couldn't be called.");
				Call(i.b, m);
			}
		}

		// ---- Instantiate: copy the tree, point references inside it at the copies ----
		internal static Object Clone(Object original, Vector3? pos, Quaternion? rot)
		{
			GameObject src = original as GameObject ?? (original as Component)?.gameObject;
			if (src == null) { Object o = original.Copy(); o.name = original.name + "(Clone)"; return o; }
			var map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
			List<GameObject> made = new List<GameObject>();
			CopyTree(src, map, made);
			// Every field of every copy, private ones included, is remapped. Lists, arrays,
			// generic dictionaries and serializable non-System class instances held there are
			// duplicated, with Object references inside pointing at the copies. Unity's
			// Instantiate copies only serialized fields, which leave out dictionaries and plain
			// private fields.
			foreach (object k in map.Values.ToArray()) RemapFields(k, map);
			GameObject root = (GameObject)map[src];
			root.transform._parent = null;
			root.transform.localPosition = pos ?? src.transform.position;
			root.transform.localRotation = rot ?? src.transform.rotation;
			root.name = src.name + "(Clone)";
			foreach (GameObject g in made)
			{
				g.destroyed = g.keep = false;
				g.live = building == 0;
				if (g.live) objects.Add(g);
				foreach (Component c in g.components)
				{
					c.destroyed = false;
					c.Fresh();
					if (g.live) Add(c);
				}
			}
			Sync(root);
			return (Object)map[original];
		}
		static void CopyTree(GameObject src, Dictionary<object, object> map, List<GameObject> made)
		{
			made.Add((GameObject)(map[src] = src.Copy()));
			foreach (Component c in src.components) map[c] = c.Copy();
			foreach (Transform t in src.transform.children) CopyTree(t.gameObject, map, made);
		}

		static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();
		static readonly Dictionary<Type, bool> needs = new Dictionary<Type, bool>();
		static readonly MethodInfo memberwiseClone = typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic);

		static FieldInfo[] Fields(Type t)
		{
			if (fieldCache.TryGetValue(t, out FieldInfo[] r)) return r;
			List<FieldInfo> l = new List<FieldInfo>();
			for (Type k = t; k != null; k = k.BaseType)
				foreach (FieldInfo f in k.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
					if (Needs(f.FieldType)) l.Add(f);
			return fieldCache[t] = l.ToArray();
		}
		// could a value of this type hold a reference that a copy must remap or duplicate?
		static bool Needs(Type t)
		{
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.IsPointer) return false;
			if (!t.IsValueType) return true;
			if (needs.TryGetValue(t, out bool r)) return r;
			needs[t] = false;
			return needs[t] = Fields(t).Length > 0;
		}
		static void RemapFields(object o, Dictionary<object, object> map)
		{
			foreach (FieldInfo f in Fields(o.GetType()))
			{
				object v = f.GetValue(o);
				if (v != null) f.SetValue(o, CopyValue(v, map));
			}
		}
		static object CopyValue(object v, Dictionary<object, object> map)
		{
			if (v == null) return null;
			if (v is Object || !Needs(v.GetType())) return map.TryGetValue(v, out object c) ? c : v;
			Type t = v.GetType();
			if (t.IsValueType) { RemapFields(v, map); return v; }
			if (map.TryGetValue(v, out object done)) return done;
			if (v is Array a)
			{
				Array n = (Array)a.Clone();
				map[v] = n;
				if (Needs(t.GetElementType())) for (int i = 0; i < n.Length; i++) n.SetValue(CopyValue(n.GetValue(i), map), i);
				return n;
			}
			if (t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>))
			{
				IList n = (IList)Activator.CreateInstance(t, v);
				map[v] = n;
				if (Needs(t.GetGenericArguments()[0])) for (int i = 0; i < n.Count; i++) n[i] = n[i] == null ? null : CopyValue(n[i], map);
				return n;
			}
			if (v is IDictionary d && t.IsGenericType)
			{
				IDictionary n = (IDictionary)Activator.CreateInstance(t);
				map[v] = n;
				foreach (DictionaryEntry e in d) n.Add(CopyValue(e.Key, map), e.Value == null ? null : CopyValue(e.Value, map));
				return n;
			}
			if (t.IsSerializable && !(t.Namespace ?? "").StartsWith("System") && !(v is Delegate))
			{
				object n = memberwiseClone.Invoke(v, null);
				map[v] = n;
				RemapFields(n, map);
				return n;
			}
			return v;
		}
	}
}
