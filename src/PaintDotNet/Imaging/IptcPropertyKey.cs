using System.Diagnostics;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

/// <summary>
/// Provides a unique identifier for an IPTC property.
/// </summary>
[DebuggerDisplay($"{{{nameof(GetDebuggerDisplay)}(),nq}}")]
public readonly struct IptcPropertyKey
    : IEquatable<IptcPropertyKey>
{
    /// <summary>
    /// Names that are null, empty or only white space are rejected. Such a key has the String key
    /// type.
    /// </summary>
    internal IptcPropertyKey(string propertyName)
    {
        this.ID = Validate.IsNotNullOrWhiteSpace(propertyName, nameof(propertyName));
        this.KeyType = IptcPropertyKeyType.String;
    }

    /// <summary>
    /// Initializes an instance of the <see cref="IptcPropertyKey"/> class.
    /// </summary>
    /// <param name="record">The record number.</param>
    /// <param name="dataset">The dataset within the record.</param>
    public IptcPropertyKey(byte record, byte dataset)
        : this((ushort)((record << 8) + dataset))
    {
    }

    internal IptcPropertyKey(ushort packedRecordAndDataset)
    {
        // The packed number is stored as decimal text, such as "537", so both key types share the
        // string ID and the serialized form.
        this.ID = packedRecordAndDataset.ToString(System.Globalization.CultureInfo.InvariantCulture);
        this.KeyType = IptcPropertyKeyType.UInt16;
    }

    /// <summary>
    /// Takes the ID and key type without any validation. The deserializer uses it to rebuild a key
    /// from a blob.
    /// </summary>
    internal IptcPropertyKey(string id, IptcPropertyKeyType keyType)
    {
        this.ID = id;
        this.KeyType = keyType;
    }

    /// <summary>
    /// Gets the unique identifier for property.
    /// </summary>
    public string ID { get; }

    internal IptcPropertyKeyType KeyType { get; }

    internal object SetValueObject
    {
        get
        {
            object returnObj;

            switch (this.KeyType)
            {
                case IptcPropertyKeyType.String:
                    {
                        // String keys are handed to the metadata writer as a char array, the same
                        // shape EnumerateIptcMetadataReaderItems accepts as a string value.
                        returnObj = this.ID.ToCharArray();
                        break;
                    }

                case IptcPropertyKeyType.UInt16:
                    {
                        // Throws if the ID is not a valid ushort. This can happen only with keys
                        // built by the unvalidated constructor.
                        returnObj = ushort.Parse(this.ID, System.Globalization.CultureInfo.InvariantCulture);
                        break;
                    }

                default:
                    {
                        throw new InvalidOperationException($"Unsupported {nameof(IptcPropertyKeyType)} value: {this.KeyType}.");
                    }
            }

            return returnObj;
        }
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
        return EquatableUtil.Equals<IptcPropertyKey, object>(this, obj);
    }

    /// <summary>
    /// Determines whether the specified <see cref="IptcPropertyKey"/> is equal to the
    /// current object.
    /// </summary>
    /// <param name="other">The object to compare with the current object.</param>
    /// <returns>
    /// <see langword="true"/> if the specified object is equal to the current object;
    /// otherwise, <see langword="false"/>.
    /// </returns>
    public bool Equals(IptcPropertyKey other)
    {
        // IDs are compared ignoring case, so "Caption" and "caption" are the same key when their
        // key types match.
        return
            this.KeyType == other.KeyType &&
            string.Equals(this.ID, other.ID, StringComparison.OrdinalIgnoreCase);
    }

    /// <summary>
    /// Compares two objects for equality.
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator ==(IptcPropertyKey left, IptcPropertyKey right)
    {
        return left.Equals(right);
    }

    /// <summary>
    /// Compares two objects for inequality..
    /// </summary>
    /// <param name="left">The object on the left side of the operator.</param>
    /// <param name="right">The object on the right side of the operator.</param>
    /// <returns><see langword="true"/> if the objects are not equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator !=(IptcPropertyKey left, IptcPropertyKey right)
    {
        return !left.Equals(right);
    }

    /// <summary>
    /// Serves as the default hash function.
    /// </summary>
    /// <returns>A hash code for the current object.</returns>
    public override int GetHashCode()
    {
        // The hash uses the same case-insensitive comparison as Equals, so keys that are equal
        // also hash the same.
        return HashCode.Combine(this.ID.GetHashCode(StringComparison.OrdinalIgnoreCase), this.KeyType);
    }

    /// <summary>
    /// Returns a string that represents the current object.
    /// </summary>
    /// <returns>A string that represents the current object.</returns>
    public override string ToString()
    {
        return this.ID;
    }

    private string GetDebuggerDisplay()
    {
        if (this.KeyType == IptcPropertyKeyType.UInt16)
        {
            ushort value = ushort.Parse(this.ID, System.Globalization.CultureInfo.InvariantCulture);
            int record = value >> 8;
            // Reverses the packing. For example, 537 shows as "537 (2:25)".
            int dataset = value & 0xff;

            return FormattableString.Invariant($"{this.ID} ({record}:{dataset})");
        }
        else
        {
            return this.ToString();
        }
    }
}
