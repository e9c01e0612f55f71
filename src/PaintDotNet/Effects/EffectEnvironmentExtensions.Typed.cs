using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    public static partial class EffectEnvironmentExtensions
    {
        /// <summary>
        /// The source layer's bitmap in TPixel's pixel format; like the composite, the input bitmap
        /// made for that format is typed as TPixel.
        /// </summary>
        public static IEffectInputBitmap<TPixel> GetSourceBitmap<TPixel>(this IEffectEnvironment environment)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return (IEffectInputBitmap<TPixel>)environment.GetSourceBitmap(default(TPixel).PixelFormat);
        }
    }
}
