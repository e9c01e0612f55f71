/*
 * Exposes an 8-bit-per-channel pixel source as a float-per-channel source of equal size. A
 * CopyPixelsBufferingSource sits between the given source and OnCopyPixels and supplies paired
 * slices. Each slice's bytes are converted to floats in one operator call. Sizes are validated in
 * the static constructor so that the per-slice reinterpretation lines up.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts a source format to a destination format. Input and output must have the same dimensions.
/// </summary>
internal sealed unsafe class X8ToX32FloatPrecisionConverter<TPixelX8, TPixelX32Float>
    : BitmapSourceBase<TPixelX32Float>, IBitmapSourceTransform<TPixelX8>
    where TPixelX8 : unmanaged, INaturalPixelInfo
    where TPixelX32Float : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelX8> source;

    static X8ToX32FloatPrecisionConverter()
    {
        // One byte per channel becomes four bytes per float, so a 4-byte source pixel must pair
        // with a 16-byte destination pixel.
        if (sizeof(TPixelX32Float) != sizeof(TPixelX8) * 4)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelX32Float).FullName} must be four times that of {typeof(TPixelX8).FullName}");
        }
    }

    public static IBitmapSource<TPixelX32Float> Create(IBitmapSource<TPixelX8> source)
    {
        IBitmapSource<TPixelX32Float> converter =
            new X8ToX32FloatPrecisionConverter<TPixelX8, TPixelX32Float>(source);

        return converter;
    }

    private X8ToX32FloatPrecisionConverter(IBitmapSource<TPixelX8> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelX8>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        // Disposes the buffering source first, then lets the base class finish.
        source.Dispose(disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelX8> Source => source.Source;

    protected override void OnCopyPixels(RegionPtr<TPixelX32Float> dst, Point2Int32 srcOffset)
    {
        foreach (CopyPixelsBufferingSlice<TPixelX8, TPixelX32Float> slice
            in source.EnumerateSlices<TPixelX32Float>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            // Example: a 10-pixel slice holds 40 source bytes and 40 destination floats.
            Operators.NormalizedByteToFloat.Invoke(slice.Destination.Cast<float>(), slice.Source.Cast<byte>());
        }
    }
}
