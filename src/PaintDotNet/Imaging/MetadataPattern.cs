using System.Collections.Generic;
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents a byte representation of a metadata header.
/// </summary>
public struct MetadataPattern
    : IEquatable<MetadataPattern>
{
    private long position;
    private long length;
    private byte[] pattern;
    private byte[] mask;
    private long dataOffset;

    /// <summary>
    /// Gets where to look in the file for the pattern.
    /// </summary>
    public long Position => position;

    /// <summary>
    /// Gets the length of the pattern match.
    /// </summary>
    public long Length => length;

    /// <summary>
    /// Gets a byte array representing the pattern.
    /// </summary>
    public IReadOnlyList<byte> Pattern => pattern;

    /// <summary>
    /// Gets a bit mask for the pattern.
    /// </summary>
    /// <remarks>
    /// If the pattern byte has a corresponding mask of <b>1</b> then <see cref="ImagingFactory.CreateCodecsByContent"/>(*) will do a bitwise AND operation on the pattern byte. The result of the AND operation will then be used for the comparison. If the pattern byte has a corresponding mask of <b>0</b>, no bitwise operation using the AND operator will be performed.
    /// </remarks>
    public IReadOnlyList<byte> Mask => mask;

    /// <summary>
    /// Gets the true offset to the start of the data stream.
    /// </summary>
    public long DataOffset => dataOffset;

    /// <summary>
    /// The pattern and the mask are both read as exactly length bytes from their pointers. The
    /// caller must provide at least that many readable bytes at each pointer.
    /// </summary>
    internal unsafe MetadataPattern(long position, long length, byte* pbPattern, byte* pbMask, long dataOffset)
    {
        // Unlike MetadataHeader, dataOffset is not checked here, so a negative offset is accepted
        // as is.
        Validate.Begin()
            .IsNotNegative(position)
            .IsNotNegative(length)
            .Check();

        this.position = position;
        // Length is stored before the copies because both copies read this.length. The two arrays
        // always have the same size as each other and as Length.
        this.length = length;
        this.dataOffset = dataOffset;

        // Each copy is independent, so the pattern and mask arrays never share storage with the
        // native buffers or with each other.
        this.pattern = ArrayUtil.FromNative(pbPattern, checked((int)this.length));
        this.mask = ArrayUtil.FromNative(pbMask, checked((int)this.length));
    }

    /// <inheritdoc />
    public bool Equals(MetadataPattern other) =>
        position == other.position
        && length == other.length
        && ArrayUtil.Equals(pattern, other.pattern)
        && ArrayUtil.Equals(mask, other.mask)
        && dataOffset == other.dataOffset;

    /// <inheritdoc cref="Equals(MetadataPattern)" />
    public override bool Equals(object? obj) => obj is MetadataPattern other && Equals(other);

    /// <inheritdoc />
    public static bool operator ==(MetadataPattern a, MetadataPattern b) => a.Equals(b);

    /// <inheritdoc />
    public static bool operator !=(MetadataPattern a, MetadataPattern b) => !(a == b);

    /// <inheritdoc />
    public override int GetHashCode() => HashCodeUtil.CombineHashCodes(
        position.GetHashCode(),
        length.GetHashCode(),
        HashCodeUtil.CreateHashCode(pattern),
        HashCodeUtil.CreateHashCode(mask),
        dataOffset.GetHashCode());
}
