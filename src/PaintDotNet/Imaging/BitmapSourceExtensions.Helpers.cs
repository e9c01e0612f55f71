using System.Runtime.CompilerServices;
using PaintDotNet.ComponentModel;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal static partial class BitmapSourceExtensions
{
    /// <summary>
    /// Raw copies convert nothing, so the destination and the source must have one pixel format;
    /// a mismatch throws <see cref="UnsupportedPixelFormatException"/> naming both.
    /// </summary>
    private static void VerifyMatchingPixelFormats(in PixelFormat dstFormat, in PixelFormat srcFormat)
    {
        if (dstFormat != srcFormat)
        {
            throw new UnsupportedPixelFormatException($"The destination's pixel format ({dstFormat.GetName()}) does not match the source's ({srcFormat.GetName()})");
        }
    }

    /// <summary>
    /// Copies the source, from <paramref name="srcOffset"/>, into the region (of the same pixel
    /// format), in bands as the pointer overload does.
    /// </summary>
    [MethodImpl(MethodImplOptions.AggressiveInlining)]
    internal static unsafe void CopyPixels64<TPixel>(
        this IBitmapSource source,
        RegionPtr<TPixel> dst,
        Point2Int32 srcOffset)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        VerifyMatchingPixelFormats(default(TPixel).PixelFormat, source.PixelFormat);

        source.CopyPixels64(
            dst.Ptr,
            dst.Stride,
            new RectInt32(srcOffset, dst.Size),
            sizeof(TPixel) * 8);
    }

    /// <summary>
    /// The source as its typed interface, in a reference of its own for the caller to keep (the
    /// source's pixel type must be <typeparamref name="TPixel"/>).
    /// </summary>
    internal static IBitmapSource<TPixel> Cast<TPixel>(this IBitmapSource source)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        VerifyMatchingPixelFormats(default(TPixel).PixelFormat, source.PixelFormat);
        return source.CreateRef<IBitmapSource<TPixel>>();
    }

    /// <summary>
    /// The typed source as an untyped one of the given pixel format, in a reference of its own.
    /// Only the source's own format is accepted (reinterpreting the pixels as another format of the
    /// same size waits on ReinterpretedBitmapSource).
    /// </summary>
    internal static IBitmapSource Cast<TPixel>(this IBitmapSource<TPixel> source, in PixelFormat pixelFormat)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        VerifyMatchingPixelFormats(in pixelFormat, default(TPixel).PixelFormat);
        return source.CreateRef<IBitmapSource>();
    }

    /// <summary>
    /// The typed form of the profile-to-profile colour transformer: the result keeps the source's
    /// pixel type.
    /// </summary>
    internal static IBitmapSource<TPixel> CreateColorTransformer<TPixel>(
        this IBitmapSource<TPixel> source,
        IColorProfile? sourceProfile,
        IColorProfile? dstProfile)
        where TPixel : unmanaged, INaturalPixelInfo
    {
        return ImagingFactory.Instance.CreateColorTransformedBitmap<TPixel>(source, sourceProfile, dstProfile);
    }

    /// <summary>
    /// The untyped form: whether the source is one colour (a solid-colour source, or a
    /// metadata-only transform of one), with that colour's bytes in its own pixel format. The
    /// caller disposes the bytes.
    /// </summary>
    internal static bool IsSolidColorBitmapSource(
        this IBitmapSource source,
        out SolidColorBytes color)
    {
        using var solidSource = source.TryCastOrCreateRefUnsafe<ISolidColorBitmapSource>();

        if (solidSource.HasRef)
        {
            color = new SolidColorBytes(solidSource.Ref, source.PixelFormat);
            return true;
        }

        using var xform = source.TryCastOrCreateRefUnsafe<IBitmapSourceMetadataOnlyTransform>();
        if (xform.HasRef)
        {
            return IsSolidColorBitmapSource(xform.Ref.Source, out color);
        }

        color = default;
        return false;
    }
}

/// <summary>
/// The bytes of one pixel of a solid-colour source, in a rented array that Dispose returns.
/// </summary>
internal struct SolidColorBytes
    : System.IDisposable
{
    private byte[]? bytes;
    private readonly int length;

    public SolidColorBytes(ISolidColorBitmapSource source, in PixelFormat pixelFormat)
    {
        this.length = (pixelFormat.GetBitsPerPixel() + 7) / 8;
        this.bytes = System.Buffers.ArrayPool<byte>.Shared.Rent(this.length);
        source.GetColor(this.bytes.AsSpan(0, this.length));
    }

    public readonly System.ReadOnlySpan<byte> AsSpan() => this.bytes.AsSpan(0, this.length);

    public void Dispose()
    {
        if (this.bytes != null)
        {
            System.Buffers.ArrayPool<byte>.Shared.Return(this.bytes);
            this.bytes = null;
        }
    }
}
