/*
 * Abstract base for bitmap sources whose pixel type is fixed by the generic argument TPixel;
 * subclasses supply size, resolution, palette and the pixel copy.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract class BitmapSourceImpl<
        TPixel
        >
        : RefTrackedObject
        , IBitmapSource<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public abstract SizeInt32 Size { get; }

        public abstract Vector2Double Resolution { get; }

        public unsafe abstract void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect);

        public abstract IPalette GetPalette();
    }
}
