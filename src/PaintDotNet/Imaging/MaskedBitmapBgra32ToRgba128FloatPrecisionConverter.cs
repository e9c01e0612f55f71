/*
 * Presents a masked source of 8-bit BGRA content and 8-bit alpha as float RGBA content with float
 * alpha. It holds its own reference to the source until disposal. On each copy, the source writes
 * 8-bit pixels into the tail of the caller's float buffers, and those pixels are then widened in
 * place.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging
{
    internal sealed partial class MaskedBitmapBgra32ToRgba128FloatPrecisionConverter
        : MaskedBitmapSourceRgba128FloatBase
    {
        public MaskedBitmapBgra32ToRgba128FloatPrecisionConverter(
            IMaskedBitmapSource<ColorBgra32, ColorAlpha8> source
            )
            : base(
                source.Size,
                source.HasContentMask
                )
        {
            // The reference is released in Dispose.
            this.source = source.CreateRef();

            GC.SuppressFinalize(this);
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);

            base.Dispose(disposing);
        }

        /// <summary>
        /// A float row holds four times the bytes of an 8-bit row, so columns Width*3 to Width*4 of
        /// the reinterpreted row are its last quarter. For example, with Width 4 that is bytes 48
        /// to 63 of 64. Float pixel i spans bytes 16i to 16i+15, so it reaches only 8-bit pixels at
        /// index i or lower.
        /// </summary>
        protected override void OnCopyPixels(
            RegionPtr<ColorRgba128Float> dstContent,
            RegionPtr<ColorAlpha32Float>? dstMask,
            Point2Int32 sourceOffset)
        {
            if (dstMask == null)
            {
                var dst0 = dstContent.Cast<ColorBgra32>();
                var dstRegion = dst0.Slice(new RectInt32(dstContent.Width * 3, 0, dstContent.Width, dstContent.Height));
                source.CopyPixels(dstRegion, null, sourceOffset);
                // Widens each pixel and swaps its first and third channels, so BGRA order becomes
                // RGBA.
                Numerics.Operators.Xyzw32ToZyxw128Float.Invoke(dstContent.Cast<System.Runtime.Intrinsics.Vector128<float>>(), dstRegion.Cast<uint>());
            }
            else
            {
                var dst0 = dstContent.Cast<ColorBgra32>();
                var dstRegion = dst0.Slice(new RectInt32(dstContent.Width * 3, 0, dstContent.Width, dstContent.Height));
                var dstAlpha = dstMask.Value.Cast<ColorAlpha8>();
                var dstAlphaRegion = dstAlpha.Slice(new RectInt32(dstContent.Width * 3, 0, dstContent.Width, dstContent.Height));
                source.CopyPixels(dstRegion, dstAlphaRegion, sourceOffset);
                // The mask uses the same last-quarter layout: each 8-bit alpha becomes a
                // normalized float.
                Numerics.Operators.NormalizedByteToFloat.Invoke(dstMask.Value.Cast<float>(), dstAlphaRegion.Cast<byte>());
                Numerics.Operators.Xyzw32ToZyxw128Float.Invoke(dstContent.Cast<System.Runtime.Intrinsics.Vector128<float>>(), dstRegion.Cast<uint>());
            }
        }
    }
}
