/*
 * Immutable pairing of an Exif path (section and tag ID) with a non-null ExifValue. Equality and
 * ordering both compare the path first and the value second, so items sort by path, and items with
 * equal paths sort by value. Null is accepted by the comparison operators and ranks below every
 * item.
 */
using PaintDotNet.Diagnostics;

namespace PaintDotNet.Imaging;

/// <summary>
/// An Exif property item contains a single-valued chunk of Exif metadata, along
/// with its type code.
/// </summary>
public sealed class ExifPropertyItem
    : IEquatable<ExifPropertyItem>,
      IComparable<ExifPropertyItem>,
      IComparable
{
    public ExifPropertyPath Path { get; }

    public ExifValue Value { get; }

    public ExifPropertyItem(
        ExifSection section,
        ushort tagID,
        ExifValue value)
        : this(new ExifPropertyPath(section, tagID), value)
    {
    }

    public ExifPropertyItem(
        ExifPropertyPath path,
        ExifValue value)
    {
        this.Path = path;
        // Value must not be null; Equals, GetHashCode and CompareTo all use it without a null
        // check.
        this.Value = Validate.IsNotNull(value);
    }

    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Two items are equal only when both path and value are equal; the reference check skips the
    /// field comparisons when both sides are the same instance.
    /// </summary>
    public bool Equals(ExifPropertyItem? other)
    {
        if (other is null)
        {
            return false;
        }

        if (ReferenceEquals(this, other))
        {
            return true;
        }

        if (this.Path != other.Path)
        {
            return false;
        }

        if (this.Value != other.Value)
        {
            return false;
        }

        return true;
    }

    public static bool operator ==(ExifPropertyItem? a, ExifPropertyItem? b) => EquatableUtil.OperatorEquals(a, b);

    public static bool operator !=(ExifPropertyItem? a, ExifPropertyItem? b) => !(a == b);

    /// <summary>
    /// Built from the same two fields that Equals compares, so equal items hash alike.
    /// </summary>
    public override int GetHashCode() => HashCodeUtil.CombineHashCodes(this.Path.GetHashCode(), this.Value.GetHashCode());

    /// <summary>
    /// A null argument ranks below this item. The value comparison is used only when the paths
    /// compare equal.
    /// </summary>
    public int CompareTo(ExifPropertyItem? other)
    {
        if (other is null)
        {
            return 1;
        }

        int pathResult = Path.CompareTo(other.Path);
        return pathResult.AsNullable() ?? Value.CompareTo(other.Value).AsNullable().GetValueOrDefault();
    }

    int IComparable.CompareTo(object? obj) => ComparableUtil.CompareTo(this, obj);

    /// <summary>
    /// Null sorts first, so null &lt; item is true, item &lt; null is false and null &lt; null is
    /// false.
    /// </summary>
    public static bool operator <(ExifPropertyItem? left, ExifPropertyItem? right) => 
        left is not null ? left.CompareTo(right) < 0 : right is not null;

    public static bool operator <=(ExifPropertyItem? left, ExifPropertyItem? right) =>
        left is null || !(left.CompareTo(right) > 0);

    public static bool operator >(ExifPropertyItem? left, ExifPropertyItem? right) =>
        left is not null && left.CompareTo(right) > 0;

    /// <summary>
    /// Null is &gt;= only null; any non-null item is &gt;= null because CompareTo returns 1 for it.
    /// </summary>
    public static bool operator >=(ExifPropertyItem? left, ExifPropertyItem? right) =>
        left is not null ? left.CompareTo(right) >= 0 : right is null;
}
