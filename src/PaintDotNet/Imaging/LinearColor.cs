using PaintDotNet.Utility;
using System.Diagnostics.CodeAnalysis;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an opaque RGB color encoding with linear gamma.
/// </summary>
public readonly struct LinearColor
    : IEquatable<LinearColor>
{
    /// <summary>
    /// The only state: linear-light RGB as three 32-bit floats, with no alpha. Every conversion out
    /// of this type starts from this field.
    /// </summary>
    internal readonly ColorRgb96Float value;
    /// <summary>
    /// Stores the value as given, with no clamping or range check, so out-of-range or non-finite
    /// channels pass through unchanged.
    /// </summary>
    internal LinearColor(ColorRgb96Float color) => value = color;

    /// <inheritdoc />
    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <inheritdoc />
    public bool Equals(LinearColor other) => this.value.Equals(other.value);

    /// <summary>
    /// Gets whether the color objects are equivalent by value.
    /// </summary>
    public static bool operator ==(LinearColor a, LinearColor b) => a.value == b.value;

    /// <summary>
    /// Gets whether the color objects are not equivalent by value.
    /// </summary>
    public static bool operator !=(LinearColor a, LinearColor b) => !(a == b);

    /// <summary>
    /// Gets an equivalent color in the sRGB color space.
    /// </summary>
    public SrgbColor ToSrgb() => new(GammaHelpers.LinearRgbF32ToSrgbRgbF32(this.value));

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColor"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColor(ColorGray16Half color) => new((ColorRgb96Float)color);

    /// <summary>
    /// Gets an equivalent linear interpretation of this color.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColor(ColorGray32Float color) => new((ColorRgb96Float)color);

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColor"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColor(ColorRgb48Half color) => new((ColorRgb96Float)color);

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColor"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColor(ColorRgb64Half color) => new((ColorRgb96Float)color);

    /// <summary>
    /// Gets an equivalent linear interpretation of this color.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColor(ColorRgb96Float color) => new(color);

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColor"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColor(ColorRgb128Float color) => new((ColorRgb96Float)color);

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColor"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    /// <remarks>
    /// This function decodes the sRGB companding curve for each RGB channel.
    /// </remarks>
    public static implicit operator LinearColor(SrgbColor color) => color.ToLinear();

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorPrgba64Half"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorPrgba64Half(LinearColor color) => (ColorPrgba64Half)((ColorRgba128Float)color.value).ToPremultiplied();

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorPrgba128Float"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorPrgba128Float(LinearColor color) => ((ColorRgba128Float)color.value).ToPremultiplied();

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorRgb48Half"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorRgb48Half(LinearColor color) => (ColorRgb48Half)color.value;

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorRgb64Half"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorRgb64Half(LinearColor color) => (ColorRgb64Half)color.value;

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorRgb96Float"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorRgb96Float(LinearColor color) => color.value;

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorRgb128Float"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorRgb128Float(LinearColor color) => (ColorRgb128Float)color.value;

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorRgba64Half"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorRgba64Half(LinearColor color) => (ColorRgba64Half)(ColorRgb48Half)color.value;

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorRgba128Float"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorRgba128Float(LinearColor color) => (ColorRgba128Float)color.value;
}
