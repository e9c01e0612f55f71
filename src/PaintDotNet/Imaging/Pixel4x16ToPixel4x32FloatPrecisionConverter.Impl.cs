using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x16ToPixel4x32FloatPrecisionConverter<TPixel4x16, TPixel4x32Float, TPolicy>
    {
        private CopyPixelsBufferingSource<TPixel4x16> source;

        /// <summary>
        /// Each 16-bit channel is read as a float in [0, 1], the policy's alpha and
        /// channel-order steps are applied, and the result is written as float channels
        /// (rounded to the nearest level, clamped to [0, 1], where the output is integer).
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<TPixel4x32Float> dst, Point2Int32 srcOffset)
        {
            foreach (var slice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing))
            {
                RegionPtr<TPixel4x16> src = slice.Source;
                RegionPtr<TPixel4x32Float> dstSlice = slice.Destination;
                for (int y = 0; y < dstSlice.Height; ++y)
                {
                    for (int x = 0; x < dstSlice.Width; ++x)
                    {
                        Vector4 v = Pixel4x32FloatPolicy.Apply<TPolicy>(Pixel4xNChannels.Unpack16(src[x, y]));
                        dstSlice[x, y] = Unsafe.BitCast<Vector4, TPixel4x32Float>(v);
                    }
                }
            }
        }
    }
}
