/*
 * Non-generic adapter that exposes a MagicScaler IPixelSource as a bitmap source, with or without
 * an explicit PixelFormat passed to the base class.
 */
using PhotoSauce.MagicScaler;

namespace PaintDotNet.Imaging
{
    internal sealed class PixelSourceAsBitmapSource : PixelSourceAsBitmapSourceBase
    {
        public PixelSourceAsBitmapSource(IPixelSource pixelSource)
            : base(pixelSource)
        {
        }

        public PixelSourceAsBitmapSource(IPixelSource pixelSource, PixelFormat pixelFormat)
            : base(pixelSource, pixelFormat)
        {
        }
    }
}
