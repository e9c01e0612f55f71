/*
 * Has the source write premultiplied BGRA straight into the destination, reinterpreted as
 * ColorPbgra32. It then converts that memory in place to straight BGRA, so the read must come
 * before the conversion.
 */
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal sealed partial class Pbgra32ToBgra32FormatConverter
        : BitmapSourceBase<ColorBgra32>
    {
        protected override void OnCopyPixels(
            RegionPtr<ColorBgra32> dst,
            Point2Int32 srcOffset)
        {
            this.source.CopyPixelsImpl(
                dst.Cast<ColorPbgra32>(),
                srcOffset);

            PixelKernels.ConvertPbgra32ToBgra32(dst);
        }
    }
}
