/*
 * Specializes the shared plugin input-bitmap cache for effects: it checks pixel formats with the
 * effect rules and wraps each converted bitmap and its color profile as an IEffectInputBitmap.
 */
using PaintDotNet.AppModel;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    internal sealed class GetEffectInputBitmapCache
        : GetPluginInputBitmapCacheBase<IEffectInputBitmap>
    {
        public GetEffectInputBitmapCache(
            IBitmapSource bitmap,
            IColorProfile? colorProfile,
            IColorProfile colorProfileLinear)
            : base(bitmap, colorProfile, colorProfileLinear)
        {
        }

        protected override void ValidateInputPixelFormat(in PixelFormat pixelFormat)
        {
            EffectHelpers.ValidateInputPixelFormat(pixelFormat);
        }

        protected override IEffectInputBitmap CreateInputBitmap(
            IBitmapSource convertedBitmap,
            IColorProfile colorProfile)
        {
            return EffectInputBitmap.Create(convertedBitmap, colorProfile);
        }
    }
}
