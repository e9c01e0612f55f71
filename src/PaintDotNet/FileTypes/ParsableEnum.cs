using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.FileTypes;

/// <summary>
/// An enum value as an <see cref="IParsable{TSelf}"/>, so that property bags store it as its name
/// and read it back through the same parsing path as other values.
/// </summary>
public readonly struct ParsableEnum<TEnum>
    : IParsable<ParsableEnum<TEnum>>,
      IEquatable<ParsableEnum<TEnum>>
    where TEnum : struct, Enum
{
    public TEnum Value { get; }

    public ParsableEnum(TEnum value)
    {
        this.Value = value;
    }

    public static ParsableEnum<TEnum> Parse(string s, IFormatProvider? provider)
    {
        if (!TryParse(s, provider, out ParsableEnum<TEnum> result))
        {
            throw new FormatException($"'{s}' is not a value of {typeof(TEnum).Name}");
        }

        return result;
    }

    /// <summary>
    /// Takes a member's name (in any case) or a number, as Enum.TryParse does.
    /// </summary>
    public static bool TryParse([NotNullWhen(true)] string? s, IFormatProvider? provider, out ParsableEnum<TEnum> result)
    {
        if (s is not null && Enum.TryParse(s, ignoreCase: true, out TEnum value))
        {
            result = new ParsableEnum<TEnum>(value);
            return true;
        }

        result = default;
        return false;
    }

    public bool Equals(ParsableEnum<TEnum> other) => this.Value.Equals(other.Value);

    public override bool Equals([NotNullWhen(true)] object? obj) => obj is ParsableEnum<TEnum> other && Equals(other);

    public override int GetHashCode() => this.Value.GetHashCode();

    public override string ToString() => this.Value.ToString();
}
