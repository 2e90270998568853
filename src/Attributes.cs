using System;
using UnityEngine;

/// <summary>
/// Marks a method that the inspector shows as a button while the game runs.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class RuntimeButtonAttribute : Attribute
{
}

/// <summary>
/// Marks a method that the inspector shows as a button, in the editor as well as while the game
/// runs.
/// </summary>
[AttributeUsage(AttributeTargets.Method)]
public class EditorButtonAttribute : Attribute
{
}

/// <summary>
/// Shows a field in the inspector without letting it be edited, formatted with Format.
/// </summary>
public class ReadOnlyAttribute : PropertyAttribute
{
    public readonly string Format;

    public ReadOnlyAttribute(string format)
    {
        Format = format;
    }
}
