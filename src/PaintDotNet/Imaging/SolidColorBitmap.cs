/*
 * Represents a read-only bitmap of one size in which every pixel is the same color, backed by a
 * buffer obtained from HomogenousBufferCache for that color and pixel count. The constructor
 * acquires the buffer lock and caches its address; buffer, lock and copy members hand out that
 * address, and Dispose releases the lock. Writes to resolution or palette throw ReadOnlyException.
 * Windows and clippers do not view this buffer; they come from SolidColorBitmapCache as separate
 * bitmaps with the same color.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.MemoryManagement;
using PaintDotNet.Native;
using PaintDotNet.Rendering;
using System;

namespace PaintDotNet.Imaging;

internal sealed unsafe partial class SolidColorBitmap<TPixel>
    : RefTrackedObject,
      ISolidColorBitmap<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private readonly SizeInt32 size;
    private readonly int stride;

    private readonly TPixel color;
    private readonly Vector2Double resolution;
    /// <summary>
    /// Owned by this bitmap and released in Dispose; pBuffer is only valid while it is held.
    /// </summary>
    private RefHandle<IBufferLock> bufferLock;
    private void* pBuffer;

    /// <summary>
    /// Defaults to a resolution of 96 by 96.
    /// </summary>
    internal SolidColorBitmap(SizeInt32 size, TPixel color)
        : this(size, color, new(96.0, 96.0))
    {
    }

    internal SolidColorBitmap(SizeInt32 size, TPixel color, Vector2Double resolution)
    {
        this.size = size;
        // checked makes an oversized row throw OverflowException instead of wrapping; e.g. width
        // 1000 with 4-byte pixels gives stride 4000.
        this.stride = checked(this.size.Width * new TPixel().BytesPerPixel);

        this.color = color;
        this.resolution = resolution;

        // Multiplied as long because the count can exceed int, e.g. 50000 by 50000 is 2.5 billion
        // pixels.
        long numPixels = (long)size.width * (long)size.height;

        this.bufferLock = HomogenousBufferCache.Get(color, numPixels);
        this.pBuffer = bufferLock.Ref.Address;

        // Opts out of finalization, so the buffer lock is released only through Dispose.
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        this.bufferLock.Dispose(disposing);
        // Cleared so the buffer address is not used after the lock is released.
        this.pBuffer = null;

        base.Dispose(disposing);
    }

    public SizeInt32 Size => this.size;

    private RectInt32 Bounds => new(Point2Int32.Zero, this.size);

    private int Stride => this.stride;

    public Vector2Double Resolution
    {
        get => this.resolution;
        set => throw new ReadOnlyException();
    }

    TPixel* IBitmapLock<TPixel>.Buffer => (TPixel*)this.pBuffer;

    void* IBitmapLock.Buffer => this.pBuffer;

    int IBitmapLock.BufferStride => this.Stride;

    nuint IBitmapLock.BufferSize => BitmapUtil.GetBufferSize<TPixel>(this.Size, this.Stride);

    public TPixel Color => this.color;

    public void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? localRect)
    {
        // A null rect means the whole bitmap.
        RectInt32 rect = localRect ?? new(Point2Int32.Zero, this.size);
        CopyPixelsImpl(pBuffer, bufferStride, bufferSize, rect, this.color);
    }

    public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        // The rect is only checked against the bounds; the returned lock always spans the full
        // buffer from its origin.
        if (!this.Bounds.Contains(rect))
        {
            throw new ArgumentOutOfRangeException(nameof(rect));
        }

        int stride = this.Stride;
        return new SharedBitmapLock<TPixel>(
            this,
            this.size,
            this.pBuffer,
            stride,
            BitmapUtil.GetBufferSize<TPixel>(this.size.width, this.size.height, stride));
    }

    public IBitmap<TPixel> CreateWindow(RectInt32 rect)
    {
        // Builds the same bounds as the Bounds property.
        RectInt32 bounds = new(Point2Int32.Zero, this.Size);

        if (!bounds.Contains(rect))
        {
            throw new ArgumentOutOfRangeException(nameof(rect), $"{nameof(rect)} ({rect}) is out of bounds ({bounds})");
        }

        // Because every pixel is identical, a window is just a cached bitmap of rect's size and
        // color, so equal requests can share one instance.
        var handle = SolidColorBitmapCache.Get(rect.Size, this.color);
        return handle.DetachOrCreateRef();
    }

    IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions) =>
        Lock(rect, lockOptions);

    IPalette? IBitmapSource.GetPalette() => null;

    void IBitmap.SetPalette(IPalette? value) => throw new ReadOnlyException();

    IBitmapSource<TPixel> IBitmapSourceCreateClipper<TPixel>.CreateClipper(RectInt32 rect) =>
        CreateWindow(rect);

    IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect) =>
        CreateWindow(rect);

    IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect) =>
        CreateWindow(rect);

    void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect) =>
        CopyPixels(pBuffer, bufferStride, bufferSize, srcRect);
}
