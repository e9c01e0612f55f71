/*
 * Converts an 8-bit one-channel source into a 32-bit float pixel type, one row at a time. The
 * static constructor checks that the generic types are the sizes of a gray byte and a gray float,
 * so rows can be handled as plain byte and float arrays. Each source row goes into a pooled
 * one-row buffer, and its normalized byte values are converted to floats in the matching
 * destination row.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class X8ToX32FloatPrecisionConverter<TPixelX8, TPixelX32Float>(
    IBitmapSource<TPixelX8> source)
    : BitmapSourceBase<TPixelX32Float>
    where TPixelX8 : unmanaged, INaturalPixelInfo
    where TPixelX32Float : unmanaged, INaturalPixelInfo
{
    static unsafe X8ToX32FloatPrecisionConverter()
    {
        // Throwing here fails type initialization, so a pairing with the wrong pixel sizes can't
        // be used at all.
        if (sizeof(TPixelX8) != sizeof(ColorGray8))
        {
            throw new InternalErrorException($"{typeof(TPixelX8).FullName} is not the same size as ColorGray8");
        }

        if (sizeof(TPixelX32Float) != sizeof(ColorGray32Float))
        {
            throw new InternalErrorException($"{typeof(TPixelX32Float).FullName} is not the same size as ColorGray32Float");
        }
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override void OnCopyPixels(RegionPtr<TPixelX32Float> dst, Point2Int32 srcOffset)
    {
        // Viewing the destination as floats gives one float per pixel, which the size check
        // guarantees.
        var dstFF = dst.Cast<float>();

        using var srcRowRegionTicket = RegionPtrPool.Shared.Use<TPixelX8>(dst.Width, 1);
        var srcRowRegion = srcRowRegionTicket.Region;
        // The one-row buffer is viewed as dst.Width bytes, one per pixel.
        var srcRowExtent = srcRowRegion.Row0.Extent.Cast<byte>();

        for (int y = 0; y < dst.Height; ++y)
        {
            int finalY = y + srcOffset.Y;

            // The same buffer is reused for every row and is read from source row srcOffset.Y + y,
            // starting at column srcOffset.X.
            source.CopyPixels(srcRowRegion, new(srcOffset.X, finalY));

            ByteUtil.ConvertNormalizedToFloats(dstFF.Rows[y].Extent, srcRowExtent);
        }
    }
}
