using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using InternalSerializationInfoExtensions = PaintDotNet.ComponentModel.Internal.SerializationInfoExtensions;

namespace PaintDotNet.Serialization;

/// <summary>
/// The typed reads of a <see cref="SerializationInfo"/> under the namespace that the serializable
/// imaging and collection types import; PaintDotNet.ComponentModel.Internal's class does the work.
/// </summary>
internal static class SerializationInfoExtensions
{
    public static T GetValue<T>(this SerializationInfo info, string name)
        => InternalSerializationInfoExtensions.GetValue<T>(info, name)!;

    public static bool TryGetValue<T>(this SerializationInfo info, string name, [NotNullWhen(true)] out T? value)
        => InternalSerializationInfoExtensions.TryGetValue(info, name, out value);

    public static SerializationEntry? TryGetEntry(this SerializationInfo info, string name)
        => InternalSerializationInfoExtensions.TryGetEntry(info, name);
}
