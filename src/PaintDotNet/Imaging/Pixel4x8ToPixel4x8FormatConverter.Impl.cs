using System.Numerics;
using System.Runtime.CompilerServices;
using PaintDotNet.Rendering;

namespace PaintDotNet.Imaging
{
    internal abstract partial class Pixel4x8ToPixel4x8FormatConverter<TPixel4x8In, TPixel4x8Out, TPolicy>
    {
        private CopyPixelsBufferingSource<TPixel4x8In> source;

        /// <summary>
        /// Each 8-bit channel is read as a float in [0, 1], the policy's alpha and
        /// channel-order steps are applied, and the result is written as 8-bit channels
        /// (rounded to the nearest level, clamped to [0, 1], where the output is integer).
        /// </summary>
        protected override void OnCopyPixels(RegionPtr<TPixel4x8Out> dst, Point2Int32 srcOffset)
        {
            foreach (var slice in this.source.EnumerateSlices(dst, srcOffset, CopyPixelsBufferingOptions.LeftToRightProcessing))
            {
                RegionPtr<TPixel4x8In> src = slice.Source;
                RegionPtr<TPixel4x8Out> dstSlice = slice.Destination;
                for (int y = 0; y < dstSlice.Height; ++y)
                {
                    for (int x = 0; x < dstSlice.Width; ++x)
                    {
                        Vector4 v = Pixel4x32FloatPolicy.Apply<TPolicy>(Pixel4xNChannels.Unpack8(src[x, y]));
                        dstSlice[x, y] = Pixel4xNChannels.Pack8<TPixel4x8Out>(v);
                    }
                }
            }
        }
    }
}
