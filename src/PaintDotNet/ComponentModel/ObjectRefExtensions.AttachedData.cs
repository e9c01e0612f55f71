using System;

namespace PaintDotNet.ComponentModel;

internal static partial class ObjectRefExtensions
{
    /// <summary>
    /// The value attached to the object under <paramref name="key"/>, or else the one that
    /// <paramref name="valueFactory"/> makes, which is then attached: the factory runs at most
    /// once per object and key. The value lives as long as the object does.
    /// </summary>
    public static T GetOrSetValue<T>(this IObjectRef objectRef, object key, Func<T> valueFactory)
        where T : class
    {
        ArgumentNullException.ThrowIfNull(objectRef);
        return AttachedData.GetOrSetValue(objectRef, key, valueFactory);
    }
}
