using PaintDotNet.ComponentModel;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Runtime;

/// <summary>
/// <see cref="AttachedData"/> called on the object the data is attached to (a control, a cursor).
/// </summary>
internal static class AttachedDataExtensions
{
    public static bool TryGetValue<T>(this object instance, object key, [MaybeNullWhen(false)] out T value)
    {
        return AttachedData.TryGetValue(instance, key, out value);
    }

    public static void SetValue(this object instance, object key, object? value)
    {
        AttachedData.SetValue(instance, key, value);
    }

    public static bool RemoveValue(this object instance, object key)
    {
        return AttachedData.RemoveValue(instance, key);
    }
}
