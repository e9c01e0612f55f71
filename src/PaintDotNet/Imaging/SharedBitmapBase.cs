/*
 * Presents pixel memory owned elsewhere as a bitmap that is also its own lock, and keeps the owner
 * alive through a RefHandle until disposal. The constructor checks the geometry once and stores
 * the pointer, size, stride and pixel width in bytes. CopyPixels, the window and clipper methods,
 * and the IBitmapLock members all read those stored fields. Subclasses supply the PixelFormat and
 * the lock logic, and can reach Buffer, BufferStride and KeepAlive.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Diagnostics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal abstract class SharedBitmapBase
    : RefTrackedObject
    , IBitmap
    , ILockedBitmap
    , IBitmapCreateWindow
    , IBitmapSourceCreateClipper
{
    /// <summary>
    /// Keeps the memory owner alive, so pBuffer is meant to be used only while this reference is
    /// held.
    /// </summary>
    private RefHandle<object> keepAliveRef;
    private Vector2Double resolution;
    private readonly SizeInt32 size;
    private unsafe void* pBuffer;
    private readonly int bufferStride;
    private readonly int bytesPerPixel;
    private IPalette? palette;

    public abstract PixelFormat PixelFormat { get; }

    protected unsafe SharedBitmapBase(
        RefHandle<object> keepAliveRef,
        void* pBuffer,
        SizeInt32 size,
        int bufferStride,
        int bitsPerPixel,
        double dpiX = BitmapUtil.CanonicalDpi,
        double dpiY = BitmapUtil.CanonicalDpi)
        : this(keepAliveRef, pBuffer, size.width, size.height, bufferStride, bitsPerPixel, dpiX, dpiY)
    {
    }

    protected unsafe SharedBitmapBase(
        RefHandle<object> keepAliveRef,
        void* pBuffer,
        int width,
        int height,
        int bufferStride,
        int bitsPerPixel,
        double dpiX = BitmapUtil.CanonicalDpi,
        double dpiY = BitmapUtil.CanonicalDpi)
    {
        Validate.IsNotNull(pBuffer);

        if (width < 1 ||
            height < 1 ||
            bufferStride < 0 ||
            dpiX < double.Epsilon ||
            dpiY < double.Epsilon)
        {
            ExceptionUtil.ThrowArgumentException();
        }

        // Pixels must be whole bytes, so 24 or 32 bits pass and 12 bits is rejected.
        if ((bitsPerPixel & 7) != 0)
        {
            ExceptionUtil.ThrowArgumentException();
        }

        int bytesPerPixel = bitsPerPixel >> 3;
        // Computed as long so a huge width times bytes per pixel cannot overflow int. For width
        // 100 at 32 bits the minimum is 400, so a stride of 399 throws.
        long minStride = (long)width * bytesPerPixel;

        if (bufferStride < minStride)
        {
            ExceptionUtil.ThrowArgumentException();
        }

        this.keepAliveRef = keepAliveRef;
        this.size = new SizeInt32(width, height);
        this.resolution = new Vector2Double(dpiX, dpiY);
        this.pBuffer = pBuffer;
        this.bufferStride = bufferStride;
        this.bytesPerPixel = bytesPerPixel;
    }

    protected override unsafe void Dispose(bool disposing)
    {
        // The handle is released only on explicit disposal, but the pointer is cleared either way,
        // so Buffer reads null afterwards.
        if (disposing)
        {
            this.keepAliveRef.Dispose();
        }

        this.pBuffer = null;
        DisposableUtil.Free(ref this.palette, disposing);
        base.Dispose(disposing);
    }

    protected object KeepAlive => this.keepAliveRef.Ref;

    public Vector2Double Resolution
    {
        get => this.resolution;
        set
        {
            // Applies the same positive-resolution rule as the constructor.
            if (value.X < double.Epsilon || value.Y < double.Epsilon)
            {
                ExceptionUtil.ThrowArgumentException(nameof(value));
            }

            this.resolution = value;
        }
    }

    public SizeInt32 Size => this.size;

    protected abstract IBitmapLock LockImpl(RectInt32 rect, BitmapLockOptions options);

    public IPalette? GetPalette()
    {
        // Returns a fresh reference rather than the stored one, or null when no palette is set.
        return this.palette?.CreateRef();
    }

    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        // A null rectangle means the whole bitmap.
        var srcRectValue = srcRect ?? new RectInt32(Point2Int32.Zero, this.size);
        CopyPixels(pBuffer, bufferStride, bufferSize, srcRectValue);
    }

    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    private unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, RectInt32 srcRect)
    {
        RegionPtr<byte> thisRegion = new(this, (byte*)this.pBuffer, new(this.size.width * this.bytesPerPixel, this.size.height), this.bufferStride);
        // The destination region is sized from the rectangle in bytes, and its BufferSize is what
        // the caller's bufferSize must cover.
        RegionPtr<byte> copyRegion = new((byte*)pBuffer, new(srcRect.width * this.bytesPerPixel, srcRect.height), bufferStride);

        if (copyRegion.BufferSize > bufferSize)
        {
            throw new ArgumentOutOfRangeException(nameof(bufferSize), $"{nameof(bufferSize)} ({bufferSize}) is too small, must be at least {copyRegion.BufferSize}");
        }

        // Converts the source rectangle to byte units horizontally: x 2 and width 3 at 4 bytes per
        // pixel become x 8 and width 12, with rows unchanged.
        RectInt32 srcRectBytes = new(srcRect.x * this.bytesPerPixel, srcRect.y, srcRect.width * this.bytesPerPixel, srcRect.height);
        thisRegion.Slice(srcRectBytes).CopyTo(copyRegion);
    }

    public void SetPalette(IPalette? value)
    {
        // The old palette is released before a new reference to the value is taken and stored.
        DisposableUtil.Free(ref this.palette);
        this.palette = value?.CreateRef();
    }

    IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions options) => this.LockImpl(rect, options);

    Vector2Double IBitmapSource.Resolution => this.resolution;

    PixelFormat IBitmapLock.PixelFormat => this.PixelFormat;

    SizeInt32 IBitmapLock.Size => this.Size;

    unsafe void* IBitmapLock.Buffer => this.pBuffer;

    protected unsafe void* Buffer => this.pBuffer;

    int IBitmapLock.BufferStride => this.bufferStride;

    protected int BufferStride => this.bufferStride;

    /// <summary>
    /// Rebuilt from size, stride and bits per pixel, the last recovered as bytesPerPixel times 8.
    /// </summary>
    nuint IBitmapLock.BufferSize => BitmapUtil.GetBufferSize(this.size.width, this.size.height, this.bufferStride, this.bytesPerPixel * 8);

    private IBitmap CreateWindowImpl(RectInt32 rect)
    {
        // A window covering the whole bitmap is just another reference to this object. Any other
        // rectangle gets a BitmapWindow built with createRef set to true.
        if (rect == new RectInt32(Point2Int32.Zero, this.Size))
        {
            return ((IBitmap)this).CreateRef();
        }
        else
        {
            return new BitmapWindow(this, createRef: true, rect);
        }
    }

    IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect) => this.CreateWindowImpl(rect);

    IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect) => this.CreateWindowImpl(rect);

    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
}
