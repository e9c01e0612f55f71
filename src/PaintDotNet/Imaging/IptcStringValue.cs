using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an IPTC property value that is a string.
/// </summary>
public sealed class IptcStringValue
    : IptcValue,
      IEquatable<IptcStringValue>
{
    /// <summary>
    /// Initializes an instance of the <see cref="IptcStringValue"/> class.
    /// </summary>
    /// <param name="value">The string value that is assigned to the property.</param>
    public IptcStringValue(string value)
        : base(IptcValueType.String)
    {
        // A null string is rejected, so Value is never null. An empty string is allowed.
        this.Value = Validate.IsNotNull(value, nameof(value));
    }

    /// <summary>
    /// Gets the string value.
    /// </summary>
    public string Value { get; }

    internal override object SetValueObject => this.Value;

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
        return this.Equals(obj as IptcStringValue);
    }

    /// <summary>
    /// Determines whether the specified <see cref="IptcStringValue"/> is equal to the
    /// current object.
    /// </summary>
    /// <param name="other">The object to compare with the current object.</param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object;
    /// otherwise, <see langword="false"/>.;
    /// </returns>
    public bool Equals(IptcStringValue? other)
    {
        return
            other is not null &&
            this.Value.Equals(other.Value, StringComparison.Ordinal);
    }

    /// <inheritdoc/>
    protected override bool EqualsCore(IptcValue? other)
    {
        return this.Equals(other as IptcStringValue);
    }

    /// <summary>
    /// Compares two objects for equality.
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator ==(IptcStringValue? left, IptcStringValue? right)
    {
        return EquatableUtil.OperatorEquals(left, right);
    }

    /// <summary>
    /// Compares two objects for inequality..
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are not equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator !=(IptcStringValue? left, IptcStringValue? right)
    {
        return !(left == right);
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
        return
            HashCode.Combine(
                base.GetHashCode(),
                this.Value.GetHashCode(StringComparison.Ordinal));
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        return this.Value;
    }
}
