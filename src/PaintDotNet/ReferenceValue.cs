using System;

namespace PaintDotNet;

/// <summary>
/// A reference type compared by value: two instances of the same type are equal when OnEquals says
/// so, and their hash codes then agree (OnGetHashCode). Instances are meant to be immutable, so
/// they can stand as keys and be compared to skip work that would give the same result.
/// </summary>
[Serializable]
internal abstract class ReferenceValue
    : IEquatable<ReferenceValue>
{
    public sealed override bool Equals(object? obj) => Equals(obj as ReferenceValue);

    public bool Equals(ReferenceValue? other)
    {
        if (ReferenceEquals(this, other))
        {
            return true;
        }

        return other is not null && other.GetType() == GetType() && OnEquals(other);
    }

    public sealed override int GetHashCode() => OnGetHashCode();

    /// <summary>
    /// Called only with an instance of this object's own type.
    /// </summary>
    protected abstract bool OnEquals(ReferenceValue other);

    protected abstract int OnGetHashCode();

    public static bool operator ==(ReferenceValue? a, ReferenceValue? b) => a is null ? b is null : a.Equals(b);

    public static bool operator !=(ReferenceValue? a, ReferenceValue? b) => !(a == b);
}
