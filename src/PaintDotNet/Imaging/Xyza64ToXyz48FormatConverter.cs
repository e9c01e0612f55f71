/*
 * Turns eight-byte pixels into six-byte pixels by buffering the source through a
 * CopyPixelsBufferingSource. Each slice from that wrapper is passed to Operators.Xyza64ToXyz48,
 * where every source pixel is read as one ulong. The static constructor enforces the 8- and 6-byte
 * sizes that the ulong cast and the destination layout rely on.
 */
using System;
using System.Buffers;
using System.Numerics;
using PaintDotNet;
using PaintDotNet.Imaging;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

// Represents an IBitmapSource<TPixelXyza64> and converts into the
// IBitmapSource<TPixelXyz48>'s format.
// This discards the alpha channel of the source.
internal sealed class Xyza64ToXyz48FormatConverter<TPixelXyza64, TPixelXyz48>
    : BitmapSourceBase<TPixelXyz48>
    , IBitmapSourceTransform<TPixelXyza64>
    where TPixelXyza64 : unmanaged, INaturalPixelInfo
    where TPixelXyz48 : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelXyza64> source;

    /// <summary>
    /// Evaluated once for each closed generic type. A wrong size makes that type fail with a
    /// TypeInitializationException on first use, and it stays failed.
    /// </summary>
    static unsafe Xyza64ToXyz48FormatConverter()
    {
        if (sizeof(TPixelXyza64) != 8)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelXyza64).FullName} must be 8");
        }

        if (sizeof(TPixelXyz48) != 6)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelXyz48).FullName} must be 6");
        }
    }

    public static IBitmapSource<TPixelXyz48> Create(IBitmapSource<TPixelXyza64> source)
    {
        return new Xyza64ToXyz48FormatConverter<TPixelXyza64, TPixelXyz48>(source);
    }

    private Xyza64ToXyz48FormatConverter(IBitmapSource<TPixelXyza64> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelXyza64>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        DisposableExtensions.Dispose(ref this.source, disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelXyza64> Source => this.source.Source;

    /// <summary>
    /// Eight source bytes become six destination bytes per pixel, so a 100-pixel slice reads 800
    /// bytes and writes 600.
    /// </summary>
    protected override void OnCopyPixels(RegionPtr<TPixelXyz48> dst, Point2Int32 srcOffset)
    {
        foreach (var slice in this.source.EnumerateSlices<TPixelXyz48>(
            dst,
            srcOffset,
            CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            Operators.Xyza64ToXyz48.Invoke(
                slice.Destination,
                slice.Source.Cast<ulong>());
        }
    }
}
