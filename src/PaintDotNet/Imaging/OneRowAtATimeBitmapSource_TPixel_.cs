/*
 * Copies a region from its source one row per call, straight into the destination's rows.
 */
using PaintDotNet.Rendering;
using static PaintDotNet.Imaging.BitmapUtil;

namespace PaintDotNet.Imaging
{
    internal sealed partial class OneRowAtATimeBitmapSource<TPixel>
        : BitmapSourceBase<TPixel>,
          IBitmapSourceMetadataOnlyTransform<TPixel>
            where TPixel : unmanaged, INaturalPixelInfo
    {
        public OneRowAtATimeBitmapSource(IBitmapSource<TPixel> source)
            : base(source.Size)
        {
            this.source = source.CreateRefT();
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref source, disposing);
            base.Dispose(disposing);
        }

        public IBitmapSource<TPixel> Source => source;

        protected override unsafe void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            // Only clippedSize rows and columns are copied; destination pixels outside it are not
            // written here.
            SizeInt32 clippedSize = BitmapUtil.GetCopyPixelsSize(dst.Size, srcOffset, Source.Size);
            int srcRectStride = checked(clippedSize.Width * sizeof(TPixel));
            uint bufferStride = checked((uint)(clippedSize.Width * sizeof(TPixel)));

            for (int dstY = 0; dstY < clippedSize.Height; ++dstY)
            {
                int srcY = dstY + srcOffset.Y;

                // Each call asks the source for a rectangle one row high, with stride and buffer
                // size both set to one packed row.
                source.CopyPixels(
                    dst.Rows[dstY].Ptr,
                    srcRectStride,
                    bufferStride,
                    new RectInt32(srcOffset.X, srcY, clippedSize.Width, 1));
            }
        }
    }
}
