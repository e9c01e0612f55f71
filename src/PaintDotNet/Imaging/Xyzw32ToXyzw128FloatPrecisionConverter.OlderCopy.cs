/*
 * Converts four-channel 32-bit pixels to four-channel 128-bit float pixels by reading the source
 * in horizontal strips. The static constructor checks that the generic types have the sizes of
 * ColorBgra32 and ColorRgba128Float, so a strip can be read as four bytes per pixel and the
 * destination written as four floats per pixel. Each pooled strip is filled from the source, and
 * its normalized bytes are converted into the matching destination rows.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Xyzw32ToXyzw128FloatPrecisionConverter<TPixelXyzw32, TPixelXyzw128Float>(
    IBitmapSource<TPixelXyzw32> source)
    : BitmapSourceBase<TPixelXyzw128Float>
    where TPixelXyzw32 : unmanaged, INaturalPixelInfo
    where TPixelXyzw128Float : unmanaged, INaturalPixelInfo
{
    static unsafe Xyzw32ToXyzw128FloatPrecisionConverter()
    {
        if (sizeof(TPixelXyzw32) != sizeof(ColorBgra32))
        {
            throw new InternalErrorException($"{typeof(TPixelXyzw32).FullName} is not the same size as ColorBgra32");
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
        // The value is used as an exponent: each strip holds 1 << bufferingHeight rows of
        // dst.Width pixels.
        int bufferingHeight = BitmapUtil.GetBufferingHeight(dst.Size, cacheSizeLevel: 14);

        // The strip is not cleared, because the source copy fills every pixel that the conversion
        // reads.
        using var srcStripTicket = RegionPtrPool.Shared.Use<TPixelXyzw32>(
            new SizeInt32(dst.Width, 1 << bufferingHeight),
            AllocationOptions.NoFill);
        var outerSrcStrip = srcStripTicket.Region;

        int y = 0;
        while (y < dst.Height)
        {
            int finalY = y + srcOffset.Y;

            // The final strip may be shorter. Example: with 16-row strips and dst.Height 20, the
            // first pass converts rows 0 to 15 and the second converts rows 16 to 19.
            int thisStripHeight = Math.Min(outerSrcStrip.Height, dst.Height - y);
            var thisLogicalSize = new SizeInt32(dst.Width, thisStripHeight);
            var thisSrcStrip = outerSrcStrip.Slice(thisLogicalSize);

            source.CopyPixels(thisSrcStrip, new(srcOffset.X, finalY));

            // The destination slice starts at row y and has the same size as the strip, so source
            // and destination rows line up.
            var dstPixels = dst.Slice(new(0, y), thisLogicalSize);

            var dstFF = dstPixels.Cast<float>();
            var srcEF = thisSrcStrip.Cast<byte>();
            PixelKernels.ConvertNormalizedByteToFloat(dstFF, srcEF);

            // Stepping by the full strip height works because only the last strip is short, and y
            // then reaches at least dst.Height.
            y += outerSrcStrip.Height;
        }
    }
}
