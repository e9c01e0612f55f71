/*
 * Declares two abstract bases for bitmap sources built on RefTrackedObject: a nongeneric one that
 * reports its pixel format, and a generic one tied to an unmanaged pixel type that declares no
 * PixelFormat member. Subclasses supply size, resolution, palette and pixel copying.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract class BitmapSourceImpl
        : RefTrackedObject
        , IBitmapSource
    {
        public abstract SizeInt32 Size { get; }
        public abstract Vector2Double Resolution { get; }
        public abstract PixelFormat PixelFormat { get; }
        public abstract unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect);
        public abstract IPalette GetPalette();
    }

    internal abstract class BitmapSourceImpl<TPixel>
        : RefTrackedObject
        , IBitmapSource<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public abstract SizeInt32 Size { get; }
        public abstract Vector2Double Resolution { get; }
        public abstract unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect);
        public abstract IPalette GetPalette();
    }
}
