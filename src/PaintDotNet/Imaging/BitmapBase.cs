using System;
using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// A bitmap over pixel memory that stays put for its whole life (a pooled or native buffer the
/// derived class owns): it is its own lock, so Buffer, BufferStride and BufferSize describe the
/// whole bitmap. Locks of a part and windows share the memory and keep a reference to the bitmap.
/// The resolution starts at 96 DPI; a palette is kept only as given.
/// </summary>
internal abstract unsafe class BitmapBase<TPixel>
    : RefTrackedObject
    , ILockedBitmap<TPixel>
    , IBitmapCreateWindow<TPixel>
    , IBitmapSourceCreateClipper<TPixel>
    where TPixel : unmanaged, INaturalPixelInfo
{
    private readonly TPixel* buffer;
    private readonly SizeInt32 size;
    private readonly int stride;
    private Vector2Double resolution = new Vector2Double(96.0, 96.0);
    private IPalette? palette;

    protected BitmapBase(TPixel* buffer, int width, int height, int stride)
    {
        ArgumentOutOfRangeException.ThrowIfNegative(width);
        ArgumentOutOfRangeException.ThrowIfNegative(height);
        if (width > 0 && height > 0)
        {
            if (buffer == null)
            {
                throw new ArgumentNullException(nameof(buffer));
            }

            if (stride < checked(width * sizeof(TPixel)))
            {
                throw new ArgumentOutOfRangeException(nameof(stride), $"{stride} is less than a row of {width} pixels");
            }
        }

        this.buffer = buffer;
        this.size = new SizeInt32(width, height);
        this.stride = stride;
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref this.palette, disposing);
        base.Dispose(disposing);
    }

    public TPixel* Buffer
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.buffer;
    }

    void* IBitmapLock.Buffer => this.buffer;

    public int BufferStride => this.stride;

    /// <summary>
    /// From the first pixel to the last: every row but the last takes a full stride.
    /// </summary>
    public nuint BufferSize => GetRegionBufferSize(this.size);

    public SizeInt32 Size => this.size;

    public PixelFormat PixelFormat => default(TPixel).PixelFormat;

    public Vector2Double Resolution
    {
        get => this.resolution;
        set => this.resolution = value;
    }

    public IPalette GetPalette()
    {
        return this.palette?.CreateRef()!;
    }

    public void SetPalette(IPalette palette)
    {
        if (!ObjectRefExtensions.InnermostRefEquals(palette, this.palette))
        {
            this.palette?.Dispose();
            this.palette = palette?.CreateRef();
        }
    }

    private nuint GetRegionBufferSize(SizeInt32 regionSize)
    {
        if (regionSize.Width == 0 || regionSize.Height == 0)
        {
            return 0;
        }

        return ((nuint)this.stride * (nuint)(regionSize.Height - 1)) + ((nuint)regionSize.Width * (nuint)sizeof(TPixel));
    }

    private RectInt32 VerifyRect(RectInt32 rect, string paramName)
    {
        if (rect.X < 0 || rect.Y < 0 || rect.Width < 0 || rect.Height < 0 ||
            rect.X + rect.Width > this.size.Width || rect.Y + rect.Height > this.size.Height)
        {
            throw new ArgumentOutOfRangeException(paramName, $"{rect} is outside the bitmap's bounds ({this.size})");
        }

        return rect;
    }

    private TPixel* GetPointer(Point2Int32 location)
    {
        return (TPixel*)((byte*)this.buffer + ((nint)location.Y * this.stride)) + location.X;
    }

    /// <summary>
    /// Copies the rectangle (the whole bitmap when null) into the caller's buffer, row by row.
    /// </summary>
    public void CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        RectInt32 rect = VerifyRect(srcRect ?? new RectInt32(Point2Int32.Zero, this.size), nameof(srcRect));
        if (rect.Width == 0 || rect.Height == 0)
        {
            return;
        }

        nuint rowSize = (nuint)rect.Width * (nuint)sizeof(TPixel);
        if (bufferStride < 0 || (nuint)bufferStride < rowSize)
        {
            throw new ArgumentOutOfRangeException(nameof(bufferStride));
        }

        nuint neededSize = ((nuint)bufferStride * (nuint)(rect.Height - 1)) + rowSize;
        if (bufferSize < neededSize)
        {
            throw new PaintDotNet.Interop.InsufficientBufferException();
        }

        for (int y = 0; y < rect.Height; ++y)
        {
            TPixel* pSrcRow = GetPointer(new Point2Int32(rect.X, rect.Y + y));
            byte* pDstRow = (byte*)pBuffer + ((nint)y * bufferStride);
            System.Buffer.MemoryCopy(pSrcRow, pDstRow, rowSize, rowSize);
        }
    }

    /// <summary>
    /// A lock of part of the bitmap shares its memory; it keeps a reference to the bitmap until it
    /// is disposed. The memory never moves, so every lock option is served the same way.
    /// </summary>
    public IBitmapLock<TPixel> Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        VerifyRect(rect, nameof(rect));
        return new SharedBitmapLock<TPixel>(this, rect.Size, GetPointer(rect.Location), this.stride, GetRegionBufferSize(rect.Size));
    }

    IBitmapLock IBitmap.Lock(RectInt32 rect, BitmapLockOptions lockOptions)
    {
        return Lock(rect, lockOptions);
    }

    public IBitmap<TPixel> CreateWindow(RectInt32 rect)
    {
        VerifyRect(rect, nameof(rect));
        return new BitmapWindow<TPixel>(this, rect);
    }

    IBitmap IBitmapCreateWindow.CreateWindow(RectInt32 rect)
    {
        return CreateWindow(rect);
    }

    IBitmapSource<TPixel> IBitmapSourceCreateClipper<TPixel>.CreateClipper(RectInt32 rect)
    {
        return CreateWindow(rect);
    }

    IBitmapSource IBitmapSourceCreateClipper.CreateClipper(RectInt32 rect)
    {
        return CreateWindow(rect);
    }
}
