using UnityEngine;
using System;

/// <summary>
/// Names a field: the component of type ty on mb, and the field or property called field.
/// </summary>
[Serializable]
public class ScriptFieldRoot {
	public MonoBehaviour mb;
	public string ty;
	public string field;
}
