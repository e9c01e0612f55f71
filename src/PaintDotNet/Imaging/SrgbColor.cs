using PaintDotNet.HDColorProcessing;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Drawing;

namespace PaintDotNet.Imaging;

/// <summary>
/// Represents an opaque sRGB color.
/// </summary>
public readonly struct SrgbColor
    : IEquatable<SrgbColor>
{
    /// <summary>
    /// The colour is held as unclamped 32-bit floats in gamma-encoded sRGB, with no alpha. Every
    /// conversion out starts from this value, so integer outputs are rounded once here and never
    /// round-tripped through another integer layout.
    /// </summary>
    internal readonly ColorRgb96Float value;

    /// <summary>
    /// Internal so callers build values only through the conversion operators. Each source layout
    /// converts to ColorRgb96Float implicitly, and any alpha or padding channel in the source is
    /// dropped.
    /// </summary>
    internal SrgbColor(ColorRgb96Float color)
    {
        this.value = color;
    }

    /// <inheritdoc/>
    public override bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <inheritdoc/>
    public bool Equals(SrgbColor other) => this.value.Equals(other.value);

    /// <inheritdoc/>
    public static bool operator ==(SrgbColor a, SrgbColor b) => a.value == b.value;

    /// <inheritdoc/>
    public static bool operator !=(SrgbColor a, SrgbColor b) => !(a == b);

    /// <summary>
    /// Converts the sRGB color to a linear color.
    /// </summary>
    public LinearColor ToLinear()
    {
        // The transfer curve is applied to the stored float channels directly, so no integer
        // quantisation happens on the way to linear light.
        return new(GammaHelpers.SrgbRgbF32ToLinearRgbF32(value));
    }

    #region Reverse conversions
    /// <summary>
    /// Converts an 8-bit grayscale color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorGray8 color) => new(color);

    /// <summary>
    /// Converts a 16-bit grayscale color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorGray16 color) => new(color);

    /// <summary>
    /// Converts a half-precision floating-point grayscale color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorGray16Half color) => new(color);

    /// <summary>
    /// Converts a 32-bit floating-point grayscale color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorGray32Float color) => new(color);

    /// <summary>
    /// Converts a 24-bit RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator SrgbColor(ColorBgr24 color) => new(color);

    /// <summary>
    /// Converts a 32-bit RGBX color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorBgr32 color) => new((ColorBgr24)color);

    /// <summary>
    /// Converts a 48-bit RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorBgr48 color) => new(color);

    /// <summary>
    /// Converts a 24-bit RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorRgb24 color) => new(color);

    /// <summary>
    /// Converts a 32-bit RGBX color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorRgb32 color) => new((ColorRgb24)color);

    /// <summary>
    /// Converts a 48-bit RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorRgb48 color) => new(color);

    /// <summary>
    /// Converts a half-precision floating-point RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorRgb48Half color) => new(color);

    /// <summary>
    /// Converts a 64-bit RGBX color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorRgb64 color) => new((ColorRgb48)color);

    /// <summary>
    /// Converts a half-precision floating-point RGBX color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorRgb64Half color) => new((ColorRgb96Float)color);

    /// <summary>
    /// Converts a 32-bit floating-point RGB color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorRgb96Float color) => new(color);

    /// <summary>
    /// Converts a 32-bit floating-point RGBX color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(ColorRgb128Float color) => new((ColorRgb96Float)color);

    /// <summary>
    /// Converts a linear color to an sRGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static explicit operator SrgbColor(LinearColor color) => color.ToSrgb();

    #endregion

    #region Forward conversions
    /// <summary>
    /// Converts an sRGB color to a 24-bit RGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorBgr24(SrgbColor color) => ColorBgr24.Round(color.value, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 32-bit RGBX color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorBgr32(SrgbColor color) => (ColorBgr24)color;

    /// <summary>
    /// Converts an sRGB color to a 48-bit RGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorBgr48(SrgbColor color) => ColorBgr48.Round(color.value, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 32-bit BGRA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorBgra32(SrgbColor color) => (ColorBgr24)color;

    /// <summary>
    /// Converts an sRGB color to a GDI+ color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator Color(SrgbColor color) => (ColorBgra32)color;

    /// <summary>
    /// Converts an sRGB color to a 64-bit BGRA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorBgra64(SrgbColor color) => (ColorBgr48)color;

    /// <summary>
    /// Converts an sRGB color to a 32-bit premultiplied BGRA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPbgra32(SrgbColor color) => ColorPbgra32.Round((ColorPrgba128Float)color, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 64-bit premultiplied BGRA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPbgra64(SrgbColor color) => ColorPbgra64.Round((ColorPrgba128Float)color, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 32-bit premultiplied RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPrgba32(SrgbColor color) => ColorPrgba32.Round((ColorPrgba128Float)color, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 64-bit premultiplied RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPrgba64(SrgbColor color) => ColorPrgba64.Round((ColorPrgba128Float)color, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a half-precision floating-point premultiplied RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPrgba64Half(SrgbColor color) => (ColorPrgba64Half)((ColorRgba128Float)color).ToPremultiplied();

    /// <summary>
    /// Converts an sRGB color to a 32-bit floating-point premultiplied RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorPrgba128Float(SrgbColor color) => ((ColorRgba128Float)color).ToPremultiplied();

    /// <summary>
    /// Converts an sRGB color to a 24-bit RGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgb24(SrgbColor color) => ColorRgb24.Round(color.value, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a 32-bit RGBX color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgb32(SrgbColor color) => (ColorRgb24)color;

    /// <summary>
    /// Converts an sRGB color to a 48-bit RGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgb48(SrgbColor color) => ColorRgb48.Round(color.value, MidpointRounding.AwayFromZero);

    /// <summary>
    /// Converts an sRGB color to a half-precision floating-point RGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgb48Half(SrgbColor color) => (ColorRgb48Half)color.value;

    /// <summary>
    /// Converts an sRGB color to a 64-bit RGBX color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgb64(SrgbColor color) => (ColorRgb48)color;

    /// <summary>
    /// Converts an sRGB color to a half-precision floating-point RGBX color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgb64Half(SrgbColor color) => (ColorRgb64Half)color.value;

    /// <summary>
    /// Converts an sRGB color to a 32-bit floating-point RGB color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgb96Float(SrgbColor color) => color.value;

    /// <summary>
    /// Converts an sRGB color to a 32-bit floating-point RGBX color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgb128Float(SrgbColor color) => color.value;

    /// <summary>
    /// Converts an sRGB color to a 32-bit RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgba32(SrgbColor color) => (ColorRgb24)color;

    /// <summary>
    /// Converts an sRGB color to a 64-bit RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgba64(SrgbColor color) => (ColorRgb48)color;

    /// <summary>
    /// Converts an sRGB color to a half-precision floating-point RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgba64Half(SrgbColor color) => (ColorRgb48Half)color;

    /// <summary>
    /// Converts an sRGB color to a 32-bit floating-point RGBA color.
    /// </summary>
    /// <param name="color">The color to convert.</param>
    public static implicit operator ColorRgba128Float(SrgbColor color) => color.value;
    #endregion
}
