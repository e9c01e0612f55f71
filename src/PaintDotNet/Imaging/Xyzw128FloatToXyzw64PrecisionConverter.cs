/*
 * Converts four-channel 128-bit float pixels to four-channel 64-bit pixels in a single pass. The
 * static constructor checks that the generic types match the sizes of ColorRgba128Float and
 * ColorRgba64. A pooled float buffer the size of the whole request is filled from the source, and
 * each float component is then converted to a normalized unsigned 16-bit value in the destination.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Xyzw128FloatToXyzw64PrecisionConverter<TPixelXyzw128Float, TPixelXyzw64>(
    IBitmapSource<TPixelXyzw128Float> source)
    : BitmapSourceBase<TPixelXyzw64>(source.Size)
    where TPixelXyzw128Float : unmanaged, INaturalPixelInfo
    where TPixelXyzw64 : unmanaged, INaturalPixelInfo
{
    static unsafe Xyzw128FloatToXyzw64PrecisionConverter()
    {
        // A mismatch throws during type initialization, so the component casts below are never
        // used with the wrong layout.
        if (sizeof(TPixelXyzw128Float) != sizeof(ColorRgba128Float))
        {
            throw new InternalErrorException($"{typeof(TPixelXyzw128Float).FullName} is not the same size as ColorRgba128Float");
        }

        if (sizeof(TPixelXyzw64) != sizeof(ColorRgba64))
        {
            throw new InternalErrorException($"{typeof(TPixelXyzw64).FullName} is not the same size as ColorRgba64");
        }
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override void OnCopyPixels(
        RegionPtr<TPixelXyzw64> dst,
        Point2Int32 srcOffset)
    {
        // The buffer covers the whole destination rather than a strip, and it is not cleared,
        // because the source copy writes every pixel before conversion reads it.
        using var srcTicket = RegionPtrPool.Shared.Use<TPixelXyzw128Float>(dst.Size, AllocationOptions.NoFill);
        var srcPixels = srcTicket.Region;

        source.CopyPixels(srcPixels, srcOffset);

        // Reinterpreting the regions by component gives four ushorts and four floats per pixel,
        // matched one to one by the kernel.
        var dstUU = dst.Cast<ushort>();
        var srcFF = srcPixels.Cast<float>();
        PixelKernels.ConvertFloatToNormalizedUInt16(dstUU, srcFF);
    }
}
