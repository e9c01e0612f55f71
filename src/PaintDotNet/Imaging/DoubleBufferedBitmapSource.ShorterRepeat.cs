using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Given a src bitmap, will copy all requested pixels in each OnCopyPixels call to a temporary buffer
    /// and just bulk copy the pixels after it's done.
    /// </summary>
    internal sealed partial class DoubleBufferedBitmapSource<TPixel>
        : BitmapSourceBase<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        /// <summary>
        /// Releases the wrapped source only when disposing is true, before the base class runs its
        /// own cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            // Clamps the copy to the part of the source that exists at srcOffset, so the pooled
            // buffer is no larger than what the source can fill.
            SizeInt32 size2 = BitmapUtil.GetCopyPixelsSize(dst.Size, srcOffset, this.source.Size);
            using RegionPtrPoolTicket<TPixel> copyPixelsTempTicket = RegionPtrPool.Shared.Use<TPixel>(size2, AllocationOptions.ZeroFillNotRequired);
            RegionPtr<TPixel> tempRegion = copyPixelsTempTicket.Region;
            // The whole request is read from the source in one call before any pixel reaches dst,
            // so dst never holds a partly copied result if the source throws.
            this.source.CopyPixels(tempRegion, srcOffset);
            // The buffer was rented without zero fill, so this relies on the source writing every
            // pixel of tempRegion.
            tempRegion.CopyTo(dst);
        }
    }
}
