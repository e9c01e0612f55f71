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
        return ImagingFactory.Instance.CreateColorTransformedBitmap<TPixel>((IBitmapSource)source, sourceProfile, dstProfile);
    }
}
