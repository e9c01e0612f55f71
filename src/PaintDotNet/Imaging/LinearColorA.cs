using PaintDotNet.Utility;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an RGBA color encoding with linear gamma.
/// </summary>
public readonly struct LinearColorA
    : IEquatable<LinearColorA>
{
    /// <summary>
    /// Stored unpremultiplied (straight alpha). Premultiplied inputs are divided out on the way in
    /// and multiplied back on the way out.
    /// </summary>
    internal readonly ColorRgba128Float value;
    /// <summary>
    /// No clamping or validation, so alpha outside the range 0 to 1 is kept as given.
    /// </summary>
    internal LinearColorA(ColorRgba128Float color) => this.value = color;

    /// <inheritdoc />
    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <inheritdoc />
    public bool Equals(LinearColorA other) => this.value.Equals(other.value);

    /// <summary>
    /// Gets whether the color objects are equivalent by value.
    /// </summary>
    public static bool operator ==(LinearColorA a, LinearColorA b) => a.value == b.value;

    /// <summary>
    /// Gets whether the color objects are not equivalent by value.
    /// </summary>
    public static bool operator !=(LinearColorA a, LinearColorA b) => !(a == b);

    /// <summary>
    /// Gets an equivalent color in the sRGB color space.
    /// </summary>
    public SrgbColorA ToSrgb() => new(GammaHelpers.LinearRgbaF32ToSrgbRgbaF32(this.value));

    /// <summary>
    /// Drops the alpha channel and keeps RGB exactly as stored. The result is not multiplied by
    /// alpha and does not change with transparency.
    /// </summary>
    internal LinearColor WithoutAlpha() => new(this.value.Rgb);

    /// <summary>
    /// Gets an equivalent linear interpretation of this color.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColorA(ColorGray16Half color) => new((ColorRgba128Float)color);

    /// <summary>
    /// Gets an equivalent linear interpretation of this color.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColorA(ColorGray32Float color) => new((ColorRgba128Float)color);

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColorA"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColorA(ColorPrgba64Half color) => new((ColorRgba128Float)color.ToUnpremultiplied());

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColorA"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColorA(ColorPrgba128Float color) => new(color.ToUnpremultiplied());

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColorA"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColorA(ColorRgb48Half color) => new((ColorRgba128Float)color);

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColorA"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColorA(ColorRgb64Half color) => new((ColorRgba128Float)(ColorRgba64Half)color);

    /// <summary>
    /// Gets an equivalent linear interpretation of this color.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColorA(ColorRgb96Float color) => new((ColorRgba128Float)color);

    /// <summary>
    /// Gets an equivalent linear interpretation of this color.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColorA(ColorRgb128Float color) => new((ColorRgba128Float)color);

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColorA"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColorA(ColorRgba64Half color) => new((ColorRgba128Float)color);

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColorA"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static explicit operator LinearColorA(ColorRgba128Float color) => new(color);

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColorA"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator LinearColorA(LinearColor color) => new((ColorRgba128Float)color);

    /// <summary>
    /// Gets an equivalent color in the <see cref="LinearColorA"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    /// <remarks>
    /// This function decodes the sRGB companding curve for each RGB channel.
    /// </remarks>
    public static explicit operator LinearColorA(SrgbColorA color) => color.ToLinear();

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorPrgba64Half"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorPrgba64Half(LinearColorA color) => (ColorPrgba64Half)color.value.ToPremultiplied();

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorPrgba128Float"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorPrgba128Float(LinearColorA color) => color.value.ToPremultiplied();

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorRgba64Half"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorRgba64Half(LinearColorA color) => (ColorRgba64Half)color.value;

    /// <summary>
    /// Gets an equivalent color in the <see cref="ColorRgba128Float"/> color space.
    /// </summary>
    /// <param name="color">The color to convert from.</param>
    public static implicit operator ColorRgba128Float(LinearColorA color) => color.value;
}
