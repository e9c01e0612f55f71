/*
 * Presents a Paint.NET bitmap source to MagicScaler as a one-frame image, so the library can read
 * its pixels and, when one was given, its ICC color profile. The object is its own container,
 * frame, pixel source and profile source: GetFrame and PixelSource return this, and TryGetMetadata
 * hands back this for the profile. Pixel copies go straight to the wrapped source. Row widths in
 * bytes come from the source's bits per pixel. The wrapped source and profile are held by added
 * references that are freed on dispose.
 */
using PaintDotNet.Interop;
using PaintDotNet.Rendering;
using PhotoSauce.MagicScaler;
using System.Diagnostics.CodeAnalysis;
using IIccProfileSource = PhotoSauce.MagicScaler.IIccProfileSource;

namespace PaintDotNet.Imaging;

internal sealed partial class BitmapSourceAsPixelSource
    : Disposable, IImageContainer, IImageFrame, IIccProfileSource
{
    private IBitmapSource source;
    private readonly RectInt32 sourceRect;
    private readonly Guid pixelFormat;
    /// <summary>
    /// Whole bytes per pixel of the source's own format, not of the Guid reported as Format.
    /// </summary>
    private readonly int bytesPerPixel;
    private IColorProfile? colorProfile;

    public BitmapSourceAsPixelSource(
        IBitmapSource source,
        Guid pixelFormat,
        IColorProfile? colorProfile = null)
        : this(
            source,
            new RectInt32(Point2Int32.Zero, source.Size),
            pixelFormat,
            colorProfile)
    {
    }

    public BitmapSourceAsPixelSource(
        IBitmapSource source,
        RectInt32 sourceRect,
        Guid pixelFormat,
        IColorProfile? colorProfile = null)
    {
        // The rectangle must lie fully inside the source's bounds, or ArgumentOutOfRangeException
        // is thrown before any reference is taken.
        if (!source.Bounds().Contains(sourceRect))
        {
            ExceptionUtil.ThrowArgumentOutOfRangeException(nameof(sourceRect));
        }

        // Both the source and the profile are held by their own reference, so the caller keeps
        // ownership of what it passed in; both references are released on dispose.
        this.source = source.CreateRef();
        this.sourceRect = sourceRect;
        this.pixelFormat = pixelFormat;
        this.colorProfile = colorProfile?.CreateRef();

        int bitsPerPixel = source.PixelFormat.GetBitsPerPixel();
        // Formats that don't fill whole bytes are rejected: 32 bits gives 4 bytes per pixel, while
        // 12 bits leaves a remainder and throws.
        if (bitsPerPixel % 8 != 0)
        {
            throw new UnsupportedPixelFormatException(source.PixelFormat.GetName());
        }

        this.bytesPerPixel = bitsPerPixel / 8;

        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        this.source.Free(disposing);
        this.colorProfile?.Free(disposing);
        base.Dispose(disposing);
    }

    public int FrameCount => 1;

    public IImageFrame GetFrame(int index)
    {
        if (index != 0)
        {
            throw new IndexOutOfRangeException();
        }

        return this;
    }

    public string? MimeType => null;

    public IPixelSource PixelSource => this;

    public bool TryGetMetadata<T>([NotNullWhen(true)] out T? metadata)
        where T : IMetadata
    {
        // Only the ICC profile kind is offered, and only when a profile exists; the cast goes
        // through object because T is a type parameter.
        if (typeof(T) == typeof(IIccProfileSource)
            && this.colorProfile != null)
        {
            metadata = (T)(object)this;
            return true;
        }
        else
        {
            metadata = default;
            return false;
        }
    }

    public int ProfileLength
    {
        get
        {
            if (this.colorProfile is null)
            {
                return 0;
            }
            else
            {
                return this.colorProfile.ProfileBytes.Length;
            }
        }
    }

    public void CopyProfile(Span<byte> dest)
    {
        // With no profile nothing is written; otherwise dest must hold at least ProfileLength
        // bytes, and any bytes past that are left as they were.
        if (this.colorProfile == null)
        {
            return;
        }

        if (dest.Length < this.ProfileLength)
        {
            throw new InsufficientBufferException();
        }

        this.colorProfile.ProfileBytes.Span.CopyTo(dest);
    }

    public Guid Format => this.pixelFormat;

    private unsafe void CopyPixelsImpl(
        RectInt32 sourceArea,
        int cbStride,
        Span<byte> buffer)
    {
        fixed (byte* pBuffer = &buffer.GetPinnableReference())
        {
            // Row width is in bytes: a 10-pixel-wide area at 4 bytes per pixel spans 40 bytes per
            // row, laid out with the caller's stride.
            RegionPtr<byte> target = new (
                pBuffer,
                new (
                    width: sourceArea.Width * this.bytesPerPixel,
                    height: sourceArea.Height),
                cbStride);

            if (target.BufferSize > buffer.Length)
            {
                throw new InsufficientBufferException();
            }

            IBitmapSource source = this.source;
            byte* pBuffer2 = target.Ptr;
            int bufferStride = target.Stride;
            // The checked conversion throws OverflowException instead of wrapping when the size
            // doesn't fit a uint.
            uint bufferSize = checked((uint)target.BufferSize);
            RectInt32? srcRect = sourceArea;

            source.CopyPixels(pBuffer2, bufferStride, bufferSize, in srcRect);
        }
    }
}
