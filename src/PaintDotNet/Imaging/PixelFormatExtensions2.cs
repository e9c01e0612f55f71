/*
 * Maps a PixelFormat to the DXGI format and Direct2D alpha mode used for device resources. Each
 * Get method calls its Try counterpart and, on failure, throws UnsupportedPixelFormatException
 * carrying the format's name, while TryGetDevicePixelFormat pairs both lookups into one
 * DevicePixelFormat.
 */
using System.Diagnostics.CodeAnalysis;
using System.Runtime.CompilerServices;
using PaintDotNet.Direct2D1;
using PaintDotNet.Dxgi;
using PaintDotNet.Direct2D;

namespace PaintDotNet.Imaging;

internal static partial class PixelFormatExtensions2
{
    /// <summary>
    /// The throw sits in a non-inlined local helper so this inlined success path stays small at
    /// each call site.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static DxgiFormat GetDxgiFormat(this in PixelFormat pixelFormat)
    {
        if (!pixelFormat.TryGetDxgiFormat(out var dxgiFormat))
        {
            return ThrowHelper(in pixelFormat);
        }

        return dxgiFormat;

        [DoesNotReturn]
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DxgiFormat ThrowHelper(in PixelFormat pixelFormat) => throw new UnsupportedPixelFormatException(pixelFormat.GetName());
    }

    internal static AlphaMode GetDirect2DAlphaMode(this in PixelFormat pixelFormat)
    {
        if (!pixelFormat.TryGetDirect2DAlphaMode(out var alphaMode))
        {
            return ThrowHelper(in pixelFormat);
        }

        return alphaMode;

        [DoesNotReturn]
        [MethodImpl(MethodImplOptions.NoInlining)]
        static AlphaMode ThrowHelper(in PixelFormat pixelFormat) => throw new UnsupportedPixelFormatException(pixelFormat.GetName());
    }

    /// <summary>
    /// Succeeds only when both the DXGI format and the alpha mode resolve.
    /// </summary>
    internal static DevicePixelFormat GetDevicePixelFormat(this in PixelFormat pixelFormat)
    {
        if (!pixelFormat.TryGetDevicePixelFormat(out var deviceFormat))
        {
            return ThrowHelper(in pixelFormat);
        }

        return deviceFormat;

        [DoesNotReturn]
        [MethodImpl(MethodImplOptions.NoInlining)]
        static DevicePixelFormat ThrowHelper(in PixelFormat pixelFormat) => throw new UnsupportedPixelFormatException(pixelFormat.GetName());
    }

    internal static bool TryGetDevicePixelFormat(this in PixelFormat pixelFormat, out DevicePixelFormat deviceFormat)
    {
        // The && short-circuits, so the alpha mode is not looked up when the DXGI lookup fails.
        if (pixelFormat.TryGetDxgiFormat(out var dxgiFormat) &&
            pixelFormat.TryGetDirect2DAlphaMode(out var alphaMode))
        {
            deviceFormat = new DevicePixelFormat(dxgiFormat, alphaMode);
            return true;
        }

        // Out parameters must be assigned, so failure yields a default value alongside false.
        deviceFormat = default;
        return false;
    }
}
