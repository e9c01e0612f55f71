/*
 * Turns straight four-channel float pixels into premultiplied ones. The source writes into the
 * destination reinterpreted as the straight pixel type. PixelKernels then premultiplies that
 * memory in place, viewing it as Vector4 for both input and output.
 */
using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Imaging.Quantization;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class PremultiplyXyzw128FloatBitmapSource<TPixelXyzw128F, TPixelPxyzw128F>
        : BitmapSourceBase<TPixelPxyzw128F>
        where TPixelXyzw128F : unmanaged, INaturalPixelInfo
        where TPixelPxyzw128F : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Unsafe.BitCast requires equal sizes, so if either pixel type is not the size of a
        /// Vector4, the first use of this generic instantiation fails.
        /// </summary>
        static unsafe PremultiplyXyzw128FloatBitmapSource()
        {
            // Ensure runtime crash if this does not hold
            _ = Unsafe.BitCast<TPixelXyzw128F, Vector4>(default);
            _ = Unsafe.BitCast<TPixelPxyzw128F, Vector4>(default);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override void OnCopyPixels(
            RegionPtr<TPixelPxyzw128F> dst,
            Point2Int32 srcOffset)
        {
            this.source.CopyPixels(
                dst.Cast<TPixelXyzw128F>(),
                srcOffset);

            PixelKernels.ConvertXyzw128FloatToPxyzw128Float(
                dst.Cast<Vector4>(),
                dst.Cast<Vector4>());
        }
    }
}
