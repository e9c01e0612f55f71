/*
 * Identifies an Exif property by its section and tag ID. It gives paths value equality, a hash and
 * a total order, so they can be used as keys or sorted. Equality and ordering both use exactly
 * these two fields, so two paths compare as 0 only when they are equal.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

/// <summary>
/// Identifies an <see cref="ExifPropertyItem"/>; i.e. section and tag ID.
/// </summary>
public readonly struct ExifPropertyPath
    : IEquatable<ExifPropertyPath>,
      IComparable<ExifPropertyPath>,
      IComparable
{
    public ExifSection Section { get; }

    public ushort TagID { get; }

    /// <summary>
    /// Constructs a new <see cref="ExifPropertyPath"/>.
    /// </summary>
    /// <param name="section">The section.</param>
    /// <param name="tagID">The tag ID.</param>
    public ExifPropertyPath(ExifSection section, ushort tagID)
    {
        Section = section;
        TagID = tagID;
    }

    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    public bool Equals(ExifPropertyPath other)
    {
        bool result =
            this.Section == other.Section &&
            this.TagID == other.TagID;

        return result;
    }

    public static bool operator ==(ExifPropertyPath a, ExifPropertyPath b) => a.Equals(b);
    public static bool operator !=(ExifPropertyPath a, ExifPropertyPath b) => !(a == b);

    public override int GetHashCode()
    {
        // Mixes the section's integer value with the tag ID, so equal paths always hash alike.
        return HashCodeUtil.CombineHashCodes((int)Section, TagID);
    }

    public int CompareTo(ExifPropertyPath other)
    {
        // Sorts by section first, compared as ushort, so the lower section value wins whatever the
        // tag IDs are. The ?? chain moves on to the tag ID only when the section comparison gives
        // no result, and ends at 0 when both tie.
        return ((ushort)this.Section).CompareTo((ushort)other.Section).AsNullable() ?? ComparableUtil.AsNullable(this.TagID.CompareTo(other.TagID)) ?? 0;
    }

    int IComparable.CompareTo(object? obj) => ComparableUtil.CompareTo(this, obj);

    public static bool operator <(ExifPropertyPath left, ExifPropertyPath right) => left.CompareTo(right) < 0;
    public static bool operator <=(ExifPropertyPath left, ExifPropertyPath right) => left.CompareTo(right) <= 0;
    public static bool operator >(ExifPropertyPath left, ExifPropertyPath right) => left.CompareTo(right) > 0;
    public static bool operator >=(ExifPropertyPath left, ExifPropertyPath right) => left.CompareTo(right) >= 0;
}
