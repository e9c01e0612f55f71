using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.ComponentModel;

/// <summary>
/// Values attached to an object reference under keys (see <see cref="AttachedData"/>): they live
/// as long as the object does. DCDeviceContextPool keeps a device context's initial
/// drawing state on it this way.
/// </summary>
internal static class ObjectRefAttachedDataExtensions
{
    public static void SetValue(this IObjectRef objectRef, object key, object? value)
        => AttachedData.SetValue(objectRef, key, value);

    public static bool TryGetValue<T>(this IObjectRef objectRef, object key, [MaybeNullWhen(false)] out T value)
        => AttachedData.TryGetValue(objectRef, key, out value);

    public static bool RemoveValue(this IObjectRef objectRef, object key)
        => AttachedData.RemoveValue(objectRef, key);
}
