/*
 * Converts four-channel 64-bit pixels to four-channel 128-bit float pixels in a single pass. The
 * static constructor checks that the generic types have the sizes of ColorRgba64 and
 * ColorRgba128Float. A pooled buffer the size of the whole request is filled from the source, and
 * each normalized 16-bit component is converted to a float in the destination.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Xyzw64ToXyzw128FloatPrecisionConverter<TPixelXyzw64, TPixelXyzw128Float>(
    IBitmapSource<TPixelXyzw64> source)
    : BitmapSourceBase<TPixelXyzw128Float>
    where TPixelXyzw64 : unmanaged, INaturalPixelInfo
    where TPixelXyzw128Float : unmanaged, INaturalPixelInfo
{
    static unsafe Xyzw64ToXyzw128FloatPrecisionConverter()
    {
        // A size mismatch throws during type initialization, so the component views below never
        // run on the wrong layout.
        if (sizeof(TPixelXyzw64) != sizeof(ColorRgba64))
        {
            throw new InternalErrorException($"{typeof(TPixelXyzw64).FullName} is not the same size as ColorRgba64");
        }

        if (sizeof(TPixelXyzw128Float) != sizeof(ColorRgba128Float))
        {
            throw new InternalErrorException($"{typeof(TPixelXyzw128Float).FullName} is not the same size as ColorRgba128Float");
        }
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override void OnCopyPixels(
        RegionPtr<TPixelXyzw128Float> dst,
        Point2Int32 srcOffset)
    {
        // The buffer spans the whole destination and is not cleared, since the source copy writes
        // every pixel before conversion reads it.
        using var srcPixelsTicket = RegionPtrPool.Shared.Use<TPixelXyzw64>(dst.Size, AllocationOptions.NoFill);
        var srcPixels = srcPixelsTicket.Region;

        source.CopyPixels(srcPixels, srcOffset);

        // Each source pixel becomes four ushorts and each destination pixel four floats, converted
        // one component at a time.
        var srcUU = srcPixels.Cast<ushort>();
        var dstFF = dst.Cast<float>();
        PixelKernels.ConvertNormalizedUInt16ToFloat(dstFF, srcUU);
    }
}
