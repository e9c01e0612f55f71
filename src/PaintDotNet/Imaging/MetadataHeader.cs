using System.Collections.Generic;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents the file header for an image file format.
/// </summary>
public struct MetadataHeader
    : IEquatable<MetadataHeader>
{
    private long position;
    private byte[] header;
    private long dataOffset;

    /// <summary>
    /// Gets where in the file the header is found.
    /// </summary>
    public long Position => position;

    /// <summary>
    /// Gets a byte array representing the header.
    /// </summary>
    public IReadOnlyList<byte> Header => header;

    /// <summary>
    /// Gets the true offset to the start of the data stream.
    /// </summary>
    public long DataOffset => dataOffset;

    /// <summary>
    /// The header bytes are copied out of native memory into a managed array. The pointer only has
    /// to stay valid during this call and is not kept.
    /// </summary>
    internal unsafe MetadataHeader(long position, byte* pHeader, int headerLength, long dataOffset)
    {
        // All three values are checked before any field is assigned, so a failed check leaves
        // nothing half set. A zero length is allowed.
        Validate.Begin()
            .IsNotNegative(position)
            .IsNotNegative(headerLength)
            .IsNotNegative(dataOffset)
            .Check();

        this.position = position;
        // Equality and the hash both use the contents of this array, not its reference. Two
        // headers read separately therefore compare equal when their bytes match.
        this.header = ArrayUtil.FromNative(pHeader, headerLength);
        this.dataOffset = dataOffset;
    }

    /// <inheritdoc />
    public bool Equals(MetadataHeader other) => position == other.position && ArrayUtil.Equals(header, other.header) && dataOffset == other.dataOffset;

    /// <inheritdoc cref="Equals(MetadataHeader)" />
    public override bool Equals(object? obj) => obj is MetadataHeader other && Equals(other);

    /// <inheritdoc />
    public static bool operator ==(MetadataHeader a, MetadataHeader b) => a.Equals(b);

    /// <inheritdoc />
    public static bool operator !=(MetadataHeader a, MetadataHeader b) => !(a == b);

    /// <inheritdoc />
    public override int GetHashCode() => HashCodeUtil.CombineHashCodes(position.GetHashCode(), HashCodeUtil.CreateHashCode(header), dataOffset.GetHashCode());
}
