using System;
using System.Collections.Generic;

namespace PaintDotNet;

internal static class TypeExtensions
{
    /// <summary>
    /// The class and its base classes, from the root (<see cref="object"/>) down to the class
    /// itself, so a later entry is always more derived than an earlier one.
    /// </summary>
    public static IReadOnlyList<Type> GetClassHierarchy(Type type)
    {
        ArgumentNullException.ThrowIfNull(type);

        List<Type> hierarchy = new();

        for (Type? current = type; current is not null; current = current.BaseType)
        {
            hierarchy.Add(current);
        }

        hierarchy.Reverse();
        return hierarchy;
    }
}
