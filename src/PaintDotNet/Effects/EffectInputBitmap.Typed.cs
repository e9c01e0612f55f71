using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    internal static partial class EffectInputBitmap
    {
        /// <summary>
        /// For a source whose pixel type is known, such as a selection mask; without a color
        /// profile the bitmap carries no color context.
        /// </summary>
        public static IEffectInputBitmap<TPixel> Create<TPixel>(IBitmapSource<TPixel> source)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return new EffectInputBitmap<TPixel>(source, null);
        }
    }
}
