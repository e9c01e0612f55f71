/*
 * Converts four-channel 128-bit float pixels to four-channel 32-bit pixels by reading the source
 * in horizontal strips. The static constructor checks that the generic types have the sizes of
 * ColorRgba128Float and ColorRgba32, so each strip can be reinterpreted as four floats and each
 * destination pixel as four bytes. A pooled strip buffer is filled from the source and converted
 * into the matching destination rows, repeating until the destination is covered.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging;

internal sealed class Xyzw128FloatToXyzw32PrecisionConverter<TPixelXyzw128Float, TPixelXyzw32>(
    IBitmapSource<TPixelXyzw128Float> source)
    : BitmapSourceBase<TPixelXyzw32>
    where TPixelXyzw128Float : unmanaged, INaturalPixelInfo
    where TPixelXyzw32 : unmanaged, INaturalPixelInfo
{
    static unsafe Xyzw128FloatToXyzw32PrecisionConverter()
    {
        if (sizeof(TPixelXyzw128Float) != sizeof(ColorRgba128Float))
        {
            throw new InternalErrorException($"{typeof(TPixelXyzw128Float).FullName} is not the same size as ColorRgba128Float");
        }

        if (sizeof(TPixelXyzw32) != sizeof(ColorRgba32))
        {
            throw new InternalErrorException($"{typeof(TPixelXyzw32).FullName} is not the same size as ColorRgba32");
        }
    }

    protected override void Dispose(bool disposing)
    {
        DisposableUtil.Free(ref source, disposing);
        base.Dispose(disposing);
    }

    protected override void OnCopyPixels(
        RegionPtr<TPixelXyzw32> dst,
        Point2Int32 srcOffset)
    {
        // The result is used as an exponent: the strip holds 1 << bufferingHeight rows of
        // dst.Width pixels.
        int bufferingHeight = BitmapUtil.GetBufferingHeight(dst.Size, cacheSizeLevel: 14);

        // The strip is not cleared, because the source copy writes every pixel that the conversion
        // later reads.
        using var srcStripTicket = RegionPtrPool.Shared.Use<TPixelXyzw128Float>(
            new SizeInt32(dst.Width, 1 << bufferingHeight),
            AllocationOptions.NoFill);
        var outerSrcStrip = srcStripTicket.Region;

        int y = 0;
        while (y < dst.Height)
        {
            int finalY = y + srcOffset.Y;

            // The last strip may be shorter. Example: with 16-row strips and dst.Height 40, the
            // strips hold 16, 16 and 8 rows and start at y 0, 16 and 32.
            int thisStripHeight = Math.Min(outerSrcStrip.Height, dst.Height - y);
            var thisLogicalSize = new SizeInt32(dst.Width, thisStripHeight);
            // Slicing limits the buffer to the rows used in this pass, so the source copy and the
            // conversion both see the same size.
            var thisSrcStrip = outerSrcStrip.Slice(thisLogicalSize);

            source.CopyPixels(thisSrcStrip, new(srcOffset.X, finalY));

            var dstPixels = dst.Slice(new(0, y), thisLogicalSize);

            var dstEF = dstPixels.Cast<byte>();
            var srcFF = thisSrcStrip.Cast<float>();

            PixelKernels.ConvertFloatToNormalizedByte(dstEF, srcFF);

            // Stepping by the full strip height works because only the final strip is shorter, and
            // y then reaches or passes dst.Height and ends the loop.
            y += outerSrcStrip.Height;
        }
    }
}
