using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;

namespace PaintDotNet.Serialization;

/// <summary>
/// Typed reads of a <see cref="SerializationInfo"/>, for the serializable types of the imaging and
/// collection parts.
/// </summary>
internal static class SerializationInfoExtensions
{
    /// <summary>
    /// The value stored under <paramref name="name"/>; throws when there is none.
    /// </summary>
    public static T GetValue<T>(this SerializationInfo info, string name)
    {
        ArgumentNullException.ThrowIfNull(info);
        return (T)info.GetValue(name, typeof(T))!;
    }

    /// <summary>
    /// False when nothing is stored under <paramref name="name"/> (or null is).
    /// </summary>
    public static bool TryGetValue<T>(this SerializationInfo info, string name, [NotNullWhen(true)] out T? value)
    {
        ArgumentNullException.ThrowIfNull(info);

        foreach (SerializationEntry entry in info)
        {
            if (entry.Name == name && entry.Value is not null)
            {
                value = (T)info.GetValue(name, typeof(T))!;
                return true;
            }
        }

        value = default;
        return false;
    }
}
