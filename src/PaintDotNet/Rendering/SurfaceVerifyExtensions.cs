using PaintDotNet.Imaging;
using System;

namespace PaintDotNet.Rendering;

/// <summary>
/// Bounds checks of coordinates against a surface, before its memory is addressed.
/// </summary>
internal static class SurfaceVerifyExtensions
{
    public static void VerifyPointValue<TPixel>(this ISurface<TPixel> surface, int x, int y)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        ObjectDisposedException.ThrowIf(surface.IsDisposed, surface);

        // The uint casts fold the negative test into the upper-bound test.
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual((uint)x, (uint)surface.Width, nameof(x));
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual((uint)y, (uint)surface.Height, nameof(y));
    }

    public static void VerifyRowValue<TPixel>(this ISurface<TPixel> surface, int y)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        ObjectDisposedException.ThrowIf(surface.IsDisposed, surface);
        ArgumentOutOfRangeException.ThrowIfGreaterThanOrEqual((uint)y, (uint)surface.Height, nameof(y));
    }
}
