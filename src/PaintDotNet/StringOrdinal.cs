namespace PaintDotNet;

/// <summary>
/// A string that compares and hashes ordinally (case-sensitive), for use in dictionary and set
/// keys and in tuples that are keys. A null string is a value too: it equals only another null.
/// </summary>
internal readonly struct StringOrdinal(string? value)
    : IEquatable<StringOrdinal>
{
    public string? Value => value;

    public static implicit operator StringOrdinal(string? value) => new(value);

    public static implicit operator string?(StringOrdinal value) => value.Value;

    public bool Equals(StringOrdinal other) => string.Equals(value, other.Value, StringComparison.Ordinal);

    public override bool Equals(object? obj) => obj is StringOrdinal other && Equals(other);

    public override int GetHashCode() => value is null ? 0 : StringComparer.Ordinal.GetHashCode(value);

    public override string? ToString() => value;
}
