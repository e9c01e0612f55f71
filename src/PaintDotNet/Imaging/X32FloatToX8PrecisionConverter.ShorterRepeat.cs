/*
 * Converts a one-channel 32-bit float source into an 8-bit pixel type, one row at a time. The
 * static constructor checks that the two generic pixel types have the sizes of a gray float and a
 * gray byte, so rows can be treated as plain float and byte arrays. Each source row is copied into
 * a pooled one-row buffer and then converted into the matching destination row.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class X32FloatToX8PrecisionConverter<TPixelX32Float, TPixelX8>(
    IBitmapSource<TPixelX32Float> source)
    : BitmapSourceBase<TPixelX8>
    where TPixelX32Float : unmanaged, INaturalPixelInfo
    where TPixelX8 : unmanaged, INaturalPixelInfo
{
    static unsafe X32FloatToX8PrecisionConverter()
    {
        // A failing check throws inside the static constructor, so any use of a mismatched type
        // pairing fails at type initialization rather than producing corrupt pixels.
        if (sizeof(TPixelX32Float) != sizeof(ColorGray32Float))
        {
            throw new InternalErrorException($"{typeof(TPixelX32Float).FullName} is not the same size as ColorGray32Float");
        }

        if (sizeof(TPixelX8) != sizeof(ColorGray8))
        {
            throw new InternalErrorException($"{typeof(TPixelX8).FullName} is not the same size as ColorGray8");
        }
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override void OnCopyPixels(RegionPtr<TPixelX8> dst, Point2Int32 srcOffset)
    {
        // Viewing the destination as bytes gives one byte per pixel, which the size check above
        // guarantees.
        var dstEF = dst.Cast<byte>();

        using var srcRowRegionTicket = RegionPtrPool.Shared.Use<TPixelX32Float>(dst.Width, 1);
        var srcRowRegion = srcRowRegionTicket.Region;
        // The one-row buffer is viewed as floats, dst.Width of them, one per pixel.
        var srcRowExtent = srcRowRegion.Row0.Extent.Cast<float>();

        for (int y = 0; y < dst.Height; ++y)
        {
            int finalY = y + srcOffset.Y;

            // The buffer is refilled for each destination row from source row srcOffset.Y + y,
            // always starting at column srcOffset.X.
            source.CopyPixels(srcRowRegion, new(srcOffset.X, finalY));

            FloatUtil.ConvertToNormalizedBytes(dstEF.Rows[y].Extent, srcRowExtent);
        }
    }
}
