/*
 * Declares a typed single-colour bitmap that also serves as its own lock. It exposes its colour as
 * a TPixel, and GetColor writes that colour into a byte buffer.
 */
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging;

// Members as forwarded by _ISolidColorBitmap.proxy.cs.
internal interface ISolidColorBitmap<TPixel>
    : ILockedBitmap, IBitmap<TPixel>, IBitmap, IBitmapSource, IBitmapLock<TPixel>, IBitmapLock, ISolidColorBitmapSource<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    TPixel Color { get; }

    void GetColor(Span<byte> buffer);
}
