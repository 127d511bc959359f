// Stand-in for NGUI's EventDelegate: a callback (or a MonoBehaviour and a method name) kept in lists and run in order.
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;

[System.Serializable]
public class EventDelegate
{
	public delegate void Callback();

	public MonoBehaviour target;
	public string methodName;
	public bool oneShot;
	Callback mCallback;

	public EventDelegate() { }
	public EventDelegate(Callback call) { mCallback = call; target = call.Target as MonoBehaviour; methodName = call.Method.Name; }
	public EventDelegate(MonoBehaviour target, string methodName) { this.target = target; this.methodName = methodName; }

	public bool Execute()
	{
		if (mCallback != null) { mCallback(); return true; }
		if (target == null || string.IsNullOrEmpty(methodName)) return false;
		// Only a method with no parameters is found, so a target method that takes arguments makes
		// this return false, where NGUI's EventDelegate fills in its parameters.
		MethodInfo m = target.GetType().GetMethod(methodName, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, System.Type.EmptyTypes, null);
		if (m == null) return false;
		m.Invoke(target, null);
		return true;
	}

	public bool Equals(Callback call)
	{
		if (mCallback != null) return mCallback.Equals(call);
		return call != null && (object)call.Target == (object)target && call.Method.Name == methodName;
	}

	public override bool Equals(object obj)
	{
		if (obj is Callback c) return Equals(c);
		if (obj is EventDelegate d) return d.mCallback != null ? Equals(d.mCallback) : (object)d.target == (object)target && d.methodName == methodName;
		return false;
	}

	public override int GetHashCode() { return methodName == null ? 0 : methodName.GetHashCode(); }

	public static void Set(List<EventDelegate> list, Callback callback) { if (list == null) return; list.Clear(); list.Add(new EventDelegate(callback)); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback) { return Add(list, callback, false); }

	public static EventDelegate Add(List<EventDelegate> list, Callback callback, bool oneShot)
	{
		if (list == null) return null;
		foreach (EventDelegate d in list) if (d != null && d.Equals(callback)) return d;
		EventDelegate ed = new EventDelegate(callback) { oneShot = oneShot };
		list.Add(ed);
		return ed;
	}

	public static void Add(List<EventDelegate> list, EventDelegate ev) { Add(list, ev, ev.oneShot); }

	public static void Add(List<EventDelegate> list, EventDelegate ev, bool oneShot)
	{
		if (list == null) return;
		foreach (EventDelegate d in list) if (d != null && d.Equals(ev)) return;
		ev.oneShot = oneShot;
		list.Add(ev);
	}

	public static bool Remove(List<EventDelegate> list, Callback callback)
	{
		if (list == null) return false;
		for (int i = 0; i < list.Count; ++i)
			if (list[i] != null && list[i].Equals(callback)) { list.RemoveAt(i); return true; }
		return false;
	}

	public static void Execute(List<EventDelegate> list)
	{
		if (list == null) return;
		for (int i = 0; i < list.Count; )
		{
			EventDelegate del = list[i];
			if (del != null)
			{
				// As NGUI does on devices, a failing delegate is logged and the others still run.
				try { del.Execute(); }
				catch (System.Exception x)
				{
					if (x is TargetInvocationException && x.InnerException != null) x = x.InnerException;
					Engine.Errors.Add(x);
					Debug.LogException(x);
				}
				if (i >= list.Count) break;
				if (list[i] != del) continue;
				if (del.oneShot) { list.RemoveAt(i); continue; }
			}
			++i;
		}
	}
}
