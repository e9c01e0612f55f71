/*
 * Turns four-byte pixels into three-byte pixels through a CopyPixelsBufferingSource wrapper around
 * the source. OnCopyPixels walks the slices the wrapper yields and hands each one to
 * Operators.Xyza32ToXyz24. Each source pixel is read there as a single uint. The static
 * constructor enforces the byte sizes that this reinterpretation and the three-byte destination
 * layout depend on.
 */
using System;
using System.Buffers;
using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyza32> and converts into the
// IBitmapSource<TPixelXyz24>'s format.
// This discards the alpha channel of the source.
internal sealed class Xyza32ToXyz24FormatConverter<TPixelXyza32, TPixelXyz24>
    : BitmapSourceBase<TPixelXyz24>
    , IBitmapSourceTransform<TPixelXyza32>
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
    where TPixelXyz24 : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelXyza32> source;

    /// <summary>
    /// Checked once per closed generic type. A failure leaves that type unusable and appears as a
    /// TypeInitializationException when the type is first touched.
    /// </summary>
    static unsafe Xyza32ToXyz24FormatConverter()
    {
        if (sizeof(TPixelXyza32) != 4)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelXyza32).FullName} must be 4");
        }

        if (sizeof(TPixelXyz24) != 3)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelXyz24).FullName} must be 3");
        }
    }

    public static IBitmapSource<TPixelXyz24> Create(IBitmapSource<TPixelXyza32> source)
    {
        return new Xyza32ToXyz24FormatConverter<TPixelXyza32, TPixelXyz24>(source);
    }

    private Xyza32ToXyz24FormatConverter(IBitmapSource<TPixelXyza32> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelXyza32>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelXyza32> Source => this.source.Source;

    /// <summary>
    /// Four source bytes shrink to three destination bytes per pixel, so a 100-pixel slice reads
    /// 400 bytes and writes 300.
    /// </summary>
    protected override void OnCopyPixels(RegionPtr<TPixelXyz24> dst, Point2Int32 srcOffset)
    {
        foreach (var slice in this.source.EnumerateSlices<TPixelXyz24>(
            dst,
            srcOffset,
            CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            Operators.Xyza32ToXyz24.Invoke(
                slice.Destination,
                slice.Source.Cast<uint>());
        }
    }
}
