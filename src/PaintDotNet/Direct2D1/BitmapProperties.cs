/*
 * Holds the pixel format, DPI, creation options and optional color context that describe a bitmap,
 * as a mutable value type with value equality. Every constructor ends in the one taking a
 * DevicePixelFormat and separate DPI floats. The Vector2Float overloads split the vector into x
 * and y, and the DxgiFormat overloads first pair the format with its alpha mode. Equality and
 * hashing both take part of the color context through its innermost reference rather than the
 * context object itself.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Dxgi;
using PaintDotNet.Rendering;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

public partial struct BitmapProperties
    : IEquatable<BitmapProperties>
{
    public const float DefaultDpiX = 96f;
    public const float DefaultDpiY = 96f;

    /// <summary>
    /// Built fresh on each read from the two constants, so it is always (96, 96).
    /// </summary>
    public static Vector2Float DefaultDpi => new Vector2Float(DefaultDpiX, DefaultDpiY);

    private DevicePixelFormat pixelFormat;
    public DevicePixelFormat PixelFormat
    {
        readonly get => this.pixelFormat;
        set => this.pixelFormat = value;
    }

    private Vector2Float dpi;
    public Vector2Float Dpi
    {
        readonly get => this.dpi;
        set => this.dpi = value;
    }

    private BitmapOptions options;
    public BitmapOptions Options
    {
        readonly get => this.options;
        set => this.options = value;
    }

    private IDeviceColorContext? colorContext;
    public IDeviceColorContext? ColorContext
    {
        readonly get => this.colorContext;
        set => this.colorContext = value;
    }

    public BitmapProperties( 
        DevicePixelFormat pixelFormat,
        Vector2Float dpi,
        BitmapOptions options = default,
        IDeviceColorContext? colorContext = null)
        : this(pixelFormat, dpi.x, dpi.y, options, colorContext)
    {
    }

    /// <summary>
    /// Every other constructor ends here. With only a pixel format given, DPI becomes 96 by 96,
    /// options take their default value and no color context is attached.
    /// </summary>
    public BitmapProperties( 
        DevicePixelFormat pixelFormat,
        float dpiX = BitmapProperties.DefaultDpiX,
        float dpiY = BitmapProperties.DefaultDpiY,
        BitmapOptions options = default,
        IDeviceColorContext? colorContext = null)
    {
        this.pixelFormat = pixelFormat;
        this.dpi = new(dpiX, dpiY);
        this.options = options;
        this.colorContext = colorContext;
    }

    public BitmapProperties(
        DxgiFormat dxgiFormat,
        AlphaMode alphaMode,
        Vector2Float dpi,
        BitmapOptions options = default,
        IDeviceColorContext? colorContext = null)
        : this(dxgiFormat, alphaMode, dpi.x, dpi.y, options, colorContext)
    {
    }

    public BitmapProperties(
        DxgiFormat dxgiFormat,
        AlphaMode alphaMode,
        float dpiX = BitmapProperties.DefaultDpiX,
        float dpiY = BitmapProperties.DefaultDpiY,
        BitmapOptions options = default,
        IDeviceColorContext? colorContext = null)
        : this(new DevicePixelFormat(dxgiFormat, alphaMode), dpiX, dpiY, options, colorContext)
    {
    }

    #region Equality

    /// <summary>
    /// Satisfies IEquatable by forwarding to the in overload, so both paths apply the same four
    /// comparisons.
    /// </summary>
    public readonly bool Equals(BitmapProperties other)
        => this.Equals(in other);

    /// <summary>
    /// The priority attribute makes a call with a BitmapProperties argument bind to this overload,
    /// which passes the struct by reference instead of copying it.
    /// </summary>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in BitmapProperties other)
        => this.pixelFormat.Equals(other.pixelFormat)
            && this.dpi.Equals(other.dpi)
            && this.options == other.options
            && this.colorContext.InnermostRefEquals(other.colorContext);

    public override readonly bool Equals([NotNullWhen(true)] object? obj)
        => EquatableUtil.Equals(this, obj);

    public static bool operator ==(in BitmapProperties a, in BitmapProperties b)
        => a.pixelFormat == b.pixelFormat
            && a.dpi == b.dpi
            && a.options == b.options
            && a.colorContext.InnermostRefEquals(b.colorContext);

    /// <summary>
    /// A null color context contributes 0 to the hash. Otherwise the innermost reference's hash is
    /// used, in step with the InnermostRefEquals comparison in Equals. Options are folded in as
    /// their integer value.
    /// </summary>
    public override readonly int GetHashCode() 
        => HashCodeUtil.CombineHashCodes(
            this.pixelFormat.GetHashCode(),
            this.dpi.GetHashCode(),
            (int)this.options,
            this.colorContext == null ? 0 : this.colorContext.GetInnermostRef().GetHashCode());

    #endregion
}
