/*
 * Names an Exif property path. Equality, hashing and ordering use the path and compare the name
 * without regard to case, so keys that differ only in the name's casing are equal and hash alike.
 * A key converts implicitly to its path, so it can be passed wherever a path is expected.
 */
namespace PaintDotNet.Imaging;

public readonly struct ExifPropertyKey :
    IEquatable<ExifPropertyKey>,
    IComparable<ExifPropertyKey>,
    IComparable
{
    public ExifPropertyPath Path { get; }

    public string Name { get; }

    public ExifPropertyKey(
        string name,
        ExifPropertyPath path)
    {
        this.Name = name;
        this.Path = path;
    }

    public ExifPropertyKey(
        string name,
        ExifSection section,
        ushort tagID)
    {
        this.Name = name;
        this.Path = new ExifPropertyPath(section, tagID);
    }

    /// <summary>
    /// The name comparison ignores case, so "Orientation" and "ORIENTATION" with the same path are
    /// equal; a null name equals only another null name.
    /// </summary>
    public bool Equals(ExifPropertyKey other) => this.Path.Equals(other.Path) && string.Equals(this.Name, other.Name, StringComparison.OrdinalIgnoreCase);

    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    public static bool operator ==(ExifPropertyKey a, ExifPropertyKey b) => a.Equals(b);

    public static bool operator !=(ExifPropertyKey a, ExifPropertyKey b) => !(a == b);

    /// <summary>
    /// The name is hashed with the same case-insensitive comparer that Equals uses, and a null name
    /// contributes 0, which keeps the hash consistent with Equals.
    /// </summary>
    public override int GetHashCode() => HashCodeUtil.CombineHashCodes(this.Path.GetHashCode(), this.Name is null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(this.Name));

    public static implicit operator ExifPropertyPath(ExifPropertyKey key) => key.Path;

    /// <summary>
    /// Orders by path first; only keys with equal paths are ordered by case-insensitive name, with
    /// a null name sorting before any other name.
    /// </summary>
    public int CompareTo(ExifPropertyKey other)
    {
        int pathResult = this.Path.CompareTo(other.Path);
        return pathResult.AsNullable() ?? string.Compare(this.Name, other.Name, StringComparison.OrdinalIgnoreCase).AsNullable().GetValueOrDefault();
    }

    int IComparable.CompareTo(object? obj) => ComparableUtil.CompareTo(this, obj);

    public static bool operator <(ExifPropertyKey left, ExifPropertyKey right) => left.CompareTo(right) < 0;

    public static bool operator <=(ExifPropertyKey left, ExifPropertyKey right) => left.CompareTo(right) <= 0;

    public static bool operator >(ExifPropertyKey left, ExifPropertyKey right) => left.CompareTo(right) > 0;

    public static bool operator >=(ExifPropertyKey left, ExifPropertyKey right) => left.CompareTo(right) >= 0;
}
