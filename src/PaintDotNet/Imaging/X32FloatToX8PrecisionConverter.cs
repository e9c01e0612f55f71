/*
 * Exposes a float-per-channel pixel source as an 8-bit-per-channel source of equal size.
 * OnCopyPixels asks the CopyPixelsBufferingSource around the given source for slices that match
 * the requested region, then narrows each float channel to a byte. The float pixel must be exactly
 * four times the size of the byte pixel, which is checked once per type pair.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts a source format to a destination format. Input and output must have the same dimensions.
/// </summary>
internal sealed unsafe class X32FloatToX8PrecisionConverter<TPixelX32Float, TPixelX8>
    : BitmapSourceBase<TPixelX8>, IBitmapSourceTransform<TPixelX32Float>
    where TPixelX32Float : unmanaged, INaturalPixelInfo
    where TPixelX8 : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelX32Float> source;

    static X32FloatToX8PrecisionConverter()
    {
        // Each channel is four bytes as a float and one byte as a byte, so a 16-byte source pixel
        // pairs with a 4-byte destination pixel, with 4 channels each.
        if (sizeof(TPixelX32Float) != sizeof(TPixelX8) * 4)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelX32Float).FullName} must be four times that of {typeof(TPixelX8).FullName}");
        }
    }

    public static IBitmapSource<TPixelX8> Create(IBitmapSource<TPixelX32Float> source)
    {
        IBitmapSource<TPixelX8> converter =
            new X32FloatToX8PrecisionConverter<TPixelX32Float, TPixelX8>(source);

        return converter;
    }

    private X32FloatToX8PrecisionConverter(IBitmapSource<TPixelX32Float> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelX32Float>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        // Releases the buffering source before the base class cleans up, and passes disposing
        // through unchanged.
        source.Dispose(disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelX32Float> Source => source.Source;

    protected override void OnCopyPixels(RegionPtr<TPixelX8> dst, Point2Int32 srcOffset)
    {
        // ReadOnlySource is passed because this loop only reads slice.Source and never writes to
        // it.
        foreach (CopyPixelsBufferingSlice<TPixelX32Float, TPixelX8> slice
            in source.EnumerateSlices<TPixelX8>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            Operators.FloatToNormalizedByte.Invoke(slice.Destination.Cast<byte>(), slice.Source.Cast<float>());
        }
    }
}
