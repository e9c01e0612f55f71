/*
 * Extension helpers over IEffectDocumentInfo that fetch the composite bitmap, either in the
 * document's own pixel format or in 32-bit BGRA. Two obsolete names forward to the current
 * methods.
 */
using PaintDotNet.Diagnostics;
using PaintDotNet.Imaging;
using System;
using System.ComponentModel;

namespace PaintDotNet.Effects
{
    public static partial class EffectDocumentInfoExtensions
    {
        internal static IEffectInputBitmap GetCompositeBitmap(this IEffectDocumentInfo document)
        {
            Validate.IsNotNull(document);
            // Passes the document's own PixelFormat, which for EffectDocumentInfo is the composite
            // bitmap's format.
            return document.GetCompositeBitmap(document.PixelFormat);
        }

        /// <summary>
        /// Obsolete with error set to true, so any call fails to compile; the body only forwards to
        /// GetCompositeBitmap&lt;TPixel&gt;.
        /// </summary>
        [Obsolete("This method has been renamed. Use the GetCompositeBitmap method instead.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IEffectInputBitmap<TPixel> GetBitmap<TPixel>(this IEffectDocumentInfo document)
            where TPixel : unmanaged, INaturalPixelInfo
        {
            return document.GetCompositeBitmap<TPixel>();
        }

        public static IEffectInputBitmap<ColorBgra32> GetCompositeBitmapBgra32(this IEffectDocumentInfo document)
        {
            // Fixes the pixel type of the generic GetCompositeBitmap to ColorBgra32.
            return document.GetCompositeBitmap<ColorBgra32>();
        }

        [Obsolete("This method has been renamed. Use the GetCompositeBitmapBgra32 method instead.", true)]
        [EditorBrowsable(EditorBrowsableState.Never)]
        public static IEffectInputBitmap<ColorBgra32> GetBitmapBgra32(this IEffectDocumentInfo document)
        {
            return document.GetCompositeBitmapBgra32();
        }
    }
}
