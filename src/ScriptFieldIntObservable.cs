/*
 * Non-generic, serializable ScriptField whose f returns an IIntObservable.
 */
using UnityEngine;
using System;

[Serializable]
public class ScriptFieldIntObservable : ScriptField<IIntObservable>
{
}
