/*
 * Expands 3-byte pixels into 4-byte pixels for a source of equal size. OnCopyPixels pulls slices
 * through a CopyPixelsBufferingSource wrapped around the given source. It hands each slice to an
 * operator that reads the source pixels as they are and writes one uint per destination pixel. The
 * static constructor fixes both pixel sizes exactly.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts a source format to a destination format. Input and output must have the same dimensions.
/// </summary>
internal sealed unsafe class Xyz24ToXyza32FormatConverter<TPixelXyz24, TPixelXyza32>
    : BitmapSourceBase<TPixelXyza32>, IBitmapSourceTransform<TPixelXyz24>
    where TPixelXyz24 : unmanaged, INaturalPixelInfo
    where TPixelXyza32 : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelXyz24> source;

    static Xyz24ToXyza32FormatConverter()
    {
        // These are fixed sizes, not a ratio. 3 and 4 bytes do not divide evenly, so each pixel is
        // handled as a whole unit rather than as a run of channels.
        if (sizeof(TPixelXyz24) != 3)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelXyz24).FullName} must be 3");
        }

        if (sizeof(TPixelXyza32) != 4)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelXyza32).FullName} must be 4");
        }
    }

    public static IBitmapSource<TPixelXyza32> Create(IBitmapSource<TPixelXyz24> source)
    {
        IBitmapSource<TPixelXyza32> converter =
            new Xyz24ToXyza32FormatConverter<TPixelXyz24, TPixelXyza32>(source);

        return converter;
    }

    private Xyz24ToXyza32FormatConverter(IBitmapSource<TPixelXyz24> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelXyz24>(source);
        // Keeps the runtime from running any finalizer for this instance.
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        source.Dispose(disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelXyz24> Source => source.Source;

    protected override void OnCopyPixels(RegionPtr<TPixelXyza32> dst, Point2Int32 srcOffset)
    {
        foreach (CopyPixelsBufferingSlice<TPixelXyz24, TPixelXyza32> slice
            in source.EnumerateSlices<TPixelXyza32>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            // Example: a 7-pixel slice reads 21 source bytes and writes 7 uints.
            Operators.Xyz24ToXyza32.Invoke(slice.Destination.Cast<uint>(), slice.Source);
        }
    }
}
