/*
 * Typed form of the IPixelSource adapter: the size comes from the pixel source, and each copy is
 * forwarded with the destination region and offset. Dispose disposes the pixel source if it is
 * IDisposable, then drops the reference.
 */
using PaintDotNet.Rendering;
using PhotoSauce.MagicScaler;
using System;

namespace PaintDotNet.Imaging
{
    internal sealed partial class PixelSourceAsBitmapSource<TPixel>
        : BitmapSourceBase<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        public PixelSourceAsBitmapSource(IPixelSource pixelSource)
            : base(new SizeInt32(pixelSource.Width, pixelSource.Height))
        {
            this.pixelSource = pixelSource;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                (this.pixelSource as IDisposable)?.Dispose();
                this.pixelSource = null!;
            }

            base.Dispose(disposing);
        }

        protected override unsafe void OnCopyPixels(
            RegionPtr<TPixel> dst,
            Point2Int32 srcOffset)
        {
            // The destination region and offset are passed through unchanged, so the pixel source
            // must produce TPixel-layout data.
            this.pixelSource.CopyPixels(dst, srcOffset);
        }
    }
}
