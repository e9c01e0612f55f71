using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Shows another bitmap's memory under another pixel format of the same size per pixel (for
/// instance straight BGRA32 read as premultiplied BGRA32). No pixel is copied or converted; a lock
/// hands out the wrapped bitmap's own buffer.
/// </summary>
internal partial class ReinterpretedBitmap
    : RefTrackedObject,
      IBitmap,
      IBitmapCreateWindow
{
    private IBitmap source;
    private readonly PixelFormat pixelFormat;
    private IPalette? palette;

    public ReinterpretedBitmap(IBitmap source, PixelFormat pixelFormat)
        : this(source, pixelFormat, null)
    {
    }

    /// <summary>
    /// Takes its own reference to the source and to the palette; the caller still frees its own.
    /// </summary>
    public ReinterpretedBitmap(IBitmap source, PixelFormat pixelFormat, IPalette? palette)
    {
        ArgumentNullException.ThrowIfNull(source);

        // Only the meaning of the bits may change, not their size.
        if (source.PixelFormat.GetBitsPerPixel() != pixelFormat.GetBitsPerPixel())
        {
            ExceptionUtil.ThrowArgumentException(nameof(pixelFormat));
        }

        this.source = source.CreateRef();
        this.pixelFormat = pixelFormat;
        this.palette = palette?.CreateRef();
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.source, disposing);
        DisposableUtil.Free(ref this.palette, disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// The wrapped bitmap.
    /// </summary>
    protected IBitmap Source => this.source;

    public PixelFormat PixelFormat => this.pixelFormat;

    public SizeInt32 Size => this.source.Size;

    public Vector2Double Resolution
    {
        get => this.source.Resolution;
        set => this.source.Resolution = value;
    }

    public IPalette GetPalette()
    {
        // Without a palette of its own, the source's palette is given.
        return this.palette?.CreateRef() ?? this.source.GetPalette();
    }

    public void SetPalette(IPalette palette)
    {
        DisposableUtil.Free(ref this.palette);
        this.palette = palette?.CreateRef();
    }

    public unsafe void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        // The bytes are the same under either format.
        this.source.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }

    IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        IBitmapLock sourceLock = this.source.Lock(rect, lockOptions);
        return new ReinterpretedLock(sourceLock, this.pixelFormat);
    }

    /// <summary>
    /// A window of this bitmap, so its pixels are seen under the new format too; it keeps this
    /// bitmap alive.
    /// </summary>
    IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect) => new BitmapWindow(this, createRef: true, rect);

    IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect) => new BitmapWindow(this, createRef: true, rect);

    /// <summary>
    /// A lock on the source, reporting the new pixel format. It owns the source's lock, so
    /// freeing it unlocks the source.
    /// </summary>
    private sealed class ReinterpretedLock
        : RefTrackedObject,
          IBitmapLock
    {
        private IBitmapLock sourceLock;
        private readonly PixelFormat pixelFormat;

        public ReinterpretedLock(IBitmapLock sourceLock, PixelFormat pixelFormat)
        {
            this.sourceLock = sourceLock;
            this.pixelFormat = pixelFormat;
        }

        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.sourceLock, disposing);
            base.Dispose(disposing);
        }

        public unsafe void* Buffer => this.sourceLock.Buffer;

        public nuint BufferSize => this.sourceLock.BufferSize;

        public int BufferStride => this.sourceLock.BufferStride;

        public PixelFormat PixelFormat => this.pixelFormat;

        public SizeInt32 Size => this.sourceLock.Size;
    }
}
