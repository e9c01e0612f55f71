/*
 * Builds each output region from three inputs: an under bitmap, an over bitmap and an alpha mask.
 * Each input is read at the same offset into a cleared pooled buffer of the destination's size.
 * The under pixels are copied into the destination, and PixelKernels.Overwrite then combines them
 * with the over pixels and the mask. Dispose releases all three inputs.
 */
using System;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class OverwriteMaskBitmapSource : BitmapSourceBase<ColorBgra32>
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.srcUnderBitmap, disposing);
            DisposableUtil.Free(ref this.srcOverBitmap, disposing);
            DisposableUtil.Free(ref this.srcOverMaskBitmap, disposing);

            base.Dispose(disposing);
        }

        protected override void OnCopyPixels(RegionPtr<ColorBgra32> dst, Point2Int32 srcOffset)
        {
            using var _ = RegionPtrPool.Shared.Use<ColorBgra32>(dst.Size, AllocationOptions.Clear);
            var underRegion = _.Region;
            this.srcUnderBitmap.CopyPixels(underRegion, srcOffset);

            using var __ = RegionPtrPool.Shared.Use<ColorBgra32>(dst.Size, AllocationOptions.Clear);
            var overRegion = __.Region;
            this.srcOverBitmap.CopyPixels(overRegion, srcOffset);

            using var ___ = RegionPtrPool.Shared.Use<ColorAlpha8>(dst.Size, AllocationOptions.Clear);
            var overMaskRegion = ___.Region;
            this.srcOverMaskBitmap.CopyPixels(overMaskRegion, srcOffset);

            // The under pixels must already be in dst before Overwrite runs, because Overwrite
            // works on dst as its base.
            underRegion.CopyTo(dst);

            PixelKernels.Overwrite(
                dst,
                overRegion,
                overMaskRegion);
        }
    }
}
