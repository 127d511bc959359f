// Stand-in for UnityEngine's object model: Object, GameObject, Component, Transform, Behaviour, MonoBehaviour, coroutines.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public enum SendMessageOptions { RequireReceiver, DontRequireReceiver }

	public class Object
	{
		static int lastId;
		internal readonly int id = ++lastId;
		internal bool dead;
		string mName = "";
		public virtual string name { get { return mName; } set { mName = value; } }
		public override string ToString() { return name + " (" + GetType().Name + ")"; }

		static bool IsNull(Object o) { return (object)o == null || o.dead; }
		public static bool operator ==(Object a, Object b) { return (object)a == null || (object)b == null ? IsNull(a) && IsNull(b) : ReferenceEquals(a, b); }
		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public static implicit operator bool(Object o) { return !IsNull(o); }
		public override bool Equals(object o) { return o is Object ? this == (Object)o : o == null && dead; }
		public override int GetHashCode() { return id; }

		public static void Destroy(Object o) { Engine.Destroy(o, 0); }
		public static void Destroy(Object o, float t) { Engine.Destroy(o, t); }
		public static void DestroyImmediate(Object o) { Engine.Kill(o); }
		public static void DontDestroyOnLoad(Object o)
		{
			GameObject g = o is Component ? ((Component)o).gameObject : o as GameObject;
			if (g) g.transform.root.gameObject.keep = true;
		}
		public static Object Instantiate(Object o) { return Engine.Clone(o); }
		public static Object FindObjectOfType(Type t) { return FindObjectsOfType(t).FirstOrDefault(); }
		public static T FindObjectOfType<T>() where T : Object { return (T)FindObjectOfType(typeof(T)); }
		public static Object[] FindObjectsOfType(Type t)
		{
			Object[] found = Engine.objects.Where(g => g.live).SelectMany(g => g.comps).Where(c => t.IsInstanceOfType(c)).Cast<Object>()
				.Concat(t.IsAssignableFrom(typeof(GameObject)) ? Engine.objects.Where(g => g.live) : Enumerable.Empty<Object>()).ToArray();
			Object[] typed = (Object[])Array.CreateInstance(t, found.Length); // Unity's array has the asked type, so callers cast it
			Array.Copy(found, typed, found.Length);
			return typed;
		}
		public static T[] FindObjectsOfType<T>() where T : Object { return FindObjectsOfType(typeof(T)).Cast<T>().ToArray(); }
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> comps = new List<Component>();
		internal bool self = true, live, keep, asset;
		public string tag = "Untagged";
		public int layer;
		public Transform transform { get; private set; }

		public GameObject() : this("New Game Object") { }
		public GameObject(string name)
		{
			this.name = name;
			transform = new Transform();
			transform.gameObject = this;
			comps.Add(transform);
			Engine.objects.Add(this);
			Refresh();
		}
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return self; } }
		public bool activeInHierarchy { get { return self && !dead && (transform.parent == null ? !asset : transform.parent.gameObject.activeInHierarchy); } }
		public void SetActive(bool value) { if (self == value) return; self = value; Refresh(); }

		/// <summary>Brings the Awake/OnEnable/OnDisable state of this object and its children in line with activeInHierarchy.</summary>
		internal void Refresh()
		{
			if (Engine.loading > 0 || dead) return;
			bool now = activeInHierarchy;
			if (now == live) return;
			live = now;
			foreach (Component c in comps.ToArray()) c.Sync();
			foreach (Transform t in transform.children.ToArray()) t.gameObject.Refresh();
		}

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }
		public Component AddComponent(Type t)
		{
			Component c = (Component)Activator.CreateInstance(t, true);
			c.gameObject = this;
			comps.Add(c);
			c.Sync();
			return c;
		}
		public T GetComponent<T>() { return comps.OfType<T>().FirstOrDefault(); }
		public Component GetComponent(Type t) { return comps.FirstOrDefault(c => t.IsInstanceOfType(c)); }
		public Component GetComponent(string type) { return comps.FirstOrDefault(c => c.GetType().Name == type); }
		public T[] GetComponents<T>() { return comps.OfType<T>().ToArray(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return GetComponentsInChildren<T>(includeInactive).FirstOrDefault(); }
		public T[] GetComponentsInChildren<T>(bool includeInactive = false) { List<T> l = new List<T>(); Collect(l, includeInactive); return l.ToArray(); }
		void Collect<T>(List<T> l, bool inactive)
		{
			if (!inactive && !activeInHierarchy) return;
			l.AddRange(comps.OfType<T>());
			foreach (Transform t in transform.children) t.gameObject.Collect(l, inactive);
		}
		public void SendMessage(string method) { SendMessage(method, null, SendMessageOptions.RequireReceiver); }
		public void SendMessage(string method, SendMessageOptions options) { SendMessage(method, null, options); }
		public void SendMessage(string method, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver)
		{
			if (!Engine.Send(this, method, value) && options == SendMessageOptions.RequireReceiver) Debug.LogError("SendMessage " + method + " has no receiver!");
		}

		public static GameObject Find(string name)
		{
			if (name.Contains("/"))
			{
				string[] p = name.TrimStart('/').Split(new[] { '/' }, 2);
				foreach (GameObject g in Engine.objects)
					if (g.live && g.name == p[0] && (g.transform.parent == null || !name.StartsWith("/")))
					{
						Transform t = g.transform.Find(p[1]);
						if (t != null && t.gameObject.live) return t.gameObject;
					}
				return null;
			}
			return Engine.objects.FirstOrDefault(g => g.live && g.name == name);
		}
		public static GameObject[] FindGameObjectsWithTag(string tag) { return Engine.objects.Where(g => g.live && g.tag == tag).ToArray(); }
	}

	public class Component : Object
	{
		internal bool awoken, on, started;
		public GameObject gameObject { get; internal set; }
		public Transform transform { get { return gameObject.transform; } }
		public override string name { get { return gameObject.name; } set { gameObject.name = value; } }
		public string tag { get { return gameObject.tag; } set { gameObject.tag = value; } }
		public T GetComponent<T>() { return gameObject.GetComponent<T>(); }
		public Component GetComponent(Type t) { return gameObject.GetComponent(t); }
		public Component GetComponent(string type) { return gameObject.GetComponent(type); }
		public T[] GetComponents<T>() { return gameObject.GetComponents<T>(); }
		public T GetComponentInChildren<T>(bool includeInactive = false) { return gameObject.GetComponentInChildren<T>(includeInactive); }
		public void SendMessage(string method) { gameObject.SendMessage(method); }
		public void SendMessage(string method, SendMessageOptions options) { gameObject.SendMessage(method, options); }
		public void SendMessage(string method, object value, SendMessageOptions options = SendMessageOptions.RequireReceiver) { gameObject.SendMessage(method, value, options); }

		internal virtual bool isOn { get { return true; } }
		/// <summary>Sends Awake, OnEnable and OnDisable as the object's active state and the behaviour's enabled flag ask.</summary>
		internal void Sync()
		{
			if (dead || Engine.loading > 0) return;
			bool mb = this is MonoBehaviour;
			if (gameObject.live && !awoken) { awoken = true; if (mb) Engine.Call(this, "Awake"); }
			bool want = gameObject.live && awoken && isOn && !dead;
			if (want != on) { on = want; if (mb) Engine.Call(this, want ? "OnEnable" : "OnDisable"); }
			if (mb && !gameObject.live) Engine.StopCoroutines((MonoBehaviour)this, null);
		}
	}

	public class Behaviour : Component
	{
		bool mEnabled = true;
		public bool enabled { get { return mEnabled; } set { if (mEnabled == value) return; mEnabled = value; Sync(); } }
		internal override bool isOn { get { return mEnabled; } }
		public bool isActiveAndEnabled { get { return mEnabled && gameObject.activeInHierarchy; } }
	}

	public class MonoBehaviour : Behaviour
	{
		public Coroutine StartCoroutine(IEnumerator routine) { return Engine.StartCoroutine(this, routine); }
		public void StopCoroutine(IEnumerator routine) { Engine.StopCoroutines(this, c => c.routine == routine); }
		public void StopCoroutine(Coroutine routine) { Engine.StopCoroutines(this, c => c == routine); }
		public void StopAllCoroutines() { Engine.StopCoroutines(this, null); }
	}

	public class YieldInstruction { }

	public sealed class Coroutine : YieldInstruction
	{
		internal MonoBehaviour owner;
		internal IEnumerator routine;
		internal object wait;
		internal double until;
		internal int frame;
		internal bool done;
	}

	public sealed class WaitForSeconds : YieldInstruction
	{
		internal float seconds;
		public WaitForSeconds(float seconds) { this.seconds = seconds; }
	}

	public class Transform : Component, IEnumerable
	{
		internal readonly List<Transform> children = new List<Transform>();
		Transform mParent;
		public Vector3 localPosition;
		public Vector3 localScale = Vector3.one;
		public Quaternion localRotation = Quaternion.identity;

		public Transform parent { get { return mParent; } set { SetParent(value, true); } }
		public void SetParent(Transform p) { SetParent(p, true); }
		public void SetParent(Transform p, bool worldPositionStays)
		{
			Vector3 wp = position, ws = lossyScale;
			if (mParent != null) mParent.children.Remove(this);
			mParent = p;
			if (p != null) p.children.Add(this);
			// Only position and scale are kept; localRotation is left as it was, while Unity also
			// keeps the world rotation.
			if (worldPositionStays) { position = wp; localScale = p == null ? ws : Div(ws, p.lossyScale); }
			gameObject.Refresh();
		}
		static Vector3 Div(Vector3 a, Vector3 b) { return new Vector3(b.x == 0 ? a.x : a.x / b.x, b.y == 0 ? a.y : a.y / b.y, b.z == 0 ? a.z : a.z / b.z); }

		/// <summary>World position: the parent's world position plus the local position scaled by the parent's world scale (rotation is not applied).</summary>
		public Vector3 position
		{
			get { return mParent == null ? localPosition : mParent.TransformPoint(localPosition); }
			set { localPosition = mParent == null ? value : mParent.InverseTransformPoint(value); }
		}
		public Vector3 lossyScale { get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); } }
		/// <summary>
		/// Scale and offset only: Unity's TransformPoint also rotates the point by the world
		/// rotation, so the two differ under a rotated transform.
		/// </summary>
		public Vector3 TransformPoint(Vector3 p) { return position + Vector3.Scale(lossyScale, p); }
		public Vector3 InverseTransformPoint(Vector3 p) { return Div(p - position, lossyScale); }

		public Transform root { get { return mParent == null ? this : mParent.root; } }
		public int childCount { get { return children.Count; } }
		public Transform GetChild(int index) { return children[index]; }
		public Transform Find(string name)
		{
			Transform t = this;
			foreach (string part in name.Split('/'))
				if ((t = t.children.FirstOrDefault(c => c.name == part)) == null) return null;
			return t;
		}
		public Transform FindChild(string name) { return Find(name); }
		public IEnumerator GetEnumerator() { return children.ToArray().GetEnumerator(); }
	}
}
