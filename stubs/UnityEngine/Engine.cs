// Stand-in for the Unity player loop: scenes, frames on simulated time, messages, coroutines, Destroy, Instantiate. Used by play/ and tests.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		/// <summary>Simulated seconds per frame.</summary>
		public static float Step = 1f / 30f;
		/// <summary>Stand-ins add a check here that answers true while something that ends (a tween) is still running; Settle waits for them.</summary>
		public static readonly List<Func<bool>> busy = new List<Func<bool>>();
		public static bool QuitRequested;
		/// <summary>Where stand-ins print what the user would see outside the game (URLs opened, shares...); play/ points it at its output.</summary>
		public static TextWriter Out = Console.Out;
		/// <summary>Exceptions thrown by game code inside messages and coroutines (logged, as Unity does, and kept here).</summary>
		public static readonly List<Exception> Errors = new List<Exception>();

		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static int loading;
		internal static int level = -1;
		internal static string levelName = "";
		static readonly Dictionary<int, KeyValuePair<string, Action>> scenes = new Dictionary<int, KeyValuePair<string, Action>>();
		static readonly List<Coroutine> routines = new List<Coroutine>();
		static readonly List<KeyValuePair<Object, double>> doomed = new List<KeyValuePair<Object, double>>();
		static int pendingLevel = -1;
		static AsyncOperation pendingOp;
		static double fixedTime;

		public static void RegisterScene(int index, string name, Action build) { scenes[index] = new KeyValuePair<string, Action>(name, build); }

		/// <summary>Forgets every object (they then compare equal to null, without messages), scene, coroutine and the clock, so that a new run starts clean in the same process.</summary>
		public static void Reset()
		{
			foreach (GameObject g in objects) { g.dead = true; g.live = false; foreach (Component c in g.comps) c.dead = true; }
			objects.Clear(); routines.Clear(); doomed.Clear(); scenes.Clear(); Errors.Clear();
			pendingLevel = -1; pendingOp = null; level = -1; levelName = ""; QuitRequested = false;
			Time.now = fixedTime = 0; Time.deltaTime = 0; Time.frameCount = 0;
			Input.Clear();
			PlayerPrefs.Forget();
		}

		public static void Boot() { LoadNow(0); Frame(); }

		public static void Frame()
		{
			Time.now += Step;
			Time.deltaTime = Step;
			Time.frameCount++;
			Input.BeginFrame();
			RunStarts();
			while (fixedTime + Time.fixedDeltaTime <= Time.now + 1e-6)
			{
				fixedTime += Time.fixedDeltaTime;
				Time.deltaTime = Time.fixedDeltaTime;
				Each("FixedUpdate");
			}
			Time.deltaTime = Step;
			Each("Update");
			foreach (Coroutine c in routines.ToArray())
			{
				if (c.done) continue;
				if (!c.owner.gameObject.live || c.owner.dead) c.done = true;
				else if (Time.frameCount > c.frame && Ready(c)) Advance(c);
			}
			routines.RemoveAll(c => c.done);
			Each("LateUpdate");
			Input.EndFrame();
			foreach (KeyValuePair<Object, double> d in doomed.ToArray())
				if (d.Value <= Time.now + 1e-6 && doomed.Remove(d)) Kill(d.Key);
			if (pendingLevel >= 0)
			{
				int l = pendingLevel;
				AsyncOperation op = pendingOp;
				pendingLevel = -1; pendingOp = null;
				LoadNow(l);
				if (op != null) { op.isDone = true; op.progress = 1; }
			}
		}

		public static void RunSeconds(float s)
		{
			double end = Time.now + s;
			while (Time.now < end - 1e-6 && !QuitRequested) Frame();
		}

		/// <summary>Runs frames until 1 s has passed with no finite tween playing, no download or scene load pending, at most 6 s. Waits on WaitForSeconds are not waited out: `wait` does that.</summary>
		public static void Settle()
		{
			double start = Time.now, quiet = start;
			do { Frame(); if (Busy()) quiet = Time.now; }
			while (!QuitRequested && Time.now - quiet < 1 - 1e-6 && Time.now - start < 6 - 1e-6);
		}
		static bool Busy()
		{
			return busy.Any(f => f()) || pendingLevel >= 0 || routines.Any(c => !c.done && c.wait is WWW);
		}

		public static IEnumerable<GameObject> AllObjects() { return objects.ToList(); }

		// ---- scenes

		internal static int IndexOf(string name) { foreach (var s in scenes) if (s.Value.Key == name) return s.Key; return -1; }
		internal static AsyncOperation RequestLoad(int index)
		{
			if (!scenes.ContainsKey(index)) { Debug.LogError("Level " + index + " couldn't be loaded because it has not been added to the build settings."); return new AsyncOperation(); }
			pendingLevel = index;
			return pendingOp = new AsyncOperation();
		}
		static void LoadNow(int index)
		{
			foreach (GameObject g in objects.ToArray()) if (g.transform.parent == null && !g.keep) Kill(g);
			level = index;
			levelName = scenes[index].Key;
			Build(scenes[index].Value);
		}
		/// <summary>Runs a builder with Awake/OnEnable held back, then sends them, as Unity does once a scene's objects are all deserialized.</summary>
		internal static void Build(Action build)
		{
			loading++;
			try { build(); }
			finally { loading--; }
			if (loading > 0) return;
			foreach (GameObject g in objects.ToArray())
				if (g.live) foreach (Component c in g.comps.ToArray()) c.Sync();
				else g.Refresh();
		}

		/// <summary>Turns an object tree into a prefab asset, as a prefab in the project is: never active, not in the scene (Find does not see it), kept across scene loads; Instantiate makes live copies.</summary>
		public static GameObject Prefab(GameObject g)
		{
			g.transform.SetParent(null, false);
			g.asset = true;
			foreach (Transform t in g.GetComponentsInChildren<Transform>(true)) objects.Remove(t.gameObject);
			g.Refresh();
			return g;
		}

		// ---- messages

		static readonly Dictionary<Type, Dictionary<string, MethodInfo[]>> methods = new Dictionary<Type, Dictionary<string, MethodInfo[]>>();
		static MethodInfo[] Methods(Type t, string name)
		{
			Dictionary<string, MethodInfo[]> d;
			if (!methods.TryGetValue(t, out d)) methods[t] = d = new Dictionary<string, MethodInfo[]>();
			MethodInfo[] r;
			if (!d.TryGetValue(name, out r))
			{
				List<MethodInfo> l = new List<MethodInfo>();
				for (Type b = t; b != null && b != typeof(MonoBehaviour); b = b.BaseType)
					l.AddRange(b.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.Where(m => m.Name == name && m.GetParameters().Length <= 1 && !m.IsGenericMethodDefinition));
				d[name] = r = l.OrderBy(m => m.GetParameters().Length).ToArray();
			}
			return r;
		}

		/// <summary>Calls the method of that name on the component (0 or 1 parameter, any access), as Unity's messages do; an IEnumerator result starts a coroutine. False if there is no such method.</summary>
		internal static bool Call(Component c, string name, object arg = null)
		{
			MethodInfo[] ms = Methods(c.GetType(), name);
			if (ms.Length == 0) return false;
			MethodInfo m = arg != null && ms.Any(x => x.GetParameters().Length == 1) ? ms.Last() : ms[0];
			ParameterInfo[] ps = m.GetParameters();
			object[] args = ps.Length == 0 ? null : new[] { arg ?? (ps[0].ParameterType.IsValueType ? Activator.CreateInstance(ps[0].ParameterType) : null) };
			try
			{
				IEnumerator e = m.Invoke(c, args) as IEnumerator;
				if (e != null && c is MonoBehaviour) StartCoroutine((MonoBehaviour)c, e);
			}
			catch (TargetInvocationException x) { Report(x.InnerException); }
			catch (ArgumentException x) { Report(x); }
			return true;
		}
		internal static void Report(Exception x) { Errors.Add(x); Debug.LogException(x); }

		internal static bool Send(GameObject g, string name, object arg)
		{
			bool got = false;
			foreach (Component c in g.comps.ToArray()) if (c is MonoBehaviour && !c.dead) got |= Call(c, name, arg);
			return got;
		}
		static void Each(string name)
		{
			foreach (GameObject g in objects.ToArray())
				if (g.live) foreach (Component c in g.comps.ToArray())
						if (c is MonoBehaviour && c.on && !c.dead && c.started) Call(c, name);
		}
		static void RunStarts()
		{
			for (bool again = true; again;)
			{
				again = false;
				foreach (GameObject g in objects.ToArray())
					if (g.live) foreach (Component c in g.comps.ToArray())
							if (c is MonoBehaviour && c.on && !c.started && !c.dead && !Doomed(c)) { c.started = again = true; Call(c, "Start"); }
			}
		}
		/// <summary>True when a Destroy already due (one made in Awake, say) takes the component or its object: Unity starts no such behaviour.</summary>
		static bool Doomed(Component c)
		{
			foreach (KeyValuePair<Object, double> d in doomed)
			{
				if (d.Value > Time.now + 1e-6) continue;
				if (d.Key == c) return true;
				for (Transform t = c.transform; t != null; t = t.parent) if (d.Key == t.gameObject) return true;
			}
			return false;
		}

		// ---- coroutines

		internal static Coroutine StartCoroutine(MonoBehaviour owner, IEnumerator routine)
		{
			if (!owner.gameObject.live) { Debug.LogError("Coroutine couldn't be started because the the game object '" + owner.name + "' is inactive!"); return null; }
			Coroutine c = new Coroutine { owner = owner, routine = routine };
			routines.Add(c);
			Advance(c);
			return c;
		}
		internal static void StopCoroutines(MonoBehaviour owner, Func<Coroutine, bool> which)
		{
			foreach (Coroutine c in routines) if (c.owner == owner && (which == null || which(c))) c.done = true;
		}
		static void Advance(Coroutine c)
		{
			try { if (!c.routine.MoveNext()) { c.done = true; return; } }
			catch (Exception x) { c.done = true; Report(x); return; }
			object y = c.routine.Current;
			if (y is IEnumerator) y = StartCoroutine(c.owner, (IEnumerator)y);
			if (y is WaitForSeconds) c.until = Time.now + ((WaitForSeconds)y).seconds;
			c.wait = y;
			c.frame = Time.frameCount;
		}
		static bool Ready(Coroutine c)
		{
			object w = c.wait;
			if (w is WaitForSeconds) return Time.now >= c.until - 1e-6;
			if (w is Coroutine) return ((Coroutine)w).done;
			if (w is WWW) return ((WWW)w).isDone;
			if (w is AsyncOperation) return ((AsyncOperation)w).isDone;
			return true;
		}

		// ---- destruction

		internal static void Destroy(Object o, float t)
		{
			if ((object)o != null) doomed.Add(new KeyValuePair<Object, double>(o, Time.now + t));
		}
		internal static void Kill(Object o)
		{
			if ((object)o == null || o.dead) return;
			GameObject g = o as GameObject;
			Component c = o as Component;
			if (g != null)
			{
				if (g.transform.parent != null) g.transform.parent.children.Remove(g.transform);
				KillTree(g);
			}
			else if (c is Transform) Debug.LogError("Can't destroy Transform component of '" + c.name + "'.");
			else if (c != null) { End(c); c.gameObject.comps.Remove(c); }
			else o.dead = true;
		}
		static void KillTree(GameObject g)
		{
			foreach (Component c in g.comps.ToArray()) End(c);
			foreach (Transform t in g.transform.children.ToArray()) KillTree(t.gameObject);
			objects.Remove(g);
			g.live = false;
			g.dead = true;
		}
		static void End(Component c)
		{
			if (c is MonoBehaviour)
			{
				if (c.on) { c.on = false; Call(c, "OnDisable"); }
				if (c.awoken) Call(c, "OnDestroy");
				StopCoroutines((MonoBehaviour)c, null);
			}
			c.dead = true;
		}

		// ---- Instantiate

		/// <summary>Copies an object tree with its components as Unity's Instantiate does: serialized fields (public or [SerializeField], not [NonSerialized]) are copied, lists, arrays and [Serializable] classes deeply; references into the copied tree point at the copies.</summary>
		internal static Object Clone(Object o)
		{
			GameObject src = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (src == null)
			{
				Object copy = (Object)typeof(object).GetMethod("MemberwiseClone", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(o, null);
				typeof(Object).GetField("id", BindingFlags.Instance | BindingFlags.NonPublic).SetValue(copy, NextId());
				return copy;
			}
			Dictionary<Object, Object> map = new Dictionary<Object, Object>(ReferenceEqualityComparer.Instance);
			loading++;
			GameObject root;
			try
			{
				root = CopyTree(src, null, map);
				root.name = src.name + "(Clone)";
				foreach (KeyValuePair<Object, Object> p in map.ToList())
					if (p.Key is Component && !(p.Key is Transform)) CopyFields(p.Key, p.Value, map);
			}
			finally { loading--; }
			if (loading == 0) root.Refresh();
			return map[o];
		}
		static int NextId() { return new Object().id; }
		static GameObject CopyTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
		{
			GameObject g = new GameObject(src.name);
			g.tag = src.tag; g.layer = src.layer; g.self = src.self;
			map[src] = g; map[src.transform] = g.transform;
			if (parent != null) g.transform.SetParent(parent, false);
			g.transform.localPosition = src.transform.localPosition;
			g.transform.localScale = src.transform.localScale;
			g.transform.localRotation = src.transform.localRotation;
			foreach (Component c in src.comps)
				if (!(c is Transform))
				{
					Component n = (Component)Activator.CreateInstance(c.GetType(), true);
					n.gameObject = g;
					g.comps.Add(n);
					map[c] = n;
				}
			foreach (Transform t in src.transform.children) CopyTree(t.gameObject, g.transform, map);
			return g;
		}
		static void CopyFields(object from, object to, Dictionary<Object, Object> map)
		{
			if (from is Behaviour) ((Behaviour)to).enabled = ((Behaviour)from).enabled;
			for (Type t = from.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component) && t != typeof(object); t = t.BaseType)
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					if (f.IsInitOnly || f.IsDefined(typeof(NonSerializedAttribute), false) || !(f.IsPublic || f.IsDefined(typeof(SerializeField), true))) continue;
					object v;
					if (CopyValue(f.GetValue(from), f.FieldType, map, out v)) f.SetValue(to, v);
				}
		}
		static bool CopyValue(object v, Type t, Dictionary<Object, Object> map, out object r)
		{
			r = v;
			if (typeof(Object).IsAssignableFrom(t)) { Object m; if (v != null && map.TryGetValue((Object)v, out m)) r = m; return true; }
			if (t.IsPrimitive || t.IsEnum || t == typeof(string) || t.Namespace == "UnityEngine" && t.IsValueType) return true;
			Type e = t.IsArray ? t.GetElementType() : t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>) ? t.GetGenericArguments()[0] : null;
			if (e != null)
			{
				if (v == null) return true;
				IList src = (IList)v;
				IList dst = t.IsArray ? (IList)Array.CreateInstance(e, src.Count) : (IList)Activator.CreateInstance(t);
				for (int i = 0; i < src.Count; i++)
				{
					object x;
					CopyValue(src[i], e, map, out x);
					if (t.IsArray) dst[i] = x; else dst.Add(x);
				}
				r = dst;
				return true;
			}
			if (!t.IsDefined(typeof(SerializableAttribute), false) || t == typeof(object) || t.IsAbstract || typeof(Delegate).IsAssignableFrom(t) || t.IsGenericType) return false;
			if (v == null) return true;
			r = Activator.CreateInstance(v.GetType(), true);
			CopyFields(v, r, map);
			return true;
		}
	}
}
