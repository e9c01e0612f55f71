/*
 * Three sources each derive a one-channel image from a wrapped source. Each reads the source one
 * row at a time into a pooled scratch row of dst.Width pixels and extracts one channel into the
 * matching destination row. They take alpha from BGRA into 8-bit alpha, alpha from float RGBA into
 * float gray, and the component chosen by this.channel from BGRA into 8-bit gray. The scratch row
 * is reused for every destination row.
 */
using System.Linq;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class ExtractAlphaChannelBgra32BitmapSource
        : BitmapSourceBase<ColorAlpha8>
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override void OnCopyPixels(RegionPtr<ColorAlpha8> dst, Point2Int32 srcOffset)
        {
            using var temp = RegionPtrPool.Shared.Use<ColorBgra32>(dst.Width, 1);
            RegionPtr<ColorBgra32> tempRegion = temp.Region;
            ExtentPtr<ColorBgra32> tempExtent = tempRegion.Row0;
            for (int y = 0; y < dst.Height; ++y)
            {
                // Destination row y comes from source row srcOffset.Y + y at column srcOffset.X;
                // for offset (4, 10), row 2 reads source row 12.
                int srcY = y + srcOffset.Y;

                this.source.CopyPixels(
                    tempExtent,
                    new Point2Int32(srcOffset.X, srcY));

                PixelKernels.ExtractAlphaChannelBgra32Extent(
                    dst.Rows[y],
                    tempExtent);
            }
        }
    }

    internal sealed partial class ExtractAlphaFromRgba128Float
        : BitmapSourceBase<ColorGray32Float>
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override void OnCopyPixels(RegionPtr<ColorGray32Float> dst, Point2Int32 srcOffset)
        {
            using var temp = RegionPtrPool.Shared.Use<ColorRgba128Float>(dst.Width, 1);
            RegionPtr<ColorRgba128Float> tempRegion = temp.Region;

            for (int y = 0; y < dst.Height; ++y)
            {
                int srcY = y + srcOffset.Y;

                // Here the whole one-row scratch region is the copy target, and its Row0 is then
                // read as the extent.
                this.source.CopyPixels(
                    tempRegion,
                    new Point2Int32(srcOffset.X, srcY));

                PixelKernels.ExtractAlphaChannelRgba128FloatExtent(
                    dst.Rows[y].Extent,
                    tempRegion.Row0);
            }
        }
    }

    internal sealed partial class ExtractChannelBgra32BitmapSource
        : BitmapSourceBase<ColorGray8>
    {
        protected override void Dispose(bool disposing)
        {
            DisposableUtil.Free(ref this.source, disposing);
            base.Dispose(disposing);
        }

        protected override void OnCopyPixels(RegionPtr<ColorGray8> dst, Point2Int32 srcOffset)
        {
            using var temp = RegionPtrPool.Shared.Use<ColorBgra32>(dst.Width, 1);
            RegionPtr<ColorBgra32> tempRegion = temp.Region;
            ExtentPtr<ColorBgra32> tempExtent = tempRegion.Row0;

            for (int y = 0; y < dst.Height; ++y)
            {
                int srcY = y + srcOffset.Y;

                this.source.CopyPixels(
                    tempExtent,
                    new Point2Int32(srcOffset.X, srcY));

                // Each BGRA pixel is read as one 32-bit value and each gray pixel as one byte,
                // with this.channel selecting which component is kept.
                PixelKernels.ExtractChannelXyzw32(
                    dst.Rows[y].Extent.Cast<byte>(),
                    tempExtent.Cast<uint>(),
                    this.channel);
            }
        }
    }
}
