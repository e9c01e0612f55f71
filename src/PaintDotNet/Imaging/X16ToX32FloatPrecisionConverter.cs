/*
 * Exposes a 16-bit-per-channel pixel source as a float-per-channel source of equal size. Reads
 * pass through a CopyPixelsBufferingSource wrapped around the given source. OnCopyPixels walks
 * that wrapper's slices and converts each slice as one run of scalar channels. The static
 * constructor checks that the two pixel sizes allow this, once per pair of type arguments.
 */
using System.Runtime.CompilerServices;
using PaintDotNet.Numerics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

/// <summary>
/// Converts a source format to a destination format. Input and output must have the same dimensions.
/// </summary>
internal sealed unsafe class X16ToX32FloatPrecisionConverter<TPixelX16, TPixelX32Float>
    : BitmapSourceBase<TPixelX32Float>, IBitmapSourceTransform<TPixelX16>
    where TPixelX16 : unmanaged, INaturalPixelInfo
    where TPixelX32Float : unmanaged, INaturalPixelInfo
{
    private CopyPixelsBufferingSource<TPixelX16> source;

    static X16ToX32FloatPrecisionConverter()
    {
        // An odd pixel size could not be read as whole ushort channels. Throwing here fails type
        // initialization, so this pair of type arguments cannot be used at all.
        if (sizeof(TPixelX16) % 2 != 0)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelX16).FullName} must be a multiple of 2");
        }
        else if (sizeof(TPixelX32Float) != sizeof(TPixelX16) * 2)
        {
            throw new InternalErrorException($"The size of {typeof(TPixelX32Float).FullName} must be twice that of {typeof(TPixelX16).FullName}");
        }
    }

    public static IBitmapSource<TPixelX32Float> Create(IBitmapSource<TPixelX16> source)
    {
        IBitmapSource<TPixelX32Float> converter =
            new X16ToX32FloatPrecisionConverter<TPixelX16, TPixelX32Float>(source);

        return converter;
    }

    private X16ToX32FloatPrecisionConverter(IBitmapSource<TPixelX16> source)
        : base(source.Size)
    {
        this.source = new CopyPixelsBufferingSource<TPixelX16>(source);
        GC.SuppressFinalize(this);
    }

    protected override void Dispose(bool disposing)
    {
        source.Dispose(disposing);
        base.Dispose(disposing);
    }

    public IBitmapSource<TPixelX16> Source => source.Source;

    protected override void OnCopyPixels(RegionPtr<TPixelX32Float> dst, Point2Int32 srcOffset)
    {
        foreach (CopyPixelsBufferingSlice<TPixelX16, TPixelX32Float> slice
            in source.EnumerateSlices<TPixelX32Float>(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing | CopyPixelsBufferingOptions.ReadOnlySource))
        {
            // Example: a 5-pixel slice of 8-byte source pixels is 20 ushorts, and of 16-byte
            // destination pixels is 20 floats, so each channel maps to exactly one float.
            Operators.NormalizedUInt16ToFloat.Invoke(slice.Destination.Cast<float>(), slice.Source.Cast<ushort>());
        }
    }
}
