/*
 * Expands 6-byte pixels into 8-byte pixels for a source of equal size. The given source is wrapped
 * in a CopyPixelsBufferingSource. OnCopyPixels takes that wrapper's slices for the requested
 * region and lets an operator write one ulong per destination pixel from each source pixel. The
 * static constructor enforces the exact pixel sizes once per type pair.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts a source format to a destination format. Input and output must have the same dimensions.
/// </summary>
internal sealed unsafe class Xyz48ToXyza64FormatConverter<TPixelXyz48, TPixelXyza64>
    : BitmapSourceBase<TPixelXyza64>, IBitmapSourceTransform<TPixelXyz48>
    where TPixelXyz48 : unmanaged, INaturalPixelInfo
    where TPixelXyza64 : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelXyz48> source;

    static Xyz48ToXyza64FormatConverter()
    {
        // The six-byte and eight-byte sizes are checked separately, and failing either one makes
        // every later use of these type arguments throw.
        if (sizeof(TPixelXyz48) != 6)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelXyz48).FullName} must be 6");
        }

        if (sizeof(TPixelXyza64) != 8)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelXyza64).FullName} must be 8");
        }
    }

    public static IBitmapSource<TPixelXyza64> Create(IBitmapSource<TPixelXyz48> source)
    {
        IBitmapSource<TPixelXyza64> converter =
            new Xyz48ToXyza64FormatConverter<TPixelXyz48, TPixelXyza64>(source);

        return converter;
    }

    private Xyz48ToXyza64FormatConverter(IBitmapSource<TPixelXyz48> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelXyz48>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        source.Dispose(disposing);
        base.Dispose(disposing);
    }

    /// <summary>
    /// Exposes the buffering wrapper's Source, not the wrapper itself.
    /// </summary>
    public IBitmapSource<TPixelXyz48> Source => source.Source;

    protected override void OnCopyPixels(RegionPtr<TPixelXyza64> dst, Point2Int32 srcOffset)
    {
        foreach (CopyPixelsBufferingSlice<TPixelXyz48, TPixelXyza64> slice
            in source.EnumerateSlices<TPixelXyza64>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            // Example: a 4-pixel slice reads 24 source bytes and writes 4 ulongs, which is 32
            // bytes.
            Operators.Xyz48ToXyza64.Invoke(slice.Destination.Cast<ulong>(), slice.Source);
        }
    }
}
