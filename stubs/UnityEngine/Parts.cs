// Stand-in for UnityEngine's built-in components and assets: audio, Animator, ParticleSystem, renderers, materials, textures, colliders, Camera, Physics, GUILayout.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	/// <summary>A sound asset; a blank placeholder lasts one second.</summary>
	public class AudioClip : Object
	{
		public float length = 1f;
	}

	/// <summary>Plays a clip on simulated time: a looping clip until Stop, otherwise for the clip's length.</summary>
	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public float volume = 1f, pitch = 1f;
		public bool loop, mute, bypassEffects, bypassListenerEffects, bypassReverbZones, playOnAwake = true;
		public int priority = 128;
		bool playing;
		double end;
		public bool isPlaying { get { return playing && (loop || Time.now < end); } }
		public void Play() { playing = clip != null; end = Time.now + (clip != null ? clip.length : 0); }
		public void Stop() { playing = false; }
		public void Pause() { playing = false; }
	}

	public struct AnimatorStateInfo
	{
		internal string name;
		public bool IsName(string n) { return name == n; }
	}

	/// <summary>Keeps its parameters; a trigger stays set until the end of the frame after SetTrigger, as if the state machine took it. Without a controller the state stays "Idle".</summary>
	public class Animator : Behaviour
	{
		public string state = "Idle";
		readonly Dictionary<string, object> values = new Dictionary<string, object>();
		readonly Dictionary<string, int> triggers = new Dictionary<string, int>();
		public void SetBool(string n, bool v) { values[n] = v; }
		public bool GetBool(string n)
		{
			int f;
			if (triggers.TryGetValue(n, out f)) return f >= Time.frameCount;
			object v; return values.TryGetValue(n, out v) && (bool)v;
		}
		public void SetTrigger(string n) { triggers[n] = Time.frameCount + 1; }
		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer) { return new AnimatorStateInfo { name = state }; }
	}

	public class ParticleSystem : Component
	{
		public Color startColor = Color.white;
		public bool playOnAwake = true, enableEmission = true;
		bool playing = true;
		public bool isPlaying { get { return playing; } }
		public void Play() { playing = true; }
		public void Stop() { playing = false; }
	}

	public class Renderer : Component
	{
		public bool enabled = true;
		public Material sharedMaterial;
		bool own;
		/// <summary>This renderer's own copy of the shared material, made on first use.</summary>
		public Material material
		{
			get { if (!own && sharedMaterial != null) { sharedMaterial = new Material(sharedMaterial); own = true; } return sharedMaterial; }
			set { sharedMaterial = value; own = true; }
		}
	}

	public class SpriteRenderer : Renderer
	{
		public Color color = Color.white;
	}

	public class Material : Object
	{
		public Color color = Color.white;
		public Texture mainTexture;
		public int renderQueue = 2000;
		public Material(Material source) { name = source.name; color = source.color; mainTexture = source.mainTexture; renderQueue = source.renderQueue; }
	}

	public class Texture : Object
	{
		public int width, height;
	}

	public class Texture2D : Texture
	{
		public Texture2D(int width, int height) { this.width = width; this.height = height; }
		/// <summary>Takes the size from a PNG header; false if the bytes are not a PNG.</summary>
		public bool LoadImage(byte[] data)
		{
			if (data.Length < 24 || data[1] != 'P' || data[2] != 'N' || data[3] != 'G') return false;
			width = data[16] << 24 | data[17] << 16 | data[18] << 8 | data[19];
			height = data[20] << 24 | data[21] << 16 | data[22] << 8 | data[23];
			return true;
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] data;
		internal TextAsset(byte[] bytes) { data = bytes; }
		public string text { get { return System.Text.Encoding.UTF8.GetString(data); } }
	}

	public class Collider : Component
	{
		public bool enabled = true;
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
	}

	public class BoxCollider : Collider
	{
		public Vector3 center, size = Vector3.one;
		public override Bounds bounds { get { Vector3 s = Vector3.Scale(transform.lossyScale, size); return new Bounds(transform.TransformPoint(center), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), Mathf.Abs(s.z))); } }
	}

	public class Collider2D : Behaviour
	{
		public virtual Bounds bounds { get { return new Bounds(transform.position, Vector3.zero); } }
		/// <summary>True when both colliders are enabled on active objects and their bounds overlap in x and y.</summary>
		public bool IsTouching(Collider2D other)
		{
			if (!isActiveAndEnabled || !other.isActiveAndEnabled) return false;
			Bounds a = bounds, b = other.bounds;
			return a.min.x <= b.max.x && b.min.x <= a.max.x && a.min.y <= b.max.y && b.min.y <= a.max.y;
		}
	}

	public class BoxCollider2D : Collider2D
	{
		public Vector2 offset, size = Vector2.one;
		public override Bounds bounds { get { Vector3 s = Vector3.Scale(transform.lossyScale, size); return new Bounds(transform.TransformPoint(offset), new Vector3(Mathf.Abs(s.x), Mathf.Abs(s.y), 0)); } }
	}

	public struct RaycastHit
	{
		public Collider collider;
		public float distance;
		public Vector3 point;
		public Transform transform { get { return collider.transform; } }
	}

	/// <summary>Rays against the enabled 3D colliders of active objects.</summary>
	public static class Physics
	{
		public static bool Raycast(Ray ray) { return RaycastAll(ray).Length > 0; }
		public static RaycastHit[] RaycastAll(Ray ray)
		{
			List<RaycastHit> hits = new List<RaycastHit>();
			foreach (GameObject g in Engine.objects.ToArray())
				if (g.live) foreach (Collider c in g.comps.OfType<Collider>())
						{ float d; if (c.enabled && c.bounds.IntersectRay(ray, out d)) hits.Add(new RaycastHit { collider = c, distance = d, point = ray.GetPoint(d) }); }
			return hits.OrderBy(h => h.distance).ToArray();
		}
	}

	/// <summary>Screen and world are one to one.</summary>
	public class Camera : Behaviour
	{
		/// <summary>The first enabled camera tagged "MainCamera" on an active object.</summary>
		public static Camera main { get { return Engine.objects.Where(g => g.live && g.tag == "MainCamera").SelectMany(g => g.comps.OfType<Camera>()).FirstOrDefault(c => c.enabled); } }
		public Vector3 ScreenToWorldPoint(Vector3 p) { return p; }
		public Vector3 WorldToScreenPoint(Vector3 p) { return p; }
		public Ray ScreenPointToRay(Vector3 p) { return new Ray(new Vector3(p.x, p.y, transform.position.z), Vector3.forward); }
	}

	public class GUIStyle
	{
	}

	/// <summary>Immediate-mode layout groups; nothing is drawn, only the nesting is kept.</summary>
	public static class GUILayout
	{
		static int depth;
		public static void BeginHorizontal() { depth++; }
		public static void EndHorizontal() { depth--; }
		public static void BeginVertical() { depth++; }
		public static void BeginVertical(GUIStyle style) { depth++; }
		public static void EndVertical() { depth--; }
	}
}

namespace UnityEngine.UI
{
	internal static class Namespace { }
}
