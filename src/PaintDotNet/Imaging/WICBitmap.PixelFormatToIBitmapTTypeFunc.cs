using System;
using System.Collections.Generic;

namespace PaintDotNet.Imaging;

internal unsafe partial class WICBitmap
{
    private sealed partial class PixelFormatToIBitmapTTypeFunc
    {
        // Pairs each pixel format with the typed bitmap interface for its natural pixel type.
        KeyValuePair<PixelFormat, Type> IPixelFormatFunc<KeyValuePair<PixelFormat, Type>>.Invoke<TPixel>()
            => new(PixelFormats.Get<TPixel>(), typeof(IBitmap<TPixel>));
    }
}
