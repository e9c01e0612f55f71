/*
 * Common base for bitmap sources: it validates and stores the pixel format, size, resolution and
 * optional palette. A public pixel copy becomes a call to the abstract OnCopyPixels that each
 * subclass implements. Constructors without a resolution use 96 by 96, and those without a palette
 * use null. A null source rectangle is widened to the whole bitmap before the subclass sees it.
 * The palette is held by the object's own reference, which is released on dispose.
 */
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;
using System.Runtime.CompilerServices;

namespace PaintDotNet.Imaging;

public abstract class BitmapSourceBase
    : RefTrackedObject, IBitmapSource
{
    private readonly PixelFormat pixelFormat;
    private readonly SizeInt32 size;
    private IPalette? palette;
    private Vector2Double resolution;

    private protected BitmapSourceBase(
        in PixelFormat pixelFormat,
        SizeInt32 size)
        : this(
            in pixelFormat,
            size,
            new Vector2Double(96, 96),
            null)
    {
    }

    private protected BitmapSourceBase(
        in PixelFormat pixelFormat,
        SizeInt32 size,
        Vector2Double resolution)
        : this(
            in pixelFormat,
            size,
            resolution,
            null)
    {
    }

    private protected BitmapSourceBase(
        in PixelFormat pixelFormat,
        SizeInt32 size,
        IPalette? palette)
        : this(
            in pixelFormat,
            size,
            new Vector2Double(96, 96),
            palette)
    {
    }

    private protected BitmapSourceBase(
        in PixelFormat pixelFormat,
        SizeInt32 size,
        Vector2Double resolution,
        IPalette? palette)
    {
        // A palette is only allowed with an indexed numeric representation, and both width and
        // height must be at least 1.
        if (palette is not null
            && pixelFormat.GetInfoNoAddRef().NumericRepresentation != PixelFormatNumericRepresentation.Indexed)
        {
            throw new NotSupportedException("A palette may only be specified for an indexed pixel format");
        }

        if (size.Width <= 0 || size.Height <= 0)
        {
            throw new ArgumentOutOfRangeException(nameof(size), $"{nameof(size)} ({size}) must be positive");
        }

        this.pixelFormat = pixelFormat;
        this.size = size;
        this.palette = palette?.CreateRef();
        this.resolution = resolution;
    }

    protected override void Dispose(bool disposing)
    {
        this.palette.Free(disposing);
        base.Dispose(disposing);
    }

    public SizeInt32 Size
    {
        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        get => this.size;
    }

    public Vector2Double Resolution
    {
        get => this.resolution;
        protected set => this.resolution = value;
    }

    public PixelFormat PixelFormat
    {
        get => this.pixelFormat;
    }

    /// <summary>
    /// Each call returns a new reference, or null when there is none; the caller frees what it
    /// gets.
    /// </summary>
    public IPalette? GetPalette()
    {
        if (this.palette == null)
        {
            return null;
        }
        else
        {
            return this.palette.CreateRef();
        }
    }

    protected void SetPalette(IPalette? palette)
    {
        // Compares the innermost objects, so passing another reference to the palette already held
        // keeps the current one instead of releasing and re-adding it.
        if (!ObjectRefExtensions.InnermostRefEquals(palette, this.palette))
        {
            this.palette?.Dispose();
            this.palette = palette?.CreateRef();
        }
    }

    /// <summary>
    /// Always receives a concrete rectangle; subclasses never see the null case.
    /// </summary>
    protected abstract unsafe void OnCopyPixels(
        void* buffer,
        int bufferStride,
        uint bufferSize,
        RectInt32 srcRect);

    public unsafe void CopyPixels(
        void* buffer,
        int bufferStride,
        uint bufferSize,
        in RectInt32? srcRect)
    {
        // With no rectangle the whole bitmap is copied: a 640 by 480 source gives (0, 0, 640,
        // 480).
        this.OnCopyPixels(
            buffer, 
            bufferStride,
            bufferSize,
            srcRect ?? new (Point2Int32.Zero, this.Size));
    }

    unsafe void IBitmapSource.CopyPixels(void* pBuffer, int bufferStride, uint bufferSize, in RectInt32? srcRect)
    {
        this.CopyPixels(pBuffer, bufferStride, bufferSize, in srcRect);
    }
}
