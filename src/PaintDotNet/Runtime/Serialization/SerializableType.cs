/*
 * Wraps a System.Type for ISerializable-based serialization. GetObjectData writes only the type's
 * FullName under "type". The private constructor resolves that name back with Type.GetType and
 * throws if it can't be found. Equality and hashing defer to the wrapped Type.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Runtime;
using PaintDotNet.Serialization;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.Serialization;
using System.Security;
using System.Security.Permissions;

namespace PaintDotNet.Runtime.Serialization;

/// <summary>
/// This type exists to make it easier to serialize System.Type.
/// The serialized version just stores type.FullName.
/// </summary>
/// <remarks>
/// This class is intentionally "immutable" (exposes no mutator methods).
/// </remarks>
[Serializable]
internal sealed class SerializableType
    : ISerializable,
      IEquatable<SerializableType?>
{
    [NonSerialized]
    private Type type;

    public Type Type
    {
        get { return this.type; }
    }

    public SerializableType(Type type)
    {
        // A null type is rejected here, so the field is non-null for any instance built by this
        // constructor.
        this.type = type.IsNotNull();
    }

#pragma warning disable IDE0060 // Remove unused parameter
    private SerializableType(SerializationInfo info, StreamingContext context)
#pragma warning restore IDE0060 // Remove unused parameter
    {
        string typeName = info.GetValue<string>("type");
        // With throwOnError set, a name that can't be resolved throws instead of returning null.
        this.type = Type.GetType(typeName, throwOnError: true)!;
    }

    void ISerializable.GetObjectData(SerializationInfo info, StreamingContext context)
    {
        info.AddValue("type", this.type.FullName);
    }

    public override bool Equals(object? obj)
    {
        if (obj is not SerializableType st)
        {
            return false;
        }
        else
        {
            return this.type.Equals(st.type);
        }
    }

    public bool Equals(SerializableType? other)
    {
        if (other is null) return false;

        return this.type.Equals(other.type);
    }

    public static bool operator ==(SerializableType? a, SerializableType? b)
    {
        // Two null operands compare equal. A null operand against a non-null one compares a null
        // Type with a real one and is unequal.
        return a?.type == b?.type;
    }

    public static bool operator !=(SerializableType? a, SerializableType? b)
    {
        return a?.type != b?.type;
    }

    public override int GetHashCode()
    {
        return this.type.GetHashCode();
    }
}
