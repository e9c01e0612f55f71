using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x32FloatToPixel4x32FloatFormatConverter<TPixel4x32FloatIn, TPixel4x32FloatOut, TPolicy>
    {
        private CopyPixelsBufferingSource<TPixel4x32FloatIn> source;

        /// <summary>
        /// Each pixel is read as four floats (x, y, z, w with w the alpha) and put through the
        /// policy's alpha and channel-order steps.
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<TPixel4x32FloatOut> dst, Point2Int32 srcOffset)
        {
            foreach (var slice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing))
            {
                RegionPtr<TPixel4x32FloatIn> src = slice.Source;
                RegionPtr<TPixel4x32FloatOut> dstSlice = slice.Destination;
                int width = dstSlice.Width;
                int height = dstSlice.Height;
                for (int y = 0; y < height; ++y)
                {
                    for (int x = 0; x < width; ++x)
                    {
                        Vector4 v = Unsafe.BitCast<TPixel4x32FloatIn, Vector4>(src[x, y]);

                        dstSlice[x, y] = Unsafe.BitCast<Vector4, TPixel4x32FloatOut>(Pixel4x32FloatPolicy.Apply<TPolicy>(v));
                    }
                }
            }
        }
    }
}
