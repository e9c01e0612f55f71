/*
 * Exposes a caller-supplied pixel lock as a writable bitmap sink for a file type to fill. The
 * constructor keeps a reference to the lock and a raw region view of its memory, and every copy
 * and Lock call then works on slices of that region, so reads and writes reach the lock's pixels
 * directly. The typed CopyPixels does the copying, while the pointer overload only turns a raw
 * buffer into a region first. Palette and resolution changes are refused.
 */
using PaintDotNet.Imaging;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.FileTypes;

internal sealed class FileTypeBitmapSink<TPixel>
    : RefTrackedObject, IFileTypeBitmapSink<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private IBitmapLock<TPixel>? bitmapLock;
    private RegionPtr<TPixel> region;

    public FileTypeBitmapSink(IBitmapLock<TPixel> bitmapLock)
    {
        this.bitmapLock = bitmapLock.CreateRefT();
        // The region is a view of the lock's memory and stays valid only while the reference taken
        // above is held.
        this.region = bitmapLock.AsRegionPtr();
    }

    protected override void Dispose(bool disposing)
    {
        disposing.Free(ref this.bitmapLock);
        // Cleared so the struct no longer points at memory of the lock freed above.
        this.region = default;
        base.Dispose(disposing);
    }

    public SizeInt32 Size => this.bitmapLock!.Size;

    public PixelFormat PixelFormat => default(TPixel).PixelFormat;

    public Vector2Double Resolution
    {
        // Resolution is fixed at 96 by 96, and the setter throws NotSupportedException.
        get => new(96.0, 96.0);
        set => throw new NotSupportedException();
    }

    public unsafe void CopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect)
    {
        // BitmapUtil maps the raw buffer, stride, size and optional source rectangle to a
        // destination region and the source offset to read from.
        var (clippedRegion, sourceOffset) = BitmapUtil.GetRegionForCopyPixels<TPixel>(
            this.Size,
            pBuffer,
            bufferStride,
            bufferSize,
            in srcRect);

        this.CopyPixels(clippedRegion, sourceOffset);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    public void CopyPixels(RegionPtr<TPixel> dst, Point2Int32 sourceOffset)
    {
        // The copy size comes from the destination size, the offset and this sink's size, so both
        // slices below share one size.
        var copyPixelsSize = BitmapUtil.GetCopyPixelsSize(dst.Size, sourceOffset, this.Size);
        this.region.Slice(sourceOffset, copyPixelsSize).CopyTo(dst.Slice(copyPixelsSize));
    }

    public unsafe IFileTypeBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        var subRegion = this.region.Slice(rect);
        using var sharedBitmapLock = new SharedBitmapLock<TPixel>(
            owner: this,
            subRegion.Size,
            subRegion.Ptr,
            subRegion.Stride,
            checked((nuint)subRegion.BufferSize));
        // The using above disposes this method's SharedBitmapLock when Lock returns, and the
        // caller is handed only the FileTypeBitmapLock.
        return new FileTypeBitmapLock<TPixel>(this, sharedBitmapLock);
    }

    IFileTypeBitmapLock IFileTypeBitmapSink.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        => this.Lock(rect, lockOptions);

    IBitmapLock<TPixel> IBitmap<TPixel>.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        => this.Lock(rect, lockOptions);

    IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
        => this.Lock(rect, lockOptions);

    IPalette? IFileTypeBitmapSink.GetPalette()
        => null;

    IPalette? IBitmapSource.GetPalette()
        => null;

    void IFileTypeBitmapSink.SetPalette(IPalette? palette)
        => throw new NotSupportedException();

    void IBitmap.SetPalette(IPalette? palette)
        => throw new NotSupportedException();

    void IInternalImpl.InternalImplementationOnly()
    {
        throw new NotSupportedException();
    }

    unsafe void IBitmapSource.CopyPixels(
        void* pBuffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect)
    {
        this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
}
