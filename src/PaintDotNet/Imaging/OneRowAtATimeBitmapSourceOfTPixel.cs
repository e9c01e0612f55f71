/*
 * Copies pixels from the wrapped source one row per call, writing each row straight into the
 * matching destination row. The loop covers the size returned by BitmapUtil.GetCopyPixelsSize from
 * the destination size, the offset and the source size. Each call is told its buffer holds exactly
 * one row.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class OneRowAtATimeBitmapSource<TPixel>
        : BitmapSourceBase<TPixel>
        where TPixel : unmanaged, INaturalPixelInfo
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override unsafe void OnCopyPixels(
            RegionPtr<TPixel> dst,
            Point2Int32 srcOffset)
        {
            var srcSize = BitmapUtil.GetCopyPixelsSize(
                dst.Size,
                srcOffset,
                ((IBitmapSource)this.source).Size);

            // Stride and buffer length are both one row of pixels; for example, 10 pixels of a
            // 4-byte type gives 40. The checked cast throws on overflow.
            var bufferStride = srcSize.Width * sizeof(TPixel);
            var bufferStride2 = checked((uint)(srcSize.Width * sizeof(TPixel)));

            for (int y = 0; y < srcSize.Height; ++y)
            {
                int yInSrc = y + srcOffset.Y;

                ((IBitmapSource)this.source).CopyPixels(
                    dst.Rows[y].Ptr,
                    bufferStride,
                    bufferStride2,
                    new RectInt32(srcOffset.X, yInSrc, srcSize.Width, 1));
            }
        }
    }
}
