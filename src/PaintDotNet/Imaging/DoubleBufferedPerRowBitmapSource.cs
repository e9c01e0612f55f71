/*
 * Makes a source that pulls pixels from the wrapped source one row at a time through a single-row
 * native buffer and copies each row into the caller's destination. It calls the source's
 * pointer-based CopyPixels with a one-row rectangle per row. Solid-colour sources are replaced by
 * a solid-colour source instead. The wrapped source is referenced from construction until dispose.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class DoubleBufferedPerRowBitmapSource<TPixel>
    : BitmapSourceBase<TPixel>, IBitmapSourceMetadataOnlyTransform<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    public static IBitmapSource<TPixel> Create(IBitmapSource<TPixel> source)
    {
        if (source.IsSolidColorBitmapSource(out TPixel color))
        {
            return SolidColorBitmapSource.Create(
                source.Size,
                color,
                source,
                true);
        }

        return new DoubleBufferedPerRowBitmapSource<TPixel>(source);
    }

    private DoubleBufferedPerRowBitmapSource(
        IBitmapSource<TPixel> source)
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
        var srcSize = BitmapUtil.GetCopyPixelsSize(dst.Size, srcOffset, source.Size);
        // The buffer is rented only once per call, holds at least one row of srcSize.Width pixels,
        // and is reused for every row.
        var buffer = NativeAllocPool.Instance.Rent<TPixel>(srcSize.Width, true);

        try
        {
            // Only the first srcSize.Width pixels of the buffer are copied out to each destination
            // row.
            var bufferExtPtr = buffer.Extent.Slice(0, srcSize.Width);
            // The stride is the whole buffer size because only one row is ever written into it.
            // The checked casts throw OverflowException instead of wrapping if the size is outside
            // int or uint range.
            int bufferStride = checked((int)buffer.BufferSize);
            uint bufferSize = checked((uint)buffer.BufferSize);

            for (int y = 0; y < srcSize.Height; ++y)
            {
                // Destination row y comes from source row srcOffset.Y + y. With srcOffset (10, 20)
                // and height 3, source rows 20, 21 and 22 (columns 10 onward) fill destination
                // rows 0, 1 and 2.
                var srcPointY = y + srcOffset.Y;

                source.CopyPixels(
                    buffer.Get(),
                    bufferStride,
                    bufferSize,
                    new RectInt32(
                        srcOffset.X,
                        srcPointY,
                        srcSize.Width,
                        1));

                bufferExtPtr.CopyTo((ExtentPtr<TPixel>)dst.Rows[y]);
            }
        }
        finally
        {
            // This runs in finally, so the buffer goes back to the pool even if the source's
            // CopyPixels throws partway through.
            NativeAllocPool.Instance.Return(buffer);
        }
    }

    unsafe void IBitmapSource.CopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect) => this.CopyPixels(
            pBuffer,
            bufferStride,
            bufferSize,
            in srcRect);
}
