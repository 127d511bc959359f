// Helpers that build a scene's objects in code, as the Unity editor would hold them: children, widgets, buttons wired to their handler, and a filler for unassigned inspector fields.
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

public static class SceneKit
{
	/// <summary>The game's own widget-like components that Fill also makes.</summary>
	public static readonly HashSet<Type> OwnWidgets = new HashSet<Type> { typeof(GUI_Texture) };

	public static GameObject Obj(string name, Transform parent, bool active = true)
	{
		GameObject go = new GameObject(name);
		if (!active) go.SetActive(false);
		if (parent != null) go.transform.parent = parent;
		go.transform.localPosition = Vector3.zero;
		go.transform.localScale = Vector3.one;
		return go;
	}

	public static T Add<T>(string name, Transform parent, bool active = true) where T : Component
	{
		return Obj(name, parent, active).AddComponent<T>();
	}

	public static UILabel Label(string name, Transform parent, string text = "")
	{
		UILabel l = Add<UILabel>(name, parent);
		l.text = text;
		return l;
	}

	/// <summary>The scene's gold, life and in-app managers: the gold and life labels they keep, the in-app message popup.</summary>
	public static InAppManager Managers(Transform ui, List<UILabel> gold, List<UILabel> life)
	{
		Add<GoldManager>("GoldManager", null).goldLabels = gold;
		Add<LifeManager>("LifeManager", null).lifeLabels = life;
		InAppManager im = Add<InAppManager>("InAppManager", null);
		im.messagePopup = Obj("MessagePopup", ui, false);
		im.messageLabel = Label("messageLabel", im.messagePopup.transform);
		return im;
	}

	/// <summary>A tween as a scene holds it: present but stopped until the code plays it.</summary>
	public static T Tween<T>(GameObject go) where T : UITweener
	{
		T t = go.AddComponent<T>();
		t.enabled = false;
		return t;
	}

	/// <summary>A button: a sprite and a UIButton whose onClick runs the handler.</summary>
	public static GameObject Button(string name, Transform parent, EventDelegate handler)
	{
		GameObject go = Obj(name, parent);
		go.AddComponent<UISprite>();
		EventDelegate.Add(go.AddComponent<UIButton>().onClick, handler);
		return go;
	}

	public static GameObject Button(string name, Transform parent, EventDelegate.Callback handler)
	{
		return Button(name, parent, new EventDelegate(handler));
	}

	/// <summary>A button whose handler takes the button itself, as NGUI passes it (OnLevelClicked(go), SpellClicked(go)).</summary>
	public static GameObject Button(string name, Transform parent, Action<GameObject> handler)
	{
		GameObject go = null;
		go = Button(name, parent, () => handler(go));
		return go;
	}

	/// <summary>
	/// Gives every unassigned inspector field of c (public or [SerializeField]) whose type is GameObject, Transform or an
	/// engine/NGUI component (or one of OwnWidgets) a new child object named after the field, holding that component.
	/// Tweens are added stopped.
	/// </summary>
	public static T Fill<T>(T c, Transform under = null) where T : Component
	{
		Assembly engine = typeof(GameObject).Assembly;
		for (Type t = c.GetType(); t != typeof(MonoBehaviour); t = t.BaseType)
		{
			foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
			{
				Type ft = f.FieldType;
				bool isGo = ft == typeof(GameObject);
				if (!f.IsPublic && f.GetCustomAttribute<SerializeField>() == null) continue;
				if (!isGo && (!typeof(Component).IsAssignableFrom(ft) || ft.Assembly != engine && !OwnWidgets.Contains(ft) || ft.IsAbstract)) continue;
				if (f.GetValue(c) as UnityEngine.Object != null) continue;
				GameObject go = Obj(f.Name, under != null ? under : c.transform);
				object v = isGo ? go : ft == typeof(Transform) ? go.transform : go.AddComponent(ft);
				if (v is UITweener tw) tw.enabled = false;
				f.SetValue(c, v);
			}
		}
		return c;
	}

	/// <summary>Turns a built object into a prefab asset (out of the scene, never woken); the game instantiates it.</summary>
	public static T Prefab<T>(T c) where T : Component
	{
		Engine.Prefab(c.gameObject);
		return c;
	}
}
