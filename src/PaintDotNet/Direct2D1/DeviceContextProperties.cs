using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Direct2D1;

/// <summary>
/// Describes the desired target for a device context.
/// </summary>
/// <remarks>
/// This is used by <see cref="IDeviceContextFactory.TryCreateDeviceContext"/> and
/// API as the criteria to match when specifying the requirements for a created device context.
/// </remarks>
public struct DeviceContextProperties
    : IEquatable<DeviceContextProperties>
{
    /// <summary>
    /// Gets the default <see cref="DeviceContextProperties"/>.
    /// </summary>
    public static DeviceContextProperties Default => default;

    /// <summary>
    /// Default is all-zero fields; by the Dpi comment, zero DPI means 96.
    /// </summary>
    private DeviceContextType type;

    /// <summary>
    /// Gets or sets a value that describes the target for a device context.
    /// </summary>
    public DeviceContextType Type { readonly get => type; set => type = value; }

    private DevicePixelFormat pixelFormat;

    /// <summary>
    /// Gets or sets a value that describes the pixel format and opacity attributes.
    /// </summary>
    public DevicePixelFormat PixelFormat { readonly get => pixelFormat; set => pixelFormat = value; }

    private Vector2Float dpi;

    /// <summary>
    /// Gets or sets the DPI of the device context. If zero DPI is specified, the default is 96 DPI.
    /// </summary>
    public Vector2Float Dpi { readonly get => dpi; set => dpi = value; }

    private DeviceContextUsage usage;

    /// <summary>
    /// Gets or sets the values that describe how the device context is to be used.
    /// </summary>
    public DeviceContextUsage Usage { readonly get => usage; set => usage = value; }

    private DeviceFeatureLevel minLevel;

    /// <summary>
    /// Gets or sets the minimum Direct2D device feature level required for the device context.
    /// </summary>
    public DeviceFeatureLevel MinLevel { readonly get => minLevel; set => minLevel = value; }

    /// <inheritdoc cref="DeviceContextProperties(DeviceContextType, DevicePixelFormat, Vector2Float, DeviceContextUsage, DeviceFeatureLevel)"/>
    public DeviceContextProperties(
        DeviceContextType type,
        DevicePixelFormat pixelFormat,
        Vector2Float dpi,
        DeviceContextUsage usage = DeviceContextUsage.None,
        DeviceFeatureLevel minLevel = DeviceFeatureLevel.Default)
    {
        this.type = type;
        this.pixelFormat = pixelFormat;
        this.dpi = dpi;
        this.usage = usage;
        this.minLevel = minLevel;
    }

    /// <inheritdoc cref="DeviceContextProperties(DeviceContextType, DevicePixelFormat, Vector2Float, DeviceContextUsage, DeviceFeatureLevel)"/>
    public DeviceContextProperties(
        DeviceContextType type,
        DevicePixelFormat pixelFormat,
        float dpiX = 96.0f,
        float dpiY = 96.0f,
        DeviceContextUsage usage = DeviceContextUsage.None,
        DeviceFeatureLevel minLevel = DeviceFeatureLevel.Default)
        : this(type, pixelFormat, new(dpiX, dpiY), usage, minLevel)
    {
    }

    /// <inheritdoc/>
    public readonly bool Equals(DeviceContextProperties other) => Equals(in other);

    /// <inheritdoc cref="Equals(DeviceContextProperties)"/>
    [OverloadResolutionPriority(1)]
    public readonly bool Equals(in DeviceContextProperties other)
    {
        // Equals uses Equals on the format and DPI, while operator == uses their == operators; the
        // two agree only if those types agree.
        return
            this.type == other.type &&
            this.pixelFormat.Equals(other.pixelFormat) &&
            this.dpi.Equals(other.dpi) &&
            this.usage == other.usage &&
            this.minLevel == other.minLevel;
    }

    /// <inheritdoc/>
    public override readonly bool Equals([NotNullWhen(true)] object? obj) => EquatableUtil.Equals(this, obj);

    /// <summary>
    /// Returns a value that indicates whether two instances of the <see cref="DeviceContextProperties"/> structure are equal.
    /// </summary>
    /// <param name="a">The first device context to analyze.</param>
    /// <param name="b">The second device context to analyze.</param>
    /// <returns><see langword="true"/> if <paramref name="a"/> and <paramref name="b"/> are equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator ==(in DeviceContextProperties a, in DeviceContextProperties b)
    {
        return
            a.type == b.type &&
            a.pixelFormat == b.pixelFormat &&
            a.dpi == b.dpi &&
            a.usage == b.usage &&
            a.minLevel == b.minLevel;
    }

    /// <summary>
    /// Returns a value that indicates whether two instances of the <see cref="DeviceContextProperties"/> structure are not equal.
    /// </summary>
    /// <param name="a">The first device context to analyze.</param>
    /// <param name="b">The second device context to analyze.</param>
    /// <returns><see langword="true"/> if <paramref name="a"/> and <paramref name="b"/> are not equal; otherwise, <see langword="false"/>.</returns>
    public static bool operator !=(in DeviceContextProperties a, in DeviceContextProperties b)
    {
        return !(a == b);
    }

    /// <inheritdoc/>
    public override readonly int GetHashCode()
    {
        // Combines the same five fields Equals compares, so equal values hash equally.
        return
            HashCodeUtil.CombineHashCodes(
                (int)type,
                pixelFormat.GetHashCode(),
                dpi.GetHashCode(),
                (int)usage,
                (int)minLevel);
    }
}
