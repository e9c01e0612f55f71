using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an IPTC property value that is an array of strings.
/// </summary>
public sealed class IptcStringArrayValue
    :
        IptcValue,
        IEquatable<IptcStringArrayValue>
{
    private readonly string[] strings;

    /// <summary>
    /// Initializes an instance of the <see cref="IptcStringArrayValue"/> class.
    /// </summary>
    /// <param name="value">The string value that is assigned to the property.</param>
    public IptcStringArrayValue(string[] value)
        : base(IptcValueType.StringArray)
    {
        // The array is copied so the caller cannot change the value after construction. Element
        // strings may still be null, because nothing here checks them.
        this.strings = value.ToArray();
    }

    /// <summary>
    /// Gets the string array value.
    /// </summary>
    public IReadOnlyList<string> Value => this.strings;

    /// <summary>
    /// Returns the internal array itself, so the metadata writer must only read it and never change
    /// it.
    /// </summary>
    internal override object SetValueObject => this.strings;

    /// <summary>
    /// Determines whether the specified object is equal to the current object.
    /// </summary>
    /// <param name="obj">The object to compare with the current object.</param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object;
    /// otherwise, <see langword="false"/>.
    /// </returns>
    public override bool Equals(object? obj)
    {
        return this.Equals(obj as IptcStringArrayValue);
    }

    /// <summary>
    /// Determines whether the specified <see cref="IptcStringArrayValue"/> is equal to the
    /// current object.
    /// </summary>
    /// <param name="other">The object to compare with the current object.</param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object;
    /// otherwise, <see langword="false"/>.
    /// </returns>
    public bool Equals(IptcStringArrayValue? other)
    {
        if (other is null)
        {
            return false;
        }

        if (this.strings.Length != other.strings.Length)
        {
            return false;
        }

        for (int i = 0; i < this.strings.Length; ++i)
        {
            // The strings are compared in order and case-sensitively, so arrays with the same
            // elements in a different order are not equal.
            if (!string.Equals(this.strings[i], other.strings[i], StringComparison.Ordinal))
            {
                return false;
            }
        }

        return true;
    }

    /// <inheritdoc/>
    protected override bool EqualsCore(IptcValue? other)
    {
        return this.Equals(other as IptcStringArrayValue);
    }

    /// <summary>
    /// Compares two objects for equality.
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator ==(IptcStringArrayValue? left, IptcStringArrayValue? right)
    {
        return EquatableUtil.OperatorEquals(left, right);
    }

    /// <summary>
    /// Compares two objects for inequality..
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are not equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator !=(IptcStringArrayValue? left, IptcStringArrayValue? right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
        HashCode hashCode = default;
        hashCode.Add(base.GetHashCode());
        // Uses each string's default hash, which gives the same result for ordinally equal
        // strings, as Equals requires.
        hashCode.AddRange(this.strings);
        return hashCode.ToHashCode();
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        return FormattableString.Invariant($"string[{this.strings.Length}]");
    }
}
