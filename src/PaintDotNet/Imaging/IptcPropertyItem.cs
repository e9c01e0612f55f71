using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an IPTC metadata property keyed by a <see cref="IptcPropertyKey"/> instance.
/// </summary>
[DebuggerDisplay($"Key = {{{nameof(Key)}}}, Value = {{{nameof(Value)}}}")]
public sealed class IptcPropertyItem
    : IEquatable<IptcPropertyItem>
{
    /// <summary>
    /// Initializes an instance of the <see cref="IptcPropertyItem"/> class.
    /// </summary>
    /// <param name="key">The unique identifier for this property.</param>
    /// <param name="value">The actual value associated with this property.</param>
    public IptcPropertyItem(IptcPropertyKey key, IptcValue value)
    {
        // The key is a struct and cannot be null, so only the value is checked.
        this.Key = key;
        this.Value = Validate.IsNotNull(value, nameof(value));
    }

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object;
    /// otherwise, <see langword="false"/>.
    /// </returns>
    public override bool Equals([NotNullWhen(true)] object? obj)
    {
        return EquatableUtil.Equals<IptcPropertyItem, object>(this, obj);
    }

    /// <summary>
    /// Determines whether the specified <see cref="IptcPropertyItem"/> is equal to the
    /// current object.
    /// </summary>
    /// <param name="other">The object to compare with the current object.</param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object;
    /// otherwise, <see langword="false"/>.
    /// </returns>
    public bool Equals(IptcPropertyItem? other)
    {
        // Both the key and the value must match. Key IDs are compared without regard to case,
        // while values use their own type-specific equality.
        return
            other is not null &&
            this.Key == other.Key &&
            this.Value == other.Value;
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
        // Only the key is hashed. Items with equal keys but different values share a hash code,
        // which still agrees with Equals.
        return HashCode.Combine(Key);
    }

    /// <summary>
    /// Compares two objects for equality.
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator ==(IptcPropertyItem? left, IptcPropertyItem? right)
    {
        return EquatableUtil.OperatorEquals(left, right);
    }

    /// <summary>
    /// Compares two objects for inequality..
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are not equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator !=(IptcPropertyItem? left, IptcPropertyItem? right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Gets the unique identifier for this property value.
    /// </summary>
    public IptcPropertyKey Key { get; }

    /// <summary>
    /// Gets the actual value associated with this property.
    /// </summary>
    public IptcValue Value { get; }
}
