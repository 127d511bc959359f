/*
 * Non-generic, serializable ScriptField subclasses, one for each player-preference array type, so
 * f returns that type.
 */
using System;

[Serializable]
public class ScriptFieldPlayerPreferenceArrayInt : ScriptField<PlayerPreferenceArrayInt>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArray2DInt : ScriptField<PlayerPreferenceArray2DInt>
{
}

[Serializable]
public class ScriptFieldPlayerPreferenceArray2DBool : ScriptField<PlayerPreferenceArray2DBool>
{
}
