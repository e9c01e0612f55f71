using System;
using System.Collections.Generic;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Numerics;
using System.Runtime.CompilerServices;
using static PaintDotNet.Diagnostics.Validate;

namespace PaintDotNet.Imaging;

/// <summary>
/// Contains the data for an Exif value. It does <b>not</b> contain the data
/// for an Exif property; i.e. it does <b>not</b> include the section ID and
/// tag ID.
/// </summary>
public sealed class ExifValue
    : IEquatable<ExifValue>,
      IComparable<ExifValue>,
      IComparable
{
    /// <summary>
    /// The Exif type of the data.
    /// </summary>
    public ExifValueType Type { get; }

    /// <summary>
    /// The data, not including a header for the value's tag ID or type.
    /// </summary>
    /// <remarks>
    /// For <see cref="ExifValueType.Byte"/>, <see cref="ExifValueType.Ascii"/>,
    /// <see cref="ExifValueType.SByte"/>, and <see cref="ExifValueType.Undefined"/>,
    /// the value is a byte array. No endianness conversion is needed.
    /// <br/>
    /// For <see cref="ExifValueType.Short"/>, <see cref="ExifValueType.SShort"/>,
    /// <see cref="ExifValueType.Long"/>, <see cref="ExifValueType.SLong"/>,
    /// <see cref="ExifValueType.Float"/>, and <see cref="ExifValueType.Ifd"/>,
    /// the value is mangled. The bytes need to be converted from little-endian to
    /// big-endian, or vice versa.
    /// <br/>
    /// For <see cref="ExifValueType.Rational"/>, <see cref="ExifValueType.SRational"/>,
    /// and <see cref="ExifValueType.Double"/>, the value is mangled and also
    /// aggregated. The bytes need to be converted from little-endian to big-endian,
    /// or vice versa. Two <see cref="ExifValueType.Long"/> or <see cref="ExifValueType.SLong"/>
    /// values (4 bytes each) are in order, constituting the 8 bytes of the aggregate.
    /// </remarks>
    public IReadOnlyList<byte> Data { get; }

    /// <summary>
    /// Constructs a new instance of an <see cref="ExifValue"/>.
    /// </summary>
    /// <param name="type">The <see cref="ExifValueType"/> of this value.</param>
    /// <param name="data">
    /// The raw data. This will be copied.
    /// <br/>
    /// For endianness details, see <see cref="Data"/>.
    /// </param>
    /// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
    public ExifValue(ExifValueType type, byte[] data)
    {
        this.Type = type;
        // Copied so later changes to the caller's array never reach this value.
        this.Data = data.ToArray(); // defensive copy
    }

    /// <summary>
    /// Constructs a new instance of an <see cref="ExifValue"/>.
    /// </summary>
    /// <param name="type">The <see cref="ExifValueType"/> of this value.</param>
    /// <param name="data">
    /// The raw data. This will be copied.
    /// <br/>
    /// For endianness details, see <see cref="Data"/>.
    /// </param>
    /// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
    public ExifValue(ExifValueType type, IEnumerable<byte> data)
    {
        this.Type = type;
        this.Data = data.ToArray(); // defensive copy
    }

    /// <summary>
    /// Constructs a new instance of an <see cref="ExifValue"/>.
    /// </summary>
    /// <param name="type">The <see cref="ExifValueType"/> of this value.</param>
    /// <param name="data">
    /// The raw data. This will be copied.
    /// <br/>
    /// For endianness details, see <see cref="Data"/>.
    /// </param>
    /// <exception cref="ArgumentNullException"><paramref name="data"/> is null.</exception>
    public ExifValue(ExifValueType type, ReadOnlySpan<byte> data)
    {
        this.Type = type;
        this.Data = data.ToArray()!;
    }

    /// <summary>
    /// Constructs a new instance of an <see cref="ExifValue"/>.
    /// </summary>
    /// <param name="type">The <see cref="ExifValueType"/> of this value.</param>
    /// <param name="data">
    /// The raw data. This will NOT be copied. When this method returns, you must no longer
    /// have a reference to this array.
    /// <br/>
    /// For endianness details, see <see cref="Data"/>.
    /// </param>
    internal ExifValue(ExifValueType type, ref byte[] data)
    {
        Type = type;
        // Takes ownership of the caller's array without copying; nulling the reference keeps the
        // caller from mutating shared data.
        Data = IsNotNull(data);
        data = null;
    }

    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    public bool Equals(ExifValue? other)
    {
        if (other is null)
        {
            return false;
        }

        if (object.ReferenceEquals(this, other))
        {
            return true;
        }

        if (this.Type != other.Type)
        {
            return false;
        }

        // Compares every byte, so two values of the same type but different lengths are never
        // equal.
        if (!this.Data.SequenceEqual(other.Data))
        {
            return false;
        }

        return true;
    }

    public static bool operator ==(ExifValue? a, ExifValue? b) => EquatableUtil.OperatorEquals(a, b);
    public static bool operator !=(ExifValue? a, ExifValue? b) => !(a == b);

    /// <summary>
    /// Only the first 16 bytes feed the hash, so long values that differ later collide but still
    /// compare unequal through Equals.
    /// </summary>
    public override int GetHashCode()
    {
        // Type seeds the hash, matching Equals which rejects values of differing types.
        int hashCode = (int)this.Type;

        var data = this.Data;
        var count = data.Count;
        var max = Math.Min(16, count);
        for (int i = 0; i < max; i++)
        {
            byte b = data[i];
            hashCode = HashCodeUtil.CombineHashCodes(hashCode, b);
        }

        return hashCode;
    }

    /// <summary>
    /// Orders by bytes first, then by Type, so values compare as 0 only when Equals returns true.
    /// </summary>
    public int CompareTo(ExifValue? other)
    {
        if (other is null)
        {
            return 1;
        }

        var thisBytes = this.Data;
        var otherBytes = other.Data;

        var thisLength = thisBytes.Count;
        var otherLength = otherBytes.Count;

        var commonLength = Math.Min(thisLength, otherLength);
        for (int i = 0; i < commonLength; i++)
        {
            int byteCompare = thisBytes[i].CompareTo(otherBytes[i]);
            if (byteCompare != 0)
            {
                return byteCompare;
            }
        }

        // With a shared prefix the shorter value sorts first; for example, bytes {1,2} sort before
        // {1,2,0}.
        if (thisLength != otherLength)
        {
            return thisLength < otherLength ? -1 : 1;
        }

        return this.Type.CompareTo(other.Type);
    }

    int IComparable.CompareTo(object? obj) => ComparableUtil.CompareTo(this, obj);

    /// <summary>
    /// A null operand sorts before any non-null value, and two nulls compare equal.
    /// </summary>
    public static bool operator <(ExifValue? left, ExifValue? right) => left is null ? right is not null : left.CompareTo(right) < 0;
    public static bool operator <=(ExifValue? left, ExifValue? right) => left is null || left.CompareTo(right) <= 0;
    public static bool operator >(ExifValue? left, ExifValue? right) => left is not null && left.CompareTo(right) > 0;
    public static bool operator >=(ExifValue? left, ExifValue? right) => left is null ? right is null : left.CompareTo(right) >= 0;
}
