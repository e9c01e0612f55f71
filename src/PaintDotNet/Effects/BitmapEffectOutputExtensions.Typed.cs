using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    public static partial class BitmapEffectOutputExtensions
    {
        /// <summary>
        /// Locks the output in TPixel's pixel format; the bitmap made for that format is typed as
        /// TPixel.
        /// </summary>
        public static IBitmapLock<TPixel> Lock<TPixel>(this IBitmapEffectOutput output)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return (IBitmapLock<TPixel>)output.Lock(default(TPixel).PixelFormat);
        }
    }
}
