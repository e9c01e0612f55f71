using System.Collections.Generic;
using System.Linq;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an IPTC property value that is a byte array.
/// </summary>
public sealed class IptcByteArrayValue
    : IptcValue,
      IEquatable<IptcByteArrayValue>
{
    private readonly byte[] value;

    /// <summary>
    /// Initializes an instance of the <see cref="IptcByteArrayValue"/> class.
    /// </summary>
    /// <param name="value">The array of bytes that is the value.</param>
    public IptcByteArrayValue(byte[] value)
        : base(IptcValueType.ByteArray)
    {
        // The array is copied so later changes to the caller's array cannot alter this value or
        // its hash code.
        this.value = value.ToArray();
    }

    /// <summary>
    /// Initializes an instance of the <see cref="IptcByteArrayValue"/> class.
    /// </summary>
    /// <param name="value">The sequence of bytes that is the value.</param>
    public IptcByteArrayValue(IEnumerable<byte> value)
        : base(IptcValueType.ByteArray)
    {
        // Materializes the sequence once, so a lazy or changing source is read only at
        // construction.
        this.value = value.ToArray();
    }

    /// <summary>
    /// Initializes an instance of the <see cref="IptcByteArrayValue"/> class.
    /// </summary>
    /// <param name="value">The sequence of bytes that is the value.</param>
    public IptcByteArrayValue(ReadOnlySpan<byte> value)
        : base(IptcValueType.ByteArray)
    {
        // Copies out of the span, because the span's memory may not outlive this call.
        this.value = value.ToArray();
    }

    /// <summary>
    /// Gets the byte array value.
    /// </summary>
    public IReadOnlyList<byte> Value => this.value;

    /// <summary>
    /// Hands out the internal array itself, so the metadata writer must only read it and never
    /// change it.
    /// </summary>
    internal override object SetValueObject => this.value;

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
        return this.Equals(obj as IptcByteArrayValue);
    }

    /// <summary>
    /// Determines whether the specified <see cref="IptcByteArrayValue"/> is equal to the
    /// current object.
    /// </summary>
    /// <param name="other">The object to compare with the current object.</param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object;
    /// otherwise, <see langword="false"/>.
    /// </returns>
    public bool Equals(IptcByteArrayValue? other)
    {
        // Compares the bytes element by element, so two distinct arrays with the same contents are
        // equal.
        return
            other is not null &&
            this.AsSpan().SequenceEqual(other.AsSpan());
    }

    /// <inheritdoc/>
    protected override bool EqualsCore(IptcValue? other)
    {
        return this.Equals(other as IptcByteArrayValue);
    }

    /// <summary>
    /// Compares two objects for equality.
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator ==(IptcByteArrayValue? left, IptcByteArrayValue? right)
    {
        return EquatableUtil.OperatorEquals(left, right);
    }

    /// <summary>
    /// Compares two objects for inequality..
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are not equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator !=(IptcByteArrayValue? left, IptcByteArrayValue? right)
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
        // Hashes the byte contents rather than the array reference, matching the content-based
        // equality above.
        hashCode.AddBytes(this.AsSpan());
        return hashCode.ToHashCode();
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        // Shows only the length, for example "byte[12]", so large binary payloads stay out of
        // debug output.
        return FormattableString.Invariant($"byte[{this.value.Length}]");
    }

    internal ReadOnlySpan<byte> AsSpan()
    {
        return this.value;
    }
}
