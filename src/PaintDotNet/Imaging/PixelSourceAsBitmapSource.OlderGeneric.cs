/*
 * Pixel-typed form of the pixel-source adapter. Its explicit untyped IBitmapSource.CopyPixels
 * forwards to the class's own CopyPixels, so typed and untyped callers read pixels the same way.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class PixelSourceAsBitmapSource<TPixel>
        : PixelSourceAsBitmapSourceBase,
          IBitmapSource<TPixel>,
          IBitmapSource
        where TPixel : unmanaged, INaturalPixelInfo
    {
        unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
        {
            CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
        }
    }
}
