using PaintDotNet.HDColorProcessing;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an RGBA sRGB color.
/// </summary>
public readonly struct SrgbColorA
    : IEquatable<SrgbColorA>
{
    /// <summary>
    /// Stores straight, non-premultiplied alpha in gamma-encoded sRGB floats. Premultiplied inputs
    /// are divided out on the way in and re-multiplied on the way out. A colour with zero alpha
    /// therefore cannot keep its RGB through a premultiplied round trip, since every premultiplied
    /// channel is zero.
    /// </summary>
    internal readonly ColorRgba128Float value;

    /// <summary>
    /// Internal; values come only from the conversion operators. Sources without alpha become
    /// opaque through their implicit widening to ColorRgba128Float.
    /// </summary>
    internal SrgbColorA(ColorRgba128Float color)
    {
        this.value = color;
    }

    /// <inheritdoc/>
    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <inheritdoc/>
    public bool Equals(SrgbColorA other) => this.value.Equals(other.value);

    /// <inheritdoc/>
    public static bool operator ==(SrgbColorA a, SrgbColorA b) => a.value == b.value;

    /// <inheritdoc/>
    public static bool operator !=(SrgbColorA a, SrgbColorA b) => !(a == b);

    /// <summary>
    /// Converts the sRGB color to a linear color.
    /// </summary>
    public LinearColorA ToLinear()
    {
        // Alpha is passed through to the linear colour; only the colour channels are decoded. The
        // channels are straight, not premultiplied, so no division by alpha is needed here.
        return new(GammaHelpers.SrgbRgbaF32ToLinearRgbaF32(value));
    }

    /// <summary>
    /// Drops alpha without compositing against any background. A half-transparent red therefore
    /// becomes opaque red, not a blend.
    /// </summary>
    internal SrgbColor WithoutAlpha() => new(this.value.Rgb);

    #region Reverse conversions
    /// <summary>
    /// Converts an 8-bit grayscale color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorGray8 color) => new(color);

    /// <summary>
    /// Converts a 16-bit grayscale color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorGray16 color) => new(color);

    /// <summary>
    /// Converts a half-precision floating-point grayscale color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorGray16Half color) => new(color);

    /// <summary>
    /// Converts a 32-bit floating-point grayscale color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorGray32Float color) => new(color);

    /// <summary>
    /// Converts a 24-bit RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorBgr24 color) => new(color);

    /// <summary>
    /// Converts a 32-bit RGBX color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorBgr32 color) => new((ColorBgr24)color);

    /// <summary>
    /// Converts a 48-bit RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorBgr48 color) => new(color);

    /// <summary>
    /// Converts a 32-bit RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorBgra32 color) => new(color);

    /// <summary>
    /// Converts a GDI+ color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(Color color) => new(color);

    /// <summary>
    /// Converts a 64-bit RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorBgra64 color) => new(color);

    /// <summary>
    /// Converts a 32-bit premultiplied RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorPbgra32 color) => new(((ColorPrgba128Float)color).ToUnpremultiplied());

    /// <summary>
    /// Converts a 64-bit premultiplied RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorPbgra64 color) => new(((ColorPrgba128Float)color).ToUnpremultiplied());

    /// <summary>
    /// Converts a 32-bit premultiplied RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorPrgba32 color) => new(((ColorPrgba128Float)color).ToUnpremultiplied());

    /// <summary>
    /// Converts a 64-bit premultiplied RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorPrgba64 color) => new(((ColorPrgba128Float)color).ToUnpremultiplied());

    /// <summary>
    /// Converts a half-precision floating-point premultiplied RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorPrgba64Half color) => new(((ColorPrgba128Float)color).ToUnpremultiplied());

    /// <summary>
    /// Converts a 32-bit floating-point premultiplied RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorPrgba128Float color) => new(color.ToUnpremultiplied());

    /// <summary>
    /// Converts a 24-bit RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgb24 color) => new(color);

    /// <summary>
    /// Converts a 32-bit RGBX color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgb32 color) => new((ColorRgb24)color);

    /// <summary>
    /// Converts a 48-bit RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgb48 color) => new(color);

    /// <summary>
    /// Converts a half-precision floating-point RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgb48Half color) => new(color);

    /// <summary>
    /// Converts a 64-bit RGBX color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgb64 color) => new((ColorRgba64)color);

    /// <summary>
    /// Converts a half-precision floating-point RGBX color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgb64Half color) => new((ColorRgba64Half)color);

    /// <summary>
    /// Converts a 32-bit RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgba32 color) => new(color);

    /// <summary>
    /// Converts a 64-bit RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgba64 color) => new(color);

    /// <summary>
    /// Converts a half-precision floating-point RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgba64Half color) => new(color);

    /// <summary>
    /// Converts a 32-bit floating-point RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgb96Float color) => new(color);

    /// <summary>
    /// Converts a 32-bit floating-point RGBX color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgb128Float color) => new(color);

    /// <summary>
    /// Converts a 32-bit floating-point RGBA color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(ColorRgba128Float color) => new(color);

    /// <summary>
    /// Converts an opaque sRGB color to an RGBA sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator SrgbColorA(SrgbColor color) => new((ColorRgba128Float)(ColorRgb96Float)color);

    /// <summary>
    /// Converts a linear color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColorA(LinearColorA color) => color.ToSrgb();
    #endregion

    #region Forward conversions
    /// <summary>
    /// Converts an sRGB color to a 32-bit RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorBgra32(SrgbColorA color) => ColorBgra32.Round(color.value, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a GDI+ color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator Color(SrgbColorA color) => (ColorBgra32)color;

    /// <summary>
    /// Converts an sRGB color to a 64-bit RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorBgra64(SrgbColorA color) => ColorBgra64.Round(color.value, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 32-bit premultiplied BGRA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPbgra32(SrgbColorA color) => ColorPbgra32.Round((ColorPrgba128Float)color, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 64-bit premultiplied BGRA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPbgra64(SrgbColorA color) => ColorPbgra64.Round((ColorPrgba128Float)color, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 32-bit premultiplied RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPrgba32(SrgbColorA color) => ColorPrgba32.Round((ColorPrgba128Float)color, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 64-bit premultiplied RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPrgba64(SrgbColorA color) => ColorPrgba64.Round((ColorPrgba128Float)color, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a half-precision floating-point premultiplied RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPrgba64Half(SrgbColorA color) => (ColorPrgba64Half)(ColorPrgba128Float)color;

    /// <summary>
    /// Converts an sRGB color to a 32-bit floating-point premultiplied RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPrgba128Float(SrgbColorA color) => ((ColorRgba128Float)color).ToPremultiplied();

    /// <summary>
    /// Converts an sRGB color to a 32-bit RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgba32(SrgbColorA color) => ColorRgba32.Round(color.value, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 64-bit RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgba64(SrgbColorA color) => ColorRgba64.Round(color.value, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a half-precision floating-point RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgba64Half(SrgbColorA color) => (ColorRgba64Half)color.value;

    /// <summary>
    /// Converts an sRGB color to a 32-bit floating-point RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgba128Float(SrgbColorA color) => color.value;
    #endregion
}
