using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;

namespace PaintDotNet.Effects
{
    public static partial class EffectDocumentInfoExtensions
    {
        /// <summary>
        /// The composite in TPixel's pixel format. The input bitmaps are made per pixel format with
        /// that format's pixel type, so the bitmap returned for it is typed as TPixel.
        /// </summary>
        public static IEffectInputBitmap<TPixel> GetCompositeBitmap<TPixel>(this IEffectDocumentInfo document)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            Validate.IsNotNull(document);
            return (IEffectInputBitmap<TPixel>)document.GetCompositeBitmap(default(TPixel).PixelFormat);
        }
    }
}
