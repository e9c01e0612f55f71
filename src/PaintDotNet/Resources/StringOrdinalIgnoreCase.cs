namespace PaintDotNet.Resources;

/// <summary>
/// A string that compares and hashes ordinally, ignoring case, for use in dictionary keys. A null
/// string is a value too: it equals only another null.
/// </summary>
internal readonly struct StringOrdinalIgnoreCase(string? value)
    : IEquatable<StringOrdinalIgnoreCase>
{
    public string? Value => value;

    public static explicit operator StringOrdinalIgnoreCase(string? value) => new(value);

    public bool Equals(StringOrdinalIgnoreCase other) => string.Equals(value, other.Value, StringComparison.OrdinalIgnoreCase);

    public override bool Equals(object? obj) => obj is StringOrdinalIgnoreCase other && Equals(other);

    public override int GetHashCode() => value is null ? 0 : StringComparer.OrdinalIgnoreCase.GetHashCode(value);
}
