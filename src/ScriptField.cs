/*
 * Gives typed, lazy access to a member of another component. The first read of f calls
 * GetComponent(ty) on mb, reads the public field named by field or else the property of that name,
 * and caches the result. A failure on that first read caches default.
 */
using UnityEngine;
using System;
using System.Reflection;

[Serializable]
public class ScriptField<T> : ScriptFieldRoot
{
	private bool initialized = false;
	
	private T t;
	
	public T f
	{
		get
		{
			if (!this.initialized)
			{
				this.initialized = true;
				if (mb == null) return default(T);
				Component c = mb.GetComponent(ty);
				if (c == null) return default(T);
				Type type = c.GetType();
				if (type == null) return default(T);
				FieldInfo fi = type.GetField(field);
				if (fi == null) {
					PropertyInfo pi = type.GetProperty(field);
					if (pi == null) return default(T);
					t = (T)pi.GetValue(c, null);
				}
				else {
					t = (T)fi.GetValue(c);
				}
			}
			return t;
		}
	}
}
