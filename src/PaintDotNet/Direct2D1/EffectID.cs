using System;
using System.Diagnostics;
using System.Reflection;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Determines the type of a Direct2D effect. This is an instance of an ID, like a pointer or a handle,
/// as opposed to a factory.
/// </summary>
[DebuggerDisplay("{GetName()}")]
public readonly struct EffectID
    : IEquatable<EffectID>
{
    private readonly Guid classID;

    /// <summary>
    /// Gets the GUID for this effect.
    /// </summary>
    public Guid ClassID => this.classID;

    /// <summary>
    /// Casts explicitly from a GUID.
    /// </summary>
    public static explicit operator EffectID(Guid classID)
    {
        return new EffectID(classID);
    }

    /// <summary>
    /// Casts explicitly to a GUID.
    /// </summary>
    public static explicit operator Guid(EffectID effectID)
    {
        return effectID.ClassID;
    }

    /// <summary>
    /// Initializes a new instance of the EffectID struct.
    /// </summary>
    /// <param name="classID">The GUID that identifies this effect.</param>
    public EffectID(Guid classID)
    {
        this.classID = classID;
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        return this.classID.ToString();
    }

    /// <inheritdoc/>
    public bool Equals(EffectID other)
    {
        // Equality and hashing depend only on the GUID, so two EffectIDs built from the same GUID
        // are interchangeable.
        return this.classID.Equals(other.classID);
    }

    /// <inheritdoc/>
    public override bool Equals(object? obj)
    {
        return EquatableUtil.Equals(this, obj);
    }

    /// <inheritdoc/>
    public static bool operator ==(EffectID a, EffectID b)
    {
        return a.Equals(b);
    }

    /// <inheritdoc/>
    public static bool operator !=(EffectID a, EffectID b)
    {
        return !(a == b);
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        return this.classID.GetHashCode();
    }

    /// <summary>
    /// Get the name of the effect id, e.g. Brightness, GaussianBlur.
    /// </summary>
    public string GetName()
    {
        var clType = typeof(EffectIDs);

        var effectIdProperties = clType.GetProperties(BindingFlags.Static | BindingFlags.Public);
        foreach (var prop in effectIdProperties)
        {
            // Skipping properties of other types is what keeps the unboxing cast below from
            // throwing.
            if (prop.PropertyType != typeof(EffectID))
            {
                continue;
            }

            // GetValue takes null as the instance because the properties are static.
            var currentEffectId = (EffectID)prop.GetValue(null)!;
            // If several properties share a GUID, the first one returned wins, and GetProperties
            // guarantees no order.
            if (currentEffectId.classID == this.classID)
            {
                return prop.Name;
            }
        }

        return this.classID.ToString();
    }
}
