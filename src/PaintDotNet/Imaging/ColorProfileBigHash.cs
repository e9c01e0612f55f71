using System;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

/// <summary>
/// A structure that can be used to hold and compare a fixed-size hash of a color profile file.
/// It is expected that the hash is cryptographically strong.
/// </summary>
internal readonly struct ColorProfileBigHash
    : IEquatable<ColorProfileBigHash>
{
    /// <summary>
    /// Gets an empty hash.
    /// </summary>
    public static ColorProfileBigHash Empty => default;

    /// <summary>
    /// The full 128-bit value is kept so equality compares the whole hash rather than a truncated
    /// one; the default value is all zero and is what Empty returns.
    /// </summary>
    private readonly UInt128 value;

    internal ColorProfileBigHash(UInt128 value)
    {
        this.value = value;
    }

    /// <inheritdoc/>
    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <inheritdoc/>
    public bool Equals(ColorProfileBigHash other) => this == other;

    /// <summary>
    /// Determines if two <see cref="ColorProfileBigHash"/> are equal. Uses ordinal
    /// comparison.
    /// </summary>
    /// <param name="value1">The first value.</param>
    /// <param name="value2">The second value.</param>
    /// <returns>True if <paramref name="value1"/> is equal to <paramref name="value2"/>, false otherwise.</returns>
    public static bool operator ==(ColorProfileBigHash value1, ColorProfileBigHash value2)
    {
        // Equality is plain value comparison of the stored hash, so two profiles that differ only
        // outside the logical byte ranges compare equal when hashed with the logical helpers.
        return value1.value == value2.value;
    }

    /// <summary>
    /// Determines if two <see cref="ColorProfileBigHash"/> are different. Uses ordinal
    /// comparison.
    /// </summary>
    /// <param name="value1">The first value.</param>
    /// <param name="value2">The second value.</param>
    /// <returns>True if <paramref name="value1"/> is not equal to <paramref name="value2"/>, false otherwise.</returns>
    public static bool operator !=(ColorProfileBigHash value1, ColorProfileBigHash value2)
    {
        return value1.value != value2.value;
    }

    /// <summary>
    /// Gets the internal value.
    /// </summary>
    /// <param name="value">The value.</param>
    public static explicit operator UInt128(ColorProfileBigHash value)
    {
        return value.value;
    }

    /// <inheritdoc/>
    public override int GetHashCode()
    {
        // This folds 128 bits into 32, so equal hash codes do not imply equal values; Equals must
        // still be used after a hash match.
        return value.GetHashCode();
    }
}
