/*
 * Declares a composite bitmap source typed by its pixel type, whose WithOverlays takes layer
 * overlays (key, source, optional ICC profile) and returns a typed composite.
 */
using System;

namespace PaintDotNet.Imaging;

// Members as forwarded by ICompositeBitmapSourceProxy_TPixel.Internal.cs.
internal interface ICompositeBitmapSource<TPixel>
    : ICompositeBitmapSource, IIccBitmapSource, IBitmapSource
    where TPixel : unmanaged, INaturalPixelInfo
{
    ICompositeBitmapSource<TPixel> WithOverlays(ReadOnlySpan<(object? layerKey, IBitmapSource bitmapSource, IColorProfile? iccProfile)> newSourceLayerOverlays);
}
