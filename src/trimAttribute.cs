using System;

/// <summary>
/// Marks a string setting whose spaces around it must be cut when it is typed in.
/// </summary>
[AttributeUsage(AttributeTargets.Field)]
public class trimAttribute : Attribute {
}
