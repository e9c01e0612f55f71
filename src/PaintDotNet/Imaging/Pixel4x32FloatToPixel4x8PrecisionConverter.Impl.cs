using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x32FloatToPixel4x8PrecisionConverter<TPixel4x32Float, TPixel4x8, TPolicy>
    {
        private CopyPixelsBufferingSource<TPixel4x32Float> source;

        /// <summary>
        /// Each float channel is read as a float in [0, 1], the policy's alpha and
        /// channel-order steps are applied, and the result is written as 8-bit channels
        /// (rounded to the nearest level, clamped to [0, 1], where the output is integer).
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<TPixel4x8> dst, Point2Int32 srcOffset)
        {
            foreach (var slice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing))
            {
                RegionPtr<TPixel4x32Float> src = slice.Source;
                RegionPtr<TPixel4x8> dstSlice = slice.Destination;
                for (int y = 0; y < dstSlice.Height; ++y)
                {
                    for (int x = 0; x < dstSlice.Width; ++x)
                    {
                        Vector4 v = Pixel4x32FloatPolicy.Apply<TPolicy>(Unsafe.BitCast<TPixel4x32Float, Vector4>(src[x, y]));
                        dstSlice[x, y] = Pixel4xNChannels.Pack8<TPixel4x8>(v);
                    }
                }
            }
        }
    }
}
