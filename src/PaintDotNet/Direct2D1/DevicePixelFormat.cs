using PaintDotNet.Dxgi;
using System;
using System.Diagnostics.CodeAnalysis;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Describes a pixel format.
/// </summary>
public struct DevicePixelFormat : IEquatable<DevicePixelFormat>
{
    /// <summary>
    /// The two fields are the whole identity of the format: equality and hashing use only these.
    /// </summary>
    private DxgiFormat dxgiFormat;
    private AlphaMode alphaMode;

    /// <summary>
    /// The DXGI representation of this pixel format.
    /// </summary>
    public DxgiFormat DxgiFormat { readonly get => this.dxgiFormat; set => this.dxgiFormat = value; }

    /// <summary>
    /// The alpha representation of this pixel format.
    /// </summary>
    public AlphaMode AlphaMode { readonly get => this.alphaMode; set => this.alphaMode = value; }

    /// <summary>
    /// Initializes a new instance of the <see cref="DevicePixelFormat"/> struct.
    /// </summary>
    /// <param name="dxgiFormat">The format for the pixels.</param>
    /// <param name="alphaMode">The alpha mode for the pixels.</param>
    public DevicePixelFormat(DxgiFormat dxgiFormat, AlphaMode alphaMode)
    {
        this.dxgiFormat = dxgiFormat;
        this.alphaMode = alphaMode;
    }

    /// <summary>
    /// Determines whether the specified <see cref="DevicePixelFormat"/> is equal to this
    /// instance.
    /// </summary>
    /// <param name="other">The pixel format to evaluate.</param>
    /// <returns>
    /// <see langword="true" /> if the specified <see cref="DevicePixelFormat"/> is equal to this
    /// instance; otherwise, <see langword="false" />.
    /// </returns>
    public readonly bool Equals(DevicePixelFormat other)
    {
        // Two formats are equal only when both the DXGI format and the alpha mode match, so Bgr32
        // and Pbgra32 differ even though they share B8G8R8A8_UNorm.
        return (this.dxgiFormat == other.dxgiFormat) && (this.alphaMode == other.alphaMode);
    }

    /// <inheritdoc/>
    public override readonly bool Equals([NotNullWhen(true)] object? obj)
    {
        // Boxed values and other types go through the shared helper, which returns false for
        // anything that is not a DevicePixelFormat.
        return EquatableUtil.Equals(this, obj);
    }

    /// <inheritdoc/>
    public static bool operator ==(DevicePixelFormat a, DevicePixelFormat b) => a.Equals(b);

    /// <inheritdoc/>
    public static bool operator !=(DevicePixelFormat a, DevicePixelFormat b) => !(a == b);

    /// <inheritdoc/>
    public override readonly int GetHashCode()
    {
        // Hashes the same two fields that Equals compares, so equal formats always hash alike.
        return HashCodeUtil.CombineHashCodes(
            (int)this.dxgiFormat,
            (int)this.alphaMode);
    }

    /// <inheritdoc/>
    public override string ToString()
    {
        // Formats as, for example, "[DxgiFormat=B8G8R8A8_UNorm, AlphaMode=Premultiplied]".
        return $"[{nameof(this.DxgiFormat)}={this.DxgiFormat}, {nameof(this.AlphaMode)}={this.AlphaMode}]";
    }
}
