/*
 * Produces premultiplied BGRA: the source writes straight BGRA pixels directly into the
 * destination, reinterpreted, and they are then premultiplied in place.
 */
using System.Runtime.Intrinsics;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class Bgra32ToPbgra32FormatConverter
        : BitmapSourceBase<ColorPbgra32>
    {
        protected override void OnCopyPixels(RegionPtr<ColorPbgra32> dst, Point2Int32 srcOffset)
        {
            source.CopyPixelsImpl(dst.Cast<ColorBgra32>(), srcOffset);
            PixelKernels.ConvertBgra32ToPbgra32(dst);
        }
    }
}
