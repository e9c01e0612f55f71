/*
 * Makes a source that never lets the wrapped source write straight into the caller's destination.
 * Each request is first rendered into a rented, cleared scratch region of the needed size and then
 * copied out. Solid-colour sources are replaced by a solid-colour source, which needs no
 * buffering. The wrapped source is held by a reference taken in the constructor and freed on
 * dispose.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed partial class DoubleBufferedBitmapSource<TPixel>
    : BitmapSourceBase<TPixel>, IBitmapSourceMetadataOnlyTransform<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    public static IBitmapSource<TPixel> Create(IBitmapSource<TPixel> source)
    {
        // A solid colour can be reproduced directly at the same size, so the buffered wrapper is
        // skipped.
        if (source.IsSolidColorBitmapSource(out TPixel color))
        {
            return SolidColorBitmapSource.Create(
                source.Size,
                color,
                source,
                true);
        }

        return new DoubleBufferedBitmapSource<TPixel>(source);
    }

    private DoubleBufferedBitmapSource(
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

    protected override void OnCopyPixels(RegionPtr<TPixel> dst, Point2Int32 srcOffset)
    {
        var srcSize = BitmapUtil.GetCopyPixelsSize(dst.Size, srcOffset, source.Size);

        // AllocationOptions.Clear zeroes the rented region, so any pixels the source leaves
        // unwritten reach dst as zero rather than leftover pool data.
        using (var rented = RegionPtrPool.Shared.Use<TPixel>(srcSize, AllocationOptions.Clear))
        {
            var rentedPtr = rented.Region;
            source.CopyPixels(rentedPtr, srcOffset);
            // dst is written only after the source has fully filled the scratch region, and the
            // region goes back to the pool when the using block ends.
            rentedPtr.CopyTo(dst);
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
