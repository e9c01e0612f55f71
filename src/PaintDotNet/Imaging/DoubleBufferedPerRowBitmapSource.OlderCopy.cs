/*
 * Copies the requested pixels from the wrapped source to the destination one row at a time,
 * through a pooled one-row buffer. BitmapUtil.GetCopyPixelsSize gives the copy size from the
 * destination size, the offset and the source size. Each row is fetched through the non-generic
 * IBitmapSource call with a one-pixel-high rectangle.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    /// <summary>
    /// Given a src bitmap, will copy the requested pixels in each OnCopyPixels call
    /// one row at a time through a temporary row buffer to the dst.
    /// </summary>
    internal sealed partial class DoubleBufferedPerRowBitmapSource<TPixel> : BitmapSourceBase<TPixel>
            where TPixel : unmanaged, INaturalPixelInfo
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected unsafe override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
        {
            SizeInt32 size2 = BitmapUtil.GetCopyPixelsSize(dst.Size, srcOffset, this.source.Size);
            NativeAlloc<TPixel> row = NativeAllocPool.Instance.Rent<TPixel>(size2.Width, true);
            try
            {
                ExtentPtr<TPixel> rowExtent = row.Extent.Slice(0, size2.Width);
                // Checked casts throw on overflow instead of wrapping; since the buffer holds one
                // row, its whole size serves as the stride.
                int stride = checked((int)row.BufferSize);
                uint bufferSize = checked((uint)row.BufferSize);

                for (int y = 0; y < size2.Height; ++y)
                {
                    int srcY = y + srcOffset.Y;
                    // For offset (10, 20) and y = 3, this requests source row 23, starting at
                    // column 10.
                    RectInt32? srcRect = new RectInt32(srcOffset.X, srcY, size2.Width, 1);
                    ((IBitmapSource)this.source).CopyPixels(row.Get(), stride, bufferSize, ref srcRect);
                    rowExtent.CopyTo(dst.Rows[y]);
                }
            }
            finally
            {
                // Sits in finally so the rented row goes back to the pool even when a copy throws.
                NativeAllocPool.Instance.Return(row);
            }
        }
    }
}
